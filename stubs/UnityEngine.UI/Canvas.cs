// Stand-in for Unity's Canvas and CanvasGroup: they hold their settings and group alpha; drawing is not rebuilt.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public float planeDistance { get; set; } = 100f;

        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}
