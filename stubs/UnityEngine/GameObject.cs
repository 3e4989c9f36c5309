// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: components, activation and the script messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keepOnLoad, prefab;
        bool active = true;
        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is accepted as a tag here, where Unity throws for a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Reset(this);
            components.Add(transform);
            Engine.objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
        internal GameObject(string name, GameObject src)
        {
            this.name = name;
            tag = src.tag; layer = src.layer; active = src.active;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !destroyed && ActiveChain && !transform.root.gameObject.prefab; } }
        internal bool ActiveChain { get { return active && (transform.parentT == null || transform.parentT.gameObject.ActiveChain); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) Propagate(this, !before);
        }

        internal static void Propagate(GameObject g, bool on)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) { if (on) mb.Activate(); else mb.Deactivate(); }
            foreach (Transform t in g.transform.children.ToArray())
                if (t.gameObject.active) Propagate(t.gameObject, on);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI" || type == typeof(Canvas)) MakeRect();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Reset(this);
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }

        void MakeRect()
        {
            if (transform is RectTransform) return;
            Transform old = transform;
            var rt = new RectTransform { parentT = old.parentT, children = old.children, localPosition = old.localPosition, localScale = old.localScale, rotation = old.rotation, localEulerAngles = old.localEulerAngles };
            rt.Reset(this);
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (Transform ch in rt.children) ch.parentT = rt;
            components[0] = transform = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public T GetComponentInChildren<T>() { return ActiveChain ? Search<T>(this) : default(T); }
        static T Search<T>(GameObject g)
        {
            T found = g.GetComponent<T>();
            if (found != null) return found;
            foreach (Transform t in g.transform.children)
                if (t.gameObject.active && (found = Search<T>(t.gameObject)) != null) return found;
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool absolute = name.StartsWith("/");
            foreach (GameObject g in Engine.objects)
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform;
                int i = parts.Length - 2;
                for (; i >= (absolute ? 1 : 0) && t.parentT != null && t.parentT.name == parts[i]; i--) t = t.parentT;
                if (i < (absolute ? 1 : 0) && (!absolute || t.parentT == null)) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        internal virtual void Reset(GameObject g) { owner = g; destroyed = false; }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                {
                    if (value) mb.Activate(); else mb.Disable();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public static void print(object message) { Debug.Log(message); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, routine); }
        public void StopAllCoroutines() { Coroutine.Stop(this, null); }

        internal override void Reset(GameObject g) { base.Reset(g); awoken = onEnabled = started = false; }
        internal void Activate()
        {
            if (!awoken) { awoken = true; Engine.Send(this, "Awake"); }
            if (enabled && !onEnabled && !destroyed && gameObject.activeInHierarchy) { onEnabled = true; Engine.Send(this, "OnEnable"); }
        }
        internal void Disable()
        {
            if (!onEnabled) return;
            onEnabled = false;
            Engine.Send(this, "OnDisable");
        }
        internal void Deactivate() { Disable(); Coroutine.Stop(this, null); }
    }
}
