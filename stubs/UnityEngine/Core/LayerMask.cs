// Stand-in for Unity's LayerMask: a bit mask of layers, and the project's layer names (set by the host).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// Layer names start as Unity's built-in defaults and change only through SetName, whereas
        /// Unity reads them from the project's tag and layer settings.
        /// </summary>
        static readonly string[] s_Names = DefaultNames();

        [SerializeField]
        int m_Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? s_Names[layer] : "";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (s_Names[i] == layerName && layerName.Length > 0)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        internal static void SetName(int layer, string name)
        {
            if (layer < 0 || layer >= 32)
            {
                throw new ArgumentOutOfRangeException(nameof(layer));
            }
            s_Names[layer] = name ?? "";
        }

        static string[] DefaultNames()
        {
            var names = new string[32];
            for (int i = 0; i < 32; i++)
            {
                names[i] = "";
            }
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }
    }
}
