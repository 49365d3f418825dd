// Stand-in for Unity's Scene: a handle on a scene the host's builder made (name, root objects).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal int handle;
        internal string name;
        internal int buildIndex;
        internal bool isLoaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    /// <summary>
    /// Unlike Unity's Scene, this has no buildIndex, isLoaded, path or ==.
    /// </summary>
    public struct Scene
    {
        readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        internal SceneData Data => SceneManager.FindData(m_Handle);

        public string name => Data?.name;

        public bool IsValid()
        {
            return Data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            var data = Data;
            if (data == null)
            {
                throw new ArgumentException("The scene is invalid.");
            }
            if (!data.isLoaded)
            {
                throw new ArgumentException("The scene is not loaded.");
            }
            return data.roots.ToArray();
        }
    }
}
