// Stand-in for Unity's UnityEngine.SceneManagement: LoadSceneAsync activates a host-registered scene builder a frame after progress reaches 0.9.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Carries only a name, unlike Unity's Scene, which also has buildIndex, path and isLoaded.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        class Load : AsyncOperation { public string scene; public int frame; }
        static readonly List<Load> loads = new List<Load>();
        internal static string active = "";

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new Load { scene = sceneName, frame = Time.frameCount };
            loads.Add(op);
            return op;
        }

        internal static void Tick()
        {
            foreach (Load op in loads.ToArray())
            {
                if (Time.frameCount <= op.frame) continue;
                if (op.progress < 0.9f) { op.progress = 0.9f; op.frame = Time.frameCount; }
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    Engine.LoadScene(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
        }

        internal static void Reset() { loads.Clear(); active = ""; }
    }
}
