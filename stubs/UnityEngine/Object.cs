// Stand-in for Unity's UnityEngine.Object: name, fake null after Destroy, Instantiate (deep copy) and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }
        public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                var o = (Object)memberwise.Invoke(original, null);
                o.name = original.name + "(Clone)";
                CopyFields(o, map);
                return o;
            }
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position != null) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
            foreach (object c in new List<object>(map.Values)) if (c is Component && !(c is Transform)) CopyFields(c, map);
            if (copy.activeInHierarchy) GameObject.Propagate(copy, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src);
            map[src] = go;
            foreach (Component c in src.components)
            {
                var cc = (Component)memberwise.Invoke(c, null);
                cc.Reset(go);
                go.components.Add(cc);
                map[c] = cc;
            }
            go.transform = (Transform)map[src.transform];
            go.transform.parentT = parent;
            go.transform.children = new List<Transform>();
            parent?.children.Add(go.transform);
            foreach (Transform t in src.transform.children) CloneTree(t.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object o, Dictionary<object, object> map)
        {
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.DeclaringType != typeof(Component)) f.SetValue(o, CopyValue(f.GetValue(o), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (v is Array a && a.Rank == 1)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(b.GetValue(i), map), i);
                return b;
            }
            Type type = v.GetType();
            if (v is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (object e in list) l.Add(CopyValue(e, map));
                return l;
            }
            if (v is IDictionary dict && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var d = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) d[e.Key] = CopyValue(e.Value, map);
                return d;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                if (map.TryGetValue(v, out object done)) return done;
                object c = memberwise.Invoke(v, null);
                map[v] = c;
                CopyFields(c, map);
                return c;
            }
            return v;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.assets.Add(so);
            return so;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
    /// <summary>
    /// The required type is thrown away, so nothing can add the required component, unlike Unity,
    /// which adds it when the script is added to a GameObject.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}
