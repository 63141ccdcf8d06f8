// Stand-in for the Unity engine (UnityEngine): Object — name, "destroyed == null" semantics,
// Instantiate (cloning what Unity serializes), Destroy and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        /// <summary>
        /// Reference equality only, so a destroyed object does not Equals null here, while Unity's
        /// Equals treats a destroyed object as equal to null, as == does.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Destruction waits for the end of the frame (EngineHost.Frame), as in Unity.
        public static void Destroy(Object obj) { if (!IsNull(obj)) EngineHost.QueueDestroy(obj); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.s_objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = Root(original).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        // Clones the whole GameObject of a GameObject or Component and returns the matching copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = Root(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, c.GetType(), map);
            EngineHost.Sync(copy.transform);
            return (T)map[original];
        }

        static GameObject Root(Object o)
        {
            if (o is GameObject g) return g;
            if (o is Component c) return c.gameObject;
            // Only GameObjects and components can be copied in this stub; Unity also instantiates
            // other objects, such as assets.
            throw new ArgumentException("Only GameObjects and Components can be instantiated here: " + o);
        }

        // Builds the copy asleep: it wakes once the whole tree and its fields are in place.
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.tag = src.tag; go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            Transform s = src.transform, t = go.transform;
            map[s] = t;
            t.CopyLocal(s);
            if (parent != null) t.Attach(parent);
            foreach (Component c in src.m_components)
            {
                if (c is Transform) continue;
                Component n = go.Attach(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                map[c] = n;
            }
            foreach (Transform child in s.m_children) CloneTree(child.gameObject, t, map);
            return go;
        }

        static readonly HashSet<Type> s_coreBases = new HashSet<Type> {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        // Unity's serialization rule: public or [SerializeField] instance fields, not [NonSerialized].
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth = 0)
        {
            for (; type != null && !s_coreBases.Contains(type) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out object v)) f.SetValue(to, v);
                }
        }

        static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType) return !typeof(Delegate).IsAssignableFrom(declared);
            if (value is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
            if (value is Delegate || depth > 7) return false;
            Type type = value.GetType();
            if (value is Array a)
            {
                if (a.Rank != 1) return false;
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), type.GetElementType(), map, depth + 1, out object e)) n.SetValue(e, i);
                result = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    n.Add(TryCopy(item, type.GetGenericArguments()[0], map, depth + 1, out object e) ? e : null);
                result = n;
                return true;
            }
            if (type.IsGenericType || value is IEnumerable) return false;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            // Any plain class is copied field by field here, even without [Serializable], which
            // Unity requires before it serializes such a class.
            result = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, result, type, map, depth + 1);
            return true;
        }
    }
}
