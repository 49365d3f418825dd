// Stand-in for Unity's renderers and MeshFilter: materials, sprite, colour and mesh they would draw with; nothing is drawn.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Renderer, this one has no sharedMaterial, sharedMaterials, bounds or
    /// isVisible.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        // Set once the materials are this renderer's own copies.
        [NonSerialized] private bool m_Instanced;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // The first material; reading it makes the renderer's materials its own copies, as in Unity.
        public Material material
        {
            get
            {
                Material[] own = materials;
                return own.Length > 0 ? own[0] : null;
            }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Instanced = true;
                    for (int i = 0; i < m_Materials.Length; i++)
                    {
                        if (m_Materials[i] != null)
                        {
                            m_Materials[i] = m_Materials[i].Copy();
                        }
                    }
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Empty here. Unity's SkinnedMeshRenderer also carries sharedMesh, bones and rootBone, and
    /// none of these exist in this stub.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_SharedMesh;
        [NonSerialized] private bool m_Instanced;

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set
            {
                m_SharedMesh = value;
                m_Instanced = false;
            }
        }

        // This filter's own copy of the mesh, made on first use, as in Unity.
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced && m_SharedMesh != null)
                {
                    m_SharedMesh = m_SharedMesh.Copy();
                    m_Instanced = true;
                }
                return m_SharedMesh;
            }
            set
            {
                m_SharedMesh = value;
                m_Instanced = true;
            }
        }
    }
}
