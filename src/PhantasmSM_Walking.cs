/*
 * Walking state for the phantasm. The player detector stays on for the whole visit. Each frame the
 * phantasm either sets Grab when the player is inside, or refreshes its player reference position
 * and walks with 0.5. Pre-exit switches the detector off again.
 */
using UnityEngine;

public class PhantasmSM_Walking : SceneLinkedSMB<EnemyBrain>
{
    private HazardPhantasm m_phantasmBehaviour;

    private void OnDestroy()
    {
        m_Brain = null;
        m_phantasmBehaviour = null;
    }

    public override void OnStart(Animator animator)
    {
        m_phantasmBehaviour = (HazardPhantasm) this.m_Brain;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.OnStateEnter(animator, stateInfo, layerIndex);
        m_phantasmBehaviour.enemyPlayerDetector.Enable(true);
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_phantasmBehaviour.enemyPlayerDetector.isPlayerInside)
        {
            // Grab is set again on every frame while the player stays inside, until the transition
            // takes effect.
            animator.SetTrigger("Grab");
        }
        else
        {
            m_phantasmBehaviour.UpdatePlayerReferencePosition();
            m_phantasmBehaviour.Walk(0.5f);
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_phantasmBehaviour.enemyPlayerDetector.Enable(false);
    }
}
