// Stand-in for Unity's Object (UnityEngine): name, hideFlags, instance ids, Instantiate (hierarchy
// clone with serialized field copy), Destroy/DestroyImmediate and Unity's "destroyed equals null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        string m_Name = string.Empty;
        readonly int m_InstanceID;
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = ++s_NextInstanceID;
        }

        public string name
        {
            get
            {
                Component c = this as Component;
                return c != null && c.gameObject != null ? c.gameObject.name : m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.gameObject != null)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString()
        {
            return IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";
        }

        static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a);
            bool aliveB = IsAlive(b);
            if (!aliveA || !aliveB)
            {
                return aliveA == aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        /// <summary>The copy goes under parent with the original's local position, rotation and scale.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        /// <summary>Destroyed at the end of the current frame (a GameObject with its whole subtree).</summary>
        public static void Destroy(Object obj)
        {
            UnityHost.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            // Prefab trees marked as assets are destroyed here like scene objects, unlike Unity,
            // which refuses to destroy assets with DestroyImmediate unless allowDestroyingAssets
            // is passed.
            UnityHost.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There is one scene only, so nothing is ever unloaded.
        }

        // ---- Instantiate ----

        static Object Clone(Object original, Transform parent)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject sourceRoot = original as GameObject;
            if (original is Component)
            {
                sourceRoot = ((Component)original).gameObject;
            }
            if (sourceRoot == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(sourceRoot, parent, map, pairs);
            root.name = sourceRoot.name + "(Clone)";
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            UnityHost.RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, source.transform.GetType(), false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.hideFlags = source.hideFlags;
            Transform st = source.transform;
            Transform t = go.transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform)
            {
                ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            }
            t.Attach(parent);
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = UnityHost.CreateComponent(go, c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children)
            {
                CloneTree(child.gameObject, t, map, pairs);
            }
            return go;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform)
                || t == typeof(RectTransform) || t == typeof(GameObject);
        }

        // Serialized state: public or [SerializeField] fields (not static, readonly or [NonSerialized]);
        // for the stand-ins' own types also public auto-properties (built-in components keep their
        // settings in properties).
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
            {
                return false;
            }
            if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
            {
                return true;
            }
            if (f.DeclaringType.Assembly == typeof(Object).Assembly && f.Name.StartsWith("<") && f.Name.EndsWith(">k__BackingField"))
            {
                string propertyName = f.Name.Substring(1, f.Name.IndexOf('>') - 1);
                PropertyInfo p = f.DeclaringType.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                return p != null && p.GetGetMethod() != null && p.GetSetMethod() != null;
            }
            return false;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                // A null value stays null in the clone, unlike Unity, whose serializer turns a
                // null string, array, List or [Serializable] class field into an empty or default
                // value.
                return null;
            }
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            if (t.IsArray)
            {
                var array = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                // Dictionary fields are copied entry by entry, unlike Unity, which does not
                // serialize dictionaries, so there the clone keeps whatever its own constructor
                // gave the field.
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    copy[CopyValue(entry.Key, map)] = CopyValue(entry.Value, map);
                }
                return copy;
            }
            bool systemType = t.Namespace != null && t.Namespace.StartsWith("System");
            if (!systemType && !(value is Delegate) && t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map);
                return copy;
            }
            // Other reference values, such as a HashSet or a class without [Serializable], are
            // shared with the original, whereas in Unity the clone's field keeps its constructor
            // value.
            return value;
        }
    }
}
