// Stand-in for PostProcessing v2's PropertySheet and its factory: the shader values one effect pass uses, one sheet per shader.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PropertySheet
    {
        public MaterialPropertyBlock properties { get; private set; }

        internal PropertySheet()
        {
            properties = new MaterialPropertyBlock();
        }
    }

    public sealed class PropertySheetFactory
    {
        readonly Dictionary<Shader, PropertySheet> m_Sheets = new Dictionary<Shader, PropertySheet>();

        public PropertySheet Get(Shader shader)
        {
            if (!m_Sheets.TryGetValue(shader, out var sheet))
            {
                sheet = new PropertySheet();
                m_Sheets.Add(shader, sheet);
            }
            return sheet;
        }
    }
}
