// Stand-in for Unity's Transform: the parent/children tree with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
        internal Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount => m_Children.Count;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value.normalized; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set
            {
                var q = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
                m_LocalRotation = q.normalized;
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        internal Vector3 LossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.LossyScale, m_LocalScale);

        public Vector3 TransformPoint(Vector3 position)
        {
            var p = m_LocalRotation * Vector3.Scale(m_LocalScale, position) + m_LocalPosition;
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var p = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            var local = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return Unscale(local, m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, new Vector3(0f, 1f, 0f));
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.x * dir.x + dir.y * dir.y + dir.z * dir.z > 1e-10f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = m_LocalRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var worldAxis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
            rotation = Quaternion.AngleAxis(angle, worldAxis) * rotation;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            EnsureAlive();
            if ((object)p != null && !p.IsAlive)
            {
                p = null;
            }
            if (ReferenceEquals(p, m_Parent))
            {
                return;
            }
            for (var t = p; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: '" + m_GameObject.m_Name + "' cannot be the child of its own child.");
                    return;
                }
            }
            var pos = position;
            var rot = rotation;
            var scale = LossyScale;
            var go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            var oldScene = go.SceneOf;

            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                SceneManager.RemoveRoot(go);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            else
            {
                SceneManager.AddRoot(go, oldScene ?? SceneManager.SceneForNewObject());
            }

            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_LocalScale = p == null ? scale : Unscale(scale, p.LossyScale);
            }

            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive)
            {
                if (nowActive)
                {
                    Lifecycle.ActivateHierarchy(go);
                }
                else
                {
                    Lifecycle.DeactivateHierarchy(go);
                }
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                // Unity throws a UnityException with this same message, but this stub throws
                // ArgumentOutOfRangeException instead, so a catch written for one of the two types
                // misses the other.
                throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            }
            return m_Children[index];
        }

        // Searches by name down the path "a/b/c" from this transform's children, inactive ones included.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (var c in t.m_Children)
                {
                    if (c.m_GameObject.m_Name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            return Siblings().IndexOf(m_GameObject);
        }

        public void SetSiblingIndex(int index)
        {
            var siblings = Siblings();
            siblings.Remove(m_GameObject);
            index = Math.Max(0, Math.Min(index, siblings.Count));
            siblings.Insert(index, m_GameObject);
            if (m_Parent != null)
            {
                m_Parent.m_Children.Clear();
                foreach (var go in siblings)
                {
                    m_Parent.m_Children.Add(go.m_Transform);
                }
            }
        }

        // For a child, a copy of its parent's children; for a root, its scene's live root list.
        List<GameObject> Siblings()
        {
            if (m_Parent != null)
            {
                var list = new List<GameObject>();
                foreach (var c in m_Parent.m_Children)
                {
                    list.Add(c.m_GameObject);
                }
                return list;
            }
            var scene = m_GameObject.m_Scene;
            return scene != null ? scene.roots : new List<GameObject> { m_GameObject };
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++)
            {
                yield return m_Children[i];
            }
        }

        internal Transform RootTransform()
        {
            var t = this;
            while (t.m_Parent != null)
            {
                t = t.m_Parent;
            }
            return t;
        }

        // AddComponent<RectTransform>: the RectTransform takes this transform's place in the tree.
        internal RectTransform ReplaceWithRectTransform()
        {
            var rt = new RectTransform();
            var go = m_GameObject;
            rt.m_GameObject = go;
            rt.m_LocalPosition = m_LocalPosition;
            rt.m_LocalRotation = m_LocalRotation;
            rt.m_LocalScale = m_LocalScale;
            rt.m_Parent = m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = rt;
            }
            foreach (var child in m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            m_Children.Clear();
            go.m_Components[go.m_Components.IndexOf(this)] = rt;
            go.m_Transform = rt;
            rt.Register();
            MarkDestroyed();
            return rt;
        }

        // Component-wise a / b; a zero scale component gives zero.
        static Vector3 Unscale(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
