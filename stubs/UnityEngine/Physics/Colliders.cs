// Stand-in for Unity's box, sphere, capsule and mesh colliders: the shape values, turned into a box in the object's space.
using System;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = new Vector3(1f, 1f, 1f);

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Bounds LocalBounds()
        {
            return new Bounds(m_Center, m_Size);
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        internal override Bounds LocalBounds()
        {
            float width = 2f * m_Radius;
            float length = Math.Max(m_Height, width);
            return new Bounds(m_Center, new Vector3(
                m_Direction == 0 ? length : width,
                m_Direction == 1 ? length : width,
                m_Direction == 2 ? length : width));
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] private Mesh m_Mesh;

        internal override Bounds LocalBounds()
        {
            Mesh mesh = m_Mesh;
            // With no mesh of its own, this stub falls back to the MeshFilter's shared mesh; in
            // Unity a MeshCollider whose sharedMesh is null collides with nothing.
            if (mesh == null)
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                mesh = filter == null ? null : filter.sharedMesh;
            }
            return mesh == null ? new Bounds(Vector3.zero, Vector3.zero) : mesh.bounds;
        }
    }
}
