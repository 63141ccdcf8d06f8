// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform — the hierarchy, local and
// world position and scale (rotation is stored but not applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : Divide(value - m_parent.position, m_parent.lossyScale); }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        // Setting parent keeps the world position and scale, as Unity does.
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                localScale = p == null ? scale : Divide(scale, p.lossyScale);
            }
            EngineHost.Sync(this);
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        // Direct children by name, active or not; "a/b" walks down.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children) if (c.name == part) { next = c; break; }
                if ((t = next) == null) return null;
            }
            return t;
        }

        // Rotation is not applied, so Space.Self and world moves are the same.
        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }

        // Walks the live child list by index, as Unity's enumerator does (Destroy waits for the
        // end of the frame, so the children stay in place meanwhile).
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_children.Count; i++) yield return m_children[i];
        }

        internal void Attach(Transform p)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
        }

        internal void CopyLocal(Transform s)
        {
            localPosition = s.localPosition; localRotation = s.localRotation; localScale = s.localScale;
            if (s is RectTransform a && this is RectTransform b) b.sizeDelta = a.sizeDelta;
        }

        // Swaps this Transform for a RectTransform in place (AddComponent<RectTransform>).
        internal RectTransform ToRect()
        {
            var r = new RectTransform { m_go = m_go, m_parent = m_parent };
            r.CopyLocal(this);
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = r;
            foreach (Transform c in m_children) { c.m_parent = r; r.m_children.Add(c); }
            m_go.m_components[m_go.m_components.IndexOf(this)] = r;
            return r;
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    // Anchors are taken as centred on the parent: anchoredPosition is localPosition's x and y, and
    // rect is sizeDelta around the middle pivot.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }
}
