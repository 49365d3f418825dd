// Stand-in for TextMeshPro's text components: they hold their text plainly readable; lines are counted from it, glyphs are not laid out.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int lineCount;
    }

    public abstract class TMP_Text : Graphic
    {
        private string m_Text = "";
        private readonly TMP_TextInfo m_TextInfo = new TMP_TextInfo();
        // Each text makes its own copy of the font material when first asked.
        [System.NonSerialized] private Material m_FontMaterial;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public void SetText(string sourceText, bool syncTextInputBox = true)
        {
            text = sourceText;
        }

        // Lines of the current text, one per line break (no font, so no wrapping).
        public TMP_TextInfo textInfo
        {
            get
            {
                ForceMeshUpdate();
                return m_TextInfo;
            }
        }

        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            m_TextInfo.lineCount = m_Text.Length == 0 ? 0 : m_Text.Split('\n').Length;
        }

        // This text's own copy of its font material.
        public Material fontMaterial
        {
            get
            {
                if (m_FontMaterial == null)
                {
                    m_FontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
                }
                return m_FontMaterial;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
