/*
 * Grab state for the phantasm. Entering stops it and disables the player detector, which is
 * switched on only while normalized time lies between PercentageTestHit and MaxPercentageTestHit.
 * While the player is inside the detector, GrabSuccess is set. The trigger is cleared on entry and
 * on pre-exit so a stale success cannot carry into another visit.
 */
using UnityEngine;

public class PhantasmSM_Grab : SceneLinkedSMB<EnemyBrain>
{
    public float PercentageTestHit = 0.5f;
    public float MaxPercentageTestHit = 0.7f;
    private bool boxesEnabled = false;
    private HazardPhantasm m_phantasmBehaviour;
    private FireWeaponBehaviour m_attackBase;

    private void OnDestroy()
    {
        m_Brain = null;
        m_phantasmBehaviour = null;
        m_attackBase = null;
    }

    public override void OnStart(Animator animator)
    {
        m_phantasmBehaviour = (HazardPhantasm) this.m_Brain;
        m_attackBase = m_phantasmBehaviour.GetMeleeAttackBase(0);
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.OnStateEnter(animator, stateInfo, layerIndex);

        animator.ResetTrigger("GrabSuccess");
        m_phantasmBehaviour.enemyPlayerDetector.Enable(false);
        m_phantasmBehaviour.StopMovement();
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= PercentageTestHit && stateInfo.normalizedTime <= MaxPercentageTestHit)
        {
            // boxesEnabled makes the detector switch on once per window instead of every frame.
            if (!boxesEnabled)
            {
                boxesEnabled = true;
                m_phantasmBehaviour.enemyPlayerDetector.Enable(true);
            }
        }
        else
        {
            // Outside the window CancelAttack runs every frame; with the defaults that covers
            // times before 0.5 and after 0.7.
            CancelAttack();
        }

        // The detector is checked on every frame, inside the window or not.
        CheckPlayerInsideDetector(animator);
    }

    void CheckPlayerInsideDetector(Animator animator)
    {
        if (m_phantasmBehaviour.enemyPlayerDetector.isPlayerInside)
        {
            animator.SetTrigger("GrabSuccess");
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger("GrabSuccess");
        CancelAttack();
    }

    void CancelAttack()
    {
        boxesEnabled = false;
        m_phantasmBehaviour.enemyPlayerDetector.Enable(false);
    }
}
