// Stand-in for Unity's Object: identity, name, Unity's null rules, Destroy, Instantiate and the object finders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        static readonly SortedDictionary<int, Object> s_Live = new SortedDictionary<int, Object>();

        int m_InstanceID;
        internal string m_Name = "";
        bool m_Alive;
        bool m_WasAlive;

        // lifecycle state shared by components and scriptable objects (see Lifecycle)
        internal bool m_Awoken;
        internal bool m_EnabledState;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal bool m_Destroying;

        public Object()
        {
            m_InstanceID = ++s_NextId;
            // Components and scriptable objects only live when the engine makes them (AddComponent, CreateInstance).
            if (!(this is Component) && !(this is ScriptableObject))
            {
                Register();
            }
        }

        public string name
        {
            get
            {
                EnsureAlive();
                var c = this as Component;
                return c != null ? c.m_GameObject.m_Name : m_Name;
            }
            set
            {
                EnsureAlive();
                var c = this as Component;
                if (c != null)
                {
                    c.m_GameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        internal bool IsAlive => m_Alive;

        internal void Register()
        {
            m_Alive = true;
            m_WasAlive = true;
            s_Live[m_InstanceID] = this;
        }

        internal void MarkDestroyed()
        {
            m_Alive = false;
            s_Live.Remove(m_InstanceID);
        }

        internal void EnsureAlive()
        {
            if (!m_Alive)
            {
                if (m_WasAlive)
                {
                    throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
                }
                throw new NullReferenceException("The object of type '" + GetType().Name + "' was not created by the engine.");
            }
        }

        internal static List<Object> LiveObjects()
        {
            return new List<Object>(s_Live.Values);
        }

        internal static Object FindById(int id)
        {
            Object o;
            return s_Live.TryGetValue(id, out o) ? o : null;
        }

        internal static void ResetRegistry()
        {
            s_Live.Clear();
            s_NextId = 0;
        }

        // A copy of a plain asset (mesh, material...) with its own identity.
        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_InstanceID = ++s_NextId;
            copy.Register();
            return copy;
        }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null;
            bool rhsNull = (object)rhs == null;
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return !lhs.m_Alive;
            }
            if (lhsNull)
            {
                return !rhs.m_Alive;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !CompareBaseObjects(exists, null);
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return CompareBaseObjects(this, o);
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return m_Alive ? name + " (" + GetType().FullName + ")" : "null";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                Lifecycle.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj != null)
            {
                Lifecycle.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).m_GameObject;
            }
            if (go != null)
            {
                SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            var found = Find(type, false);
            // The live registry is sorted by instance ID, so the match with the lowest ID is
            // returned here; Unity does not promise which of several matches it gives.
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            // The results come in ascending instance ID order here; Unity gives them in no fixed
            // order.
            var found = Find(typeof(T), includeInactive);
            var result = new T[found.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }

        // Scene objects (components, game objects) and scriptable objects; never prefab assets.
        static List<Object> Find(Type type, bool includeInactive)
        {
            var result = new List<Object>();
            foreach (var o in s_Live.Values)
            {
                if (!type.IsInstanceOfType(o))
                {
                    continue;
                }
                var go = o as GameObject;
                if ((object)go == null && o is Component)
                {
                    go = ((Component)o).m_GameObject;
                }
                if ((object)go != null)
                {
                    if (go.IsPrefabAsset || (!includeInactive && !go.activeInHierarchy))
                    {
                        continue;
                    }
                }
                else if (!(o is ScriptableObject))
                {
                    continue;
                }
                result.Add(o);
            }
            return result;
        }
    }
}
