// Stand-in for Unity's player loop (core part of UnityHost): scene loading, the life cycle messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), frames and
// deferred destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static GameObject s_Constructing;

        static bool s_Loaded;
        static double s_FixedTime;
        static readonly List<Component> s_PendingStarts = new List<Component>();
        static readonly List<Object> s_PendingDestroys = new List<Object>();
        static readonly List<Action> s_Updaters = new List<Action>();
        static readonly HashSet<MethodInfo> s_InitializeMethodsRun = new HashSet<MethodInfo>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // ---- host calls ----

        /// <summary>The tree is an asset (prefab): no messages, not found by GameObject.Find, scene not valid.</summary>
        public static void MarkAsset(GameObject root)
        {
            root.m_Asset = true;
            foreach (Transform child in root.transform.m_Children)
            {
                MarkAsset(child.gameObject);
            }
        }

        internal static bool IsAsset(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.m_Parent)
            {
                if (t.gameObject.m_Asset)
                {
                    return true;
                }
            }
            return false;
        }

        public static void RunInitializeOnLoadMethods(params Assembly[] assemblies)
        {
            foreach (Assembly assembly in assemblies)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && s_InitializeMethodsRun.Add(m))
                        {
                            Call(m, null, null);
                        }
                    }
                }
            }
        }

        /// <summary>Awake (+OnEnable) on every active scene component in creation order; from now on new ones get them at once.</summary>
        public static void LoadScene()
        {
            s_Loaded = true;
            foreach (Component c in s_Components.ToArray())
            {
                Refresh(c);
            }
        }

        public static void Step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            Time.frameCount++;

            RunPendingStarts();
            s_FixedTime += Time.deltaTime;
            // Runs as many fixed steps as the accumulated time allows, with no cap, unlike Unity,
            // which limits a frame's catch-up through Time.maximumDeltaTime.
            while (s_FixedTime >= Time.fixedDeltaTime - 1e-5)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                SendToAll("FixedUpdate");
                Physics2D.InternalStep(Time.fixedDeltaTime);
            }
            RunPendingStarts();
            SendToAll("Update");
            foreach (Action updater in s_Updaters.ToArray())
            {
                try
                {
                    updater();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            SendToAll("LateUpdate");
            Input.InternalEndFrame();
            ProcessDestroys();
        }

        /// <summary>OnDisable then OnDestroy on every scene object, as quitting does; the scene is then empty.</summary>
        public static void Quit()
        {
            // No OnApplicationQuit is sent before OnDisable and OnDestroy, unlike Unity, which
            // sends it to scripts first when quitting.
            var components = new List<Component>();
            foreach (Component c in s_Components)
            {
                if (!IsAsset(c.gameObject))
                {
                    components.Add(c);
                }
            }
            foreach (Component c in components)
            {
                if (c.m_EnableCalled)
                {
                    c.m_EnableCalled = false;
                    Message(c, "OnDisable");
                }
            }
            foreach (Component c in components)
            {
                if (c.m_Awoken)
                {
                    Message(c, "OnDestroy");
                }
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!IsAsset(go))
                {
                    Forget(go);
                }
            }
            s_Loaded = false;
            s_PendingStarts.Clear();
            s_PendingDestroys.Clear();
        }

        public static void AddUpdater(Action update)
        {
            s_Updaters.Add(update);
        }

        // ---- components and messages ----

        internal static Component CreateComponent(GameObject go, Type type)
        {
            GameObject previous = s_Constructing;
            s_Constructing = go;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                s_Constructing = previous;
            }
            c.gameObject = go;
            go.m_Components.Add(c);
            s_Components.Add(c);
            return c;
        }

        /// <summary>Brings one component's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Component c)
        {
            if (!s_Loaded || c.m_Destroyed || IsAsset(c.gameObject))
            {
                return;
            }
            if (!c.m_Awoken && c.gameObject.activeInHierarchy)
            {
                c.m_Awoken = true;
                Message(c, "Awake");
            }
            bool shouldBeEnabled = c.m_Awoken && !c.m_Destroyed && c.gameObject.activeInHierarchy && c.IsEnabledFlag;
            if (shouldBeEnabled && !c.m_EnableCalled)
            {
                c.m_EnableCalled = true;
                if (!c.m_Started && !c.m_StartQueued)
                {
                    c.m_StartQueued = true;
                    s_PendingStarts.Add(c);
                }
                Message(c, "OnEnable");
            }
            else if (!shouldBeEnabled && c.m_EnableCalled)
            {
                c.m_EnableCalled = false;
                Message(c, "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (!s_Loaded)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                Refresh(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        static void RunPendingStarts()
        {
            while (s_PendingStarts.Count > 0)
            {
                Component[] pending = s_PendingStarts.ToArray();
                s_PendingStarts.Clear();
                foreach (Component c in pending)
                {
                    c.m_StartQueued = false;
                    if (!c.m_Destroyed && !c.m_Started && c.m_EnableCalled)
                    {
                        c.m_Started = true;
                        // A Start declared as an IEnumerator is invoked here without being run as
                        // a coroutine, so its body does not execute, unlike Unity, which starts it
                        // as a coroutine.
                        Message(c, "Start");
                    }
                }
            }
        }

        static void SendToAll(string method)
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (!c.m_Destroyed && c.m_Started && c.m_EnableCalled)
                {
                    Message(c, method);
                }
            }
        }

        /// <summary>Calls the named method (any visibility, on the class or a base, 0 or 1 parameter); exceptions are logged.</summary>
        internal static void Send(Component c, string method, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), method, 1);
            if (m != null)
            {
                Call(m, c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        // A life cycle message: only a method without parameters.
        static void Message(Component c, string method)
        {
            MethodInfo m = FindMethod(c.GetType(), method, 0);
            if (m != null)
            {
                Call(m, c, null);
            }
        }

        static void Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static MethodInfo FindMethod(Type type, string name, int maxParameters)
        {
            Dictionary<string, MethodInfo> methods;
            if (!s_Methods.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                s_Methods[type] = methods;
            }
            string key = maxParameters == 0 ? name + "()" : name;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= maxParameters && !m.ContainsGenericParameters)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null && !s_PendingDestroys.Contains(obj))
            {
                s_PendingDestroys.Add(obj);
            }
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                Object[] pending = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object obj in pending)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                var tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        Disable(c);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c.m_Awoken && !c.m_Destroyed)
                        {
                            Message(c, "OnDestroy");
                        }
                    }
                }
                if (go.m_Destroyed)
                {
                    return;
                }
                go.transform.Attach(null);
                Forget(go);
            }
            else if (component != null)
            {
                // A Transform is removed like any other component here, unlike Unity, which
                // refuses to destroy a Transform and asks for the GameObject to be destroyed
                // instead.
                Disable(component);
                if (component.m_Awoken)
                {
                    Message(component, "OnDestroy");
                }
                component.gameObject.m_Components.Remove(component);
                s_Components.Remove(component);
                component.m_Destroyed = true;
            }
            else
            {
                // Any other Object, such as a ScriptableObject, is only flagged, with no OnDisable
                // or OnDestroy, unlike Unity, which sends both to a destroyed ScriptableObject.
                obj.m_Destroyed = true;
            }
        }

        static void Disable(Component c)
        {
            if (c.m_EnableCalled)
            {
                c.m_EnableCalled = false;
                Message(c, "OnDisable");
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        // Marks the object, its components and its subtree destroyed and drops them from the scene.
        static void Forget(GameObject go)
        {
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                s_Objects.Remove(g);
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    s_Components.Remove(c);
                }
            }
        }
    }
}
