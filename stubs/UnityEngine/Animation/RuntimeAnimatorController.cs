// Stand-in for Unity's RuntimeAnimatorController: what an Animator plays (a controller asset or an override of one).
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips
        {
            get
            {
                List<AnimationClip> clips = Clips();
                for (int i = 0; i < clips.Count; i++)
                {
                    clips[i] = Resolve(clips[i]);
                }
                return clips.ToArray();
            }
        }

        // The controller asset underneath (states, transitions, behaviours), or null.
        internal abstract AnimatorControllerAsset Asset { get; }

        // The clip played in place of the asset's original clip.
        internal abstract AnimationClip Resolve(AnimationClip original);

        // The asset's original clips.
        internal abstract List<AnimationClip> Clips();
    }
}
