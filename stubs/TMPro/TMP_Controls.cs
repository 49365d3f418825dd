// Stand-in for TextMeshPro's dropdown and input field: they hold their options, chosen index and text; no popup is drawn.
using System.Collections.Generic;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        // The index of the chosen option, kept inside the option list as TextMeshPro does.
        public int value
        {
            get { return m_Value; }
            set { m_Value = m_Options.Count == 0 ? 0 : UnityEngine.Mathf.Clamp(value, 0, m_Options.Count - 1); }
        }
    }

    public class TMP_InputField : Selectable
    {
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
