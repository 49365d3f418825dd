using UnityEngine;
using UnityEngine.Animations;

/// <summary>
/// State behaviour linked to the scene object that drives its animator (the brain). Initialise
/// hands every such behaviour on the animator its brain; Unity's state callbacks are then split
/// into hooks that know whether the animator is in a transition into or out of the state.
/// </summary>
public abstract class SceneLinkedSMB<TMonoBehaviour> : SealedSMB where TMonoBehaviour : MonoBehaviour
{
    protected TMonoBehaviour m_Brain;

    // Set on the first update outside a transition (after PostEnter ran).
    private bool m_FirstFrameHappened;
    // Set once PreExit ran for the transition out of the state.
    private bool m_LastFrameHappened;

    /// <summary>
    /// Links every behaviour of this kind on the animator to brain and calls its OnStart; returns
    /// them so the brain can reach them later (pause).
    /// </summary>
    public static SceneLinkedSMB<TMonoBehaviour>[] Initialise(Animator animator, TMonoBehaviour brain)
    {
        SceneLinkedSMB<TMonoBehaviour>[] behaviours = animator.GetBehaviours<SceneLinkedSMB<TMonoBehaviour>>();
        for (int i = 0; i < behaviours.Length; i++)
        {
            behaviours[i].m_Brain = brain;
            behaviours[i].OnStart(animator);
        }
        return behaviours;
    }

    public sealed override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
    {
        m_FirstFrameHappened = false;
        m_LastFrameHappened = false;
        OnSLStateEnter(animator, stateInfo, layerIndex);
    }

    /// <summary>
    /// In a transition into the state: TransitionToStateUpdate. Outside a transition: PostEnter on
    /// the first such frame, NoTransitionUpdate after. In a transition out of the state: PreExit
    /// once (if PostEnter ran), then TransitionFromStateUpdate.
    /// </summary>
    public sealed override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
    {
        if (!animator.gameObject.activeSelf)
            return;

        if (!animator.IsInTransition(layerIndex))
        {
            if (!m_FirstFrameHappened)
            {
                m_FirstFrameHappened = true;
                OnSLStatePostEnter(animator, stateInfo, layerIndex);
            }
            else
            {
                OnSLStateNoTransitionUpdate(animator, stateInfo, layerIndex);
            }
            return;
        }

        if (animator.GetNextAnimatorStateInfo(layerIndex).fullPathHash == stateInfo.fullPathHash)
        {
            OnSLTransitionToStateUpdate(animator, stateInfo, layerIndex);
        }
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).fullPathHash == stateInfo.fullPathHash)
        {
            if (m_FirstFrameHappened && !m_LastFrameHappened)
            {
                m_LastFrameHappened = true;
                OnSLStatePreExit(animator, stateInfo, layerIndex);
            }
            OnSLTransitionFromStateUpdate(animator, stateInfo, layerIndex);
        }
    }

    public sealed override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
    {
        m_LastFrameHappened = false;
        OnSLStateExit(animator, stateInfo, layerIndex);
    }

    /// <summary>Called by Initialise, once the brain is linked.</summary>
    public virtual void OnStart(Animator animator) { }

    /// <summary>Called before updates when the state is entered.</summary>
    public virtual void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    /// <summary>Called on the first update after the state is entered and any transition into it ended.</summary>
    public virtual void OnSLStatePostEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    /// <summary>Called on each update while the state is playing and no transition runs.</summary>
    public virtual void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    /// <summary>Called on each update of a transition into the state.</summary>
    public virtual void OnSLTransitionToStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    /// <summary>Called on the first update of a transition out of the state.</summary>
    public virtual void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    /// <summary>Called on each update of a transition out of the state.</summary>
    public virtual void OnSLTransitionFromStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    /// <summary>Called after updates when the state is left.</summary>
    public virtual void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

    /// <summary>Called by the brain when the game pauses (true) or resumes (false).</summary>
    public virtual void OnPause(bool pause) { }

    public virtual void OnDestroy() { }
}
