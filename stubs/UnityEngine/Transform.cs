// Stand-in for Unity's Transform and RectTransform: parent/children, paths, positions (parent position + local), scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        /// <summary>
        /// Kept apart from localEulerAngles, so Rotate does not change it, unlike Unity, where the
        /// two stay in step.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity, which applies them.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (before != gameObject.activeInHierarchy) GameObject.Propagate(gameObject, !before);
        }

        public Transform Find(string path)
        {
            if (path.StartsWith("/"))
            {
                string[] p = path.Substring(1).Split(new[] { '/' }, 2);
                GameObject r = Engine.objects.Find(g => g.transform.parentT == null && !g.prefab && g.name == p[0]);
                return r == null ? null : p.Length == 1 ? r.transform : r.transform.Find(p[1]);
            }
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if ((t = next) == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
    }

    public sealed class RectTransform : Transform
    {
    }
}
