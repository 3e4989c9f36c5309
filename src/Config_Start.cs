using UnityEngine;

// 起動時
public class Config_Start : MonoBehaviour
{
    public LoadingAnimation _LoadingAnimation;
    public User_DATA _User_DATA;
    public GameObject serial_code;
    // Start is called before the first frame update
    void Start()
    {
        // The serial code entry is hidden while the data version is "0.0.0".
        if(_User_DATA.data_version == "0.0.0")
        {
            serial_code.SetActive(false);
        }
        _LoadingAnimation.FadeOut();
    }

}
