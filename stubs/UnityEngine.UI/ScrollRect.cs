// Stand-in for uGUI's ScrollRect: holds the vertical scroll position (0 bottom, 1 top) and its scrollbar.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        private float m_VerticalNormalizedPosition = 1f;

        public Scrollbar verticalScrollbar { get; set; }

        // Kept inside 0..1, where the content comes to rest after a scroll.
        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }
}
