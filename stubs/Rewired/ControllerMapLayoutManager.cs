// Stand-in for Rewired's map layout manager: the rule sets a player applies choose which layout of its controller maps is active.
using System.Collections.Generic;

namespace Rewired
{
    public class ControllerMapLayoutManager
    {
        public class RuleSet
        {
            internal readonly string layout;

            internal RuleSet(string layout)
            {
                this.layout = layout;
            }
        }

        private readonly List<RuleSet> m_ruleSets = new List<RuleSet>();

        internal ControllerMapLayoutManager()
        {
        }

        public List<RuleSet> ruleSets => m_ruleSets;

        // the layout chosen by the last Apply (the last rule set in the list wins)
        internal string appliedLayout { get; private set; } = ReInput.DefaultLayout;

        public void Apply()
        {
            appliedLayout = m_ruleSets.Count > 0 && m_ruleSets[m_ruleSets.Count - 1] != null
                ? m_ruleSets[m_ruleSets.Count - 1].layout
                : ReInput.DefaultLayout;
        }
    }

    // One binding of an action to a controller element, e.g. "Confirm" to "Left Mouse Button".
    public class ActionElementMap
    {
        private readonly string m_elementIdentifierName;

        internal ActionElementMap(string elementIdentifierName)
        {
            m_elementIdentifierName = elementIdentifierName;
        }

        public string elementIdentifierName => m_elementIdentifierName;
    }
}
