// Stand-in for Coffee UIEffect's UITransitionEffect: holds how far the transition has gone (0..1); the shader effect is not drawn.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Coffee.UIEffects
{
    public class UITransitionEffect : UIBehaviour
    {
        private float m_EffectFactor = 1f;

        public float effectFactor
        {
            get { return m_EffectFactor; }
            set { m_EffectFactor = Mathf.Clamp01(value); }
        }
    }
}
