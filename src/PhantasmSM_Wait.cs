/*
 * Wait state for the phantasm that adds one step to the base wait behaviour: when the state starts
 * to exit, the body capsule becomes a solid collider again. The collider is fetched from the
 * HazardPhantasm brain in OnStart, which must run before pre-exit.
 */
using UnityEngine;


public class PhantasmSM_Wait : EnemySM_Wait
{
    private HazardPhantasm m_phantasmBehaviour;
    private CapsuleCollider m_phantasmCollider;

    public override void OnStart(Animator animator)
    {
        m_phantasmBehaviour = (HazardPhantasm) this.m_Brain;
        m_phantasmCollider = m_phantasmBehaviour.GetBodyCollider();
    }
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateExit(animator, stateInfo, layerIndex);
        // With isTrigger off, the capsule blocks other colliders instead of only reporting
        // overlaps.
        m_phantasmCollider.isTrigger = false;
    }

    private void OnDestroy()
    {
        m_Brain = null;
        m_phantasmBehaviour = null;
        m_phantasmCollider = null;
    }
}
