// Stand-in for Unity's GameObject: name, tag, layer, activation, components, finders and messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;      // the scene of a root object
        internal bool m_IsPrefab;        // root of a prefab asset (EngineHost.CreatePrefab)
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool placeInScene)
        {
            m_Name = name ?? "";
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_Transform.Register();
            if (placeInScene)
            {
                SceneManager.AddRoot(this, SceneManager.SceneForNewObject());
            }
        }

        public GameObject gameObject => this;

        public Transform transform
        {
            get
            {
                EnsureAlive();
                return m_Transform;
            }
        }

        /// <summary>
        /// This stub accepts any string and turns null into "Untagged"; Unity rejects a tag that is
        /// not defined in the tag manager.
        /// </summary>
        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// This stub stores any int; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                var t = m_Transform;
                while (t != null)
                {
                    var go = t.m_GameObject;
                    if (!go.m_ActiveSelf || go.m_IsPrefab)
                    {
                        return false;
                    }
                    t = t.m_Parent;
                }
                return true;
            }
        }

        internal bool IsPrefabAsset => m_Transform.RootTransform().m_GameObject.m_IsPrefab;

        internal SceneData SceneOf => m_Transform.RootTransform().m_GameObject.m_Scene;

        public void SetActive(bool value)
        {
            EnsureAlive();
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                if (now)
                {
                    Lifecycle.ActivateHierarchy(this);
                }
                else
                {
                    Lifecycle.DeactivateHierarchy(this);
                }
            }
        }

        /// <summary>
        /// This is a plain string comparison, so an undefined tag just gives false; Unity reports
        /// an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            EnsureAlive();
            // Only null, abstract and non-component types are refused here.
            // DisallowMultipleComponent is not checked, so this stub adds a second copy of such a
            // component where Unity refuses it.
            if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    return m_Transform.ReplaceWithRectTransform();
                }
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            foreach (var required in RequiredComponents(componentType))
            {
                if (GetComponent(required) == null)
                {
                    AddComponent(required);
                }
            }
            var c = (Component)SerializedFields.NewInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            c.Register();
            SerializedFields.FillDefaults(c, true);
            Lifecycle.OnComponentAdded(c);
            return c;
        }

        // The types named by [RequireComponent] on the class and its bases.
        static IEnumerable<Type> RequiredComponents(Type t)
        {
            foreach (var attr in t.GetCustomAttributes(true))
            {
                if (!attr.GetType().Name.StartsWith("RequireComponent"))
                {
                    continue;
                }
                foreach (var f in attr.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var required = f.FieldType == typeof(Type) ? (Type)f.GetValue(attr) : null;
                    if (required != null && required != t)
                    {
                        yield return required;
                    }
                }
            }
        }

        internal Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// A type that is neither a component nor an interface just finds nothing here; Unity
        /// throws an ArgumentException for it.
        /// </summary>
        public T GetComponent<T>()
        {
            EnsureAlive();
            foreach (var c in m_Components)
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
            EnsureAlive();
            var result = new List<T>();
            CollectOwn(result);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            EnsureAlive();
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            EnsureAlive();
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                var go = t.m_GameObject;
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                var c = go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        void CollectOwn<T>(List<T> result)
        {
            foreach (var c in m_Components)
            {
                if (c is T)
                {
                    result.Add((T)(object)c);
                }
            }
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            go.CollectOwn(result);
            foreach (var child in go.m_Transform.m_Children)
            {
                CollectInChildren(child.m_GameObject, includeInactive, result);
            }
        }

        // Every game object of the loaded scenes (and DontDestroyOnLoad), parents before children.
        internal static List<GameObject> AllInScenes()
        {
            var result = new List<GameObject>();
            foreach (var root in SceneManager.AllRoots())
            {
                AddHierarchy(root, result);
            }
            return result;
        }

        internal static void AddHierarchy(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (var child in go.m_Transform.m_Children)
            {
                AddHierarchy(child.m_GameObject, result);
            }
        }

        public static GameObject Find(string name)
        {
            if (name != null && name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var root in SceneManager.AllRoots())
                {
                    if (root.m_Name != rootName)
                    {
                        continue;
                    }
                    var t = slash < 0 ? root.m_Transform : root.m_Transform.Find(path.Substring(slash + 1));
                    if (t != null && t.m_GameObject.activeInHierarchy)
                    {
                        return t.m_GameObject;
                    }
                }
                return null;
            }
            foreach (var go in AllInScenes())
            {
                if (go.m_Name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            var all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws a UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var result = new List<GameObject>();
            foreach (var go in AllInScenes())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        // Calls the method on every MonoBehaviour of this object (disabled ones included, as Unity does).
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EnsureAlive();
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (var c in m_Components.ToArray())
            {
                if (c is MonoBehaviour && c.IsAlive && Messages.SendByName(c, methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
