// Stand-in for Unity's Component, Behaviour, MonoBehaviour and ScriptableObject (UnityEngine).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // Life cycle state kept by UnityHost.
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;
        internal bool m_StartQueued;

        public Component()
        {
            gameObject = UnityHost.s_Constructing;
        }

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal virtual bool IsEnabledFlag
        {
            get { return true; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    UnityHost.Refresh(this);
                }
            }
        }

        internal override bool IsEnabledFlag
        {
            get { return m_Enabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>Always an asset: never gets Awake/OnEnable.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            // Only the constructor runs here, and non-public ones are allowed; Unity's
            // CreateInstance also calls Awake and OnEnable on the new object.
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
