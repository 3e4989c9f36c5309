// Stand-in for UNet's UnityEngine.Networking.NetworkBehaviour, NetworkReader and NetworkWriter: no networking; the hooks do nothing.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public class NetworkReader { }
    public class NetworkWriter { }
}
