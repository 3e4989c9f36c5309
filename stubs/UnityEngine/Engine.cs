// Host API of the engine stand-in (not Unity's): runs frames, wires scenes, resets between tests. Used by example/ and tests/, never by src.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool inEndPass;
        static readonly Dictionary<Type, ScriptableObject> shared = new Dictionary<Type, ScriptableObject>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        const float Frame = 1f / 60;

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            foreach (ScriptableObject a in assets) a.destroyed = true;
            objects.Clear(); assets.Clear(); destroyQueue.Clear(); scenes.Clear(); shared.Clear(); Exceptions.Clear();
            Coroutine.running.Clear();
            Time.Reset();
            Debug.logger.logEnabled = true;
            Random.InitState(0);
            SceneManager.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Caching.Reset();
            Physics.Reset();
            Application.Reset();
            Handheld.lastMoviePath = null;
            Fabric.Twitter.Twitter.Session = Fabric.Twitter.Twitter.LogInSession = null;
            Facebook.Unity.FB.IsLoggedIn = false;
            UnityEngine.Advertisements.Advertisement.outcome = null;
            eeatPlugin.lastCPI = null;
            UniStoreOpener.opened = 0;
        }

        public static void Step()
        {
            Input.BeginFrame();
            Time.frameCount++;
            // Every frame lasts exactly 1/60 s times timeScale, where Unity's deltaTime follows
            // the real frame time.
            float dt = Time.deltaTime = Frame * Time.timeScale;
            Time.now += dt;
            SceneManager.Tick();
            ForScripts(null);
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-9)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Time.fixedNow += Time.fixedDeltaTime;
                ForScripts("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = dt;
            ForScripts("Update");
            Coroutine.Tick(false);
            inEndPass = true;
            Coroutine.Tick(true);
            inEndPass = false;
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        public static void Run(float seconds)
        {
            double passed = 0;
            do { Step(); passed += Time.timeScale > 0 ? Time.deltaTime : Frame; } while (passed + 1e-6 < seconds);
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds = 60)
        {
            double passed = 0;
            while (!done() && passed < maxSeconds) { Step(); passed += Time.timeScale > 0 ? Time.deltaTime : Frame; }
            return done();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keepOnLoad && !g.prefab) DestroyNow(g);
            SceneManager.active = name;
            if (scenes.TryGetValue(name, out Action build)) build();
            else Debug.Log("Scene '" + name + "' has no builder: empty scene");
        }

        public static T Wire<T>(string name = null) where T : MonoBehaviour { return (T)Wire(typeof(T), name, false); }
        public static T Prefab<T>(string name = null) where T : MonoBehaviour { return (T)Wire(typeof(T), name, true); }
        public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

        static MonoBehaviour Wire(Type type, string name, bool prefab)
        {
            var go = new GameObject(name ?? type.Name) { prefab = prefab };
            go.SetActive(false);
            var mb = (MonoBehaviour)go.AddComponent(type);
            Fill(mb, go);
            go.SetActive(true);
            return mb;
        }

        static void Fill(object o, GameObject go)
        {
            for (Type t = o.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(o) != null) continue;
                    object v = Make(f.FieldType, f.Name, go);
                    if (v != null) f.SetValue(o, v);
                }
        }

        static object Make(Type ft, string name, GameObject go)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            // An unset ScriptableObject field gets one shared asset per type, where Unity leaves
            // an unassigned reference null.
            if (typeof(ScriptableObject).IsAssignableFrom(ft)) return Asset(ft);
            // An unset script field gets a live script of that type, or a newly wired one, where
            // Unity leaves it null.
            if (go != null && typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly != typeof(Engine).Assembly)
                return FindLive(ft) ?? (ft.IsAbstract ? null : Wire(ft, null, false));
            // An unset GameObject or component field gets a new child object named after the
            // field, where Unity leaves it null.
            if (go != null && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
            {
                var child = new GameObject(name);
                child.transform.SetParent(go.transform, false);
                return ft == typeof(GameObject) ? child : (object)child.AddComponent(ft);
            }
            if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
            {
                object x = Activator.CreateInstance(ft);
                Fill(x, null);
                return x;
            }
            return null;
        }

        static Component FindLive(Type type)
        {
            foreach (GameObject g in objects)
                if (!g.transform.root.gameObject.prefab)
                    foreach (Component c in g.components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public static T Asset<T>() where T : ScriptableObject { return (T)Asset(typeof(T)); }
        static ScriptableObject Asset(Type type)
        {
            if (shared.TryGetValue(type, out ScriptableObject so)) return so;
            so = shared[type] = ScriptableObject.CreateInstance(type);
            so.name = type.Name;
            Fill(so, null);
            return so;
        }

        public static T Find<T>() where T : Object
        {
            foreach (GameObject g in objects)
            {
                if (g.transform.root.gameObject.prefab) continue;
                if (g is T tg) return tg;
                foreach (Component c in g.components) if (c is T tc && !c.destroyed) return tc;
            }
            foreach (ScriptableObject a in assets) if (a is T ta) return ta;
            return null;
        }

        public static void Broadcast(string message, params object[] args)
        {
            var sig = Array.ConvertAll(args, a => a == null ? typeof(object) : a.GetType());
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Send(mb, message, sig, args);
        }

        static void ForScripts(string message)
        {
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.enabled || mb.destroyed || !g.activeInHierarchy) continue;
                    if (!mb.started) { mb.started = true; Send(mb, "Start"); }
                    if (message != null && mb.enabled && !mb.destroyed && g.activeInHierarchy) Send(mb, message);
                }
        }

        internal static void Send(MonoBehaviour mb, string name) { Send(mb, name, Type.EmptyTypes, null); }
        internal static void Send(MonoBehaviour mb, string name, Type[] sig, object[] args)
        {
            Type type = mb.GetType();
            string key = type.FullName + "." + name + "(" + string.Join(",", (object[])sig) + ")";
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
                messages[key] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) GameObject.Propagate(g, false);
                SendOnDestroy(g);
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                Kill(g);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is ignored without a message in this stub, where Unity
                // refuses it and logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb) { mb.Deactivate(); if (mb.awoken) Send(mb, "OnDestroy"); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // OnDestroy reaches each script of the tree that has been awoken, as in Unity.
        static void SendOnDestroy(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            foreach (Transform t in g.transform.children.ToArray()) SendOnDestroy(t.gameObject);
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform t in g.transform.children) Kill(t.gameObject);
        }
    }
}
