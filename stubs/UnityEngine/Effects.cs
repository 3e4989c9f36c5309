// Stand-in for Unity's Camera, Animator, ParticleSystem, Renderer, MeshRenderer, SpriteRenderer and Material: record what was asked, draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera cam) return cam;
                // When no active camera is tagged MainCamera, this stub creates one, where Unity
                // returns null.
                return new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Maps the screen to a fixed view 5 units wide, centred on the origin, and passes z
            // through, where Unity's result depends on the camera's position and projection.
            return new Vector3(position.x / Screen.width * 5 - 2.5f, (position.y / Screen.height - 0.5f) * 5 * Screen.height / Screen.width, position.z);
        }
    }

    public sealed class Animator : Behaviour
    {
        public string lastState;
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>
        /// Only records the state name; no animation runs, unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { lastState = stateName; }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { lastState = stateName; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) { Set(gameObject, true, withChildren); }
        public void Stop(bool withChildren = true) { Set(gameObject, false, withChildren); }
        static void Set(GameObject g, bool on, bool withChildren)
        {
            foreach (Component c in g.components) if (c is ParticleSystem p) p.isPlaying = on;
            if (withChildren) foreach (Transform t in g.transform.children) Set(t.gameObject, on, true);
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
        internal override void Reset(GameObject g) { base.Reset(g); if (mat != null) mat = new Material { color = mat.color }; }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
