// Stand-in for Unity's GameObject (UnityEngine) and SceneManagement.Scene: components, activation,
// hierarchy searches and GameObject.Find.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        Transform m_Transform;

        public GameObject(string name) : this(name, typeof(Transform), false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, FindTransformType(components), false)
        {
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        // Used by the constructors and Instantiate: the object with its transform, no messages.
        internal GameObject(string name, Type transformType, bool unused)
        {
            this.name = name;
            m_Transform = (Transform)UnityHost.CreateComponent(this, transformType);
            UnityHost.s_Objects.Add(this);
        }

        static Type FindTransformType(Type[] components)
        {
            foreach (Type type in components)
            {
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            return typeof(Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        /// <summary>
        /// Any int is stored as given, while Unity accepts only layers 0 to 31 and reports an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public Scene scene
        {
            get { return new Scene(!UnityHost.IsAsset(this)); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value)
            {
                m_ActiveSelf = value;
                UnityHost.RefreshTree(this);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in UnityHost.s_Objects)
            {
                // Only the full name is compared, so a name containing '/' is not treated as a
                // hierarchy path as it is in Unity's GameObject.Find.
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy && !UnityHost.IsAsset(go))
                {
                    return go;
                }
            }
            return null;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (!componentType.IsInstanceOfType(m_Transform))
                {
                    ReplaceTransform(componentType);
                }
                return m_Transform;
            }
            // RequireComponent is honoured, but DisallowMultipleComponent is not: this stub adds a
            // second component of such a type, where Unity refuses it and returns null.
            AddRequiredComponents(componentType);
            Component c = UnityHost.CreateComponent(this, componentType);
            UnityHost.Refresh(c);
            return c;
        }

        void AddRequiredComponents(Type componentType)
        {
            for (Type t = componentType; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (CustomAttributeData data in CustomAttributeData.GetCustomAttributes(t))
                {
                    if (data.AttributeType != typeof(RequireComponent))
                    {
                        continue;
                    }
                    foreach (CustomAttributeTypedArgument arg in data.ConstructorArguments)
                    {
                        Type required = arg.Value as Type;
                        if (required != null && !required.IsAbstract && GetComponent(required) == null)
                        {
                            AddComponent(required);
                        }
                    }
                }
            }
        }

        // Unity turns the Transform into a RectTransform when a RectTransform is added or required.
        void ReplaceTransform(Type transformType)
        {
            Transform old = m_Transform;
            var t = (Transform)UnityHost.CreateComponent(this, transformType);
            m_Components.Remove(t);
            m_Components[m_Components.IndexOf(old)] = t;
            UnityHost.s_Components.Remove(old);
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            }
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform child in t.m_Children)
            {
                child.m_Parent = t;
            }
            old.m_Destroyed = true;
            m_Transform = t;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(this, includeInactive, list, false);
            return list.ToArray();
        }

        static bool CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.m_Components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (CollectInChildren(child.gameObject, includeInactive, list, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the method (any visibility, 0 or 1 parameter) on every MonoBehaviour here, if this
        /// object is active in the hierarchy and not an asset.
        /// </summary>
        internal void InternalSendMessage(string method, object arg)
        {
            if (m_Destroyed || !activeInHierarchy || UnityHost.IsAsset(this))
            {
                return;
            }
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                {
                    UnityHost.Send(c, method, arg);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Stand-in for Unity's Scene: valid for scene objects, not for assets (prefabs).
    public struct Scene
    {
        readonly bool m_Valid;

        internal Scene(bool valid)
        {
            m_Valid = valid;
        }

        public bool IsValid()
        {
            return m_Valid;
        }
    }
}
