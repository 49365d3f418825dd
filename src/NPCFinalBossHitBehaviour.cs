/*
 * Hit state for the final boss. On entry it stops movement, optionally turns toward the attacker,
 * swaps in the big hurt clip when useHurtBigAnim is set (clearing the replacement otherwise), and
 * triggers the Hit animation. Updates wait until the animator's Hit state passes 90% of its
 * normalized time, then raise OnHitRecover. Exit clears useHurtBigAnim, so the big clip applies
 * only to the hit it was set for.
 */
using UnityEngine;
using static EnemyController;

public class NPCFinalBossHitBehaviour : NPCStandardBehavior
{
    /// <summary>
    /// Makes EndHit run once per entry, even though the Hit state stays past 0.9 for several
    /// frames.
    /// </summary>
    bool hit;

    public FinalBossEnemyListener listener;
    public bool shouldAlign = false;
    public System.Action HitCompleted;
    public bool useHurtBigAnim = false;
    public AnimationClip hurtLittleAnimClip;
    public AnimationClip hurtBigAnimClip;
    public BehaviourEvents OnHitRecover = BehaviourEvents.HitRecover;

    public override void OnEnter()
    {
        hit = true;
        m_enemyMove.StopMovement();

        if (shouldAlign)
        {
            m_enemyController.AlignRotationWithAttacker();
        }
        
        if (useHurtBigAnim)
        {
            m_enemyController.ReplaceHitAnimManually(hurtBigAnimClip);
        }
        else
        {
            m_enemyController.ReplaceHitAnimManually(null);
        }

        m_enemyController.TriggerAnimation(EnemyAnimations.Hit, false);
    }

    public override void OnUpdate() 
    {
        if (hit)
        {
            // The previous state's progress is ignored until the animator has actually entered
            // Hit.
            if (m_anim.GetCurrentAnimatorStateInfo(0).IsName("Hit"))
            {
                if (m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                {
                    hit = false;

                    EndHit();
                }
            }
        }
    }

    public void EndHit()
    {
        Debug.Log("on hit completed change state, health: " + m_enemyStats.Health.ToString());

        m_stateMachine.SendEvent(OnHitRecover.ToString());
    }

    public override void OnSetup()
    {
    }

    public override void OnExit()
    {
        useHurtBigAnim = false;
    }

    public override void OnPlayerDetected()
    {
    }
}
