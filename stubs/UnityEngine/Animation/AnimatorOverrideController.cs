// Stand-in for Unity's AnimatorOverrideController: a controller whose clips are swapped by original clip or by clip name.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Swaps are kept by original clip; Resolve checks them first, then asks the wrapped
    /// controller, and with no controller a clip resolves to itself. The name indexer looks among
    /// the wrapped controller's clips, so an unknown name gives null on get and is ignored on set.
    /// </summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();

        // An override of an override overrides the controller underneath, with none of the first one's swaps.
        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            AnimatorOverrideController other = controller as AnimatorOverrideController;
            m_Controller = other != null ? other.m_Controller : controller;
        }

        // Get: the clip playing in place of the original clip of that name (the original when not overridden).
        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip original = FindOriginal(name);
                return original == null ? null : Resolve(original);
            }
            set
            {
                AnimationClip original = FindOriginal(name);
                if (original != null)
                {
                    this[original] = value;
                }
            }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get
            {
                return clip == null ? null : Resolve(clip);
            }
            set
            {
                if (clip == null)
                {
                    return;
                }
                if (value == null)
                {
                    m_Overrides.Remove(clip);
                }
                else
                {
                    m_Overrides[clip] = value;
                }
            }
        }

        internal override AnimatorControllerAsset Asset => m_Controller == null ? null : m_Controller.Asset;

        internal override AnimationClip Resolve(AnimationClip original)
        {
            AnimationClip clip;
            if (m_Overrides.TryGetValue(original, out clip))
            {
                return clip;
            }
            return m_Controller == null ? original : m_Controller.Resolve(original);
        }

        internal override List<AnimationClip> Clips()
        {
            return m_Controller == null ? new List<AnimationClip>() : m_Controller.Clips();
        }

        private AnimationClip FindOriginal(string name)
        {
            foreach (AnimationClip clip in Clips())
            {
                if (clip != null && clip.name == name)
                {
                    return clip;
                }
            }
            return null;
        }
    }
}
