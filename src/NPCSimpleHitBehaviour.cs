/*
 * Hit reaction. Entering stops movement, can align the enemy with the attacker and triggers the
 * Hit animation. OnUpdate then waits for the animator state named Hit to pass 90 percent before
 * EndHit sends Die or the configured recover event. At zero or lower health, entry sends Die at
 * once, after the hit trigger when UseHitAnimationBeforeDeath is set.
 */
using UnityEngine;

public class NPCSimpleHitBehaviour : NPCStandardBehavior
{
    public bool shouldAlign = true;
    public EnemyController.BehaviourEvents OnHitRecover = EnemyController.BehaviourEvents.HitRecover;
    public bool UseHitAnimationBeforeDeath = true;

    private bool hit;

    public System.Action HitCompleted;

    public override void OnEnter()
    {
        Debug.Log("on enter hit behaviour");
        // The flag lets EndHit run once per entry, because OnUpdate clears it before the call.
        hit = true;
        m_enemyMove.StopMovement();
        if (shouldAlign)
            m_enemyController.AlignRotationWithAttacker();

        if (m_enemyStats.Health <= 0)
        {
            if (UseHitAnimationBeforeDeath)
            {
                m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.Hit, false);
            }
            m_stateMachine.SendEvent(EnemyController.BehaviourEvents.Die.ToString());
            return;
        }

        m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.Hit, false);
    }
    public override void OnUpdate()
    {
        if (hit)
        {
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
        Debug.Log("on hit completed change state, health: " + m_enemyStats.Health);
        // Health is read again when the hit completes. For example, 0 sends Die and 3 sends
        // OnHitRecover.
        if (m_enemyStats.Health <= 0)
        {
            m_stateMachine.SendEvent(EnemyController.BehaviourEvents.Die.ToString());
        }
        else
        {
            m_stateMachine.SendEvent(OnHitRecover.ToString());
        }
    }
    public override void OnSetup()
    {
    }
    public override void OnExit()
    {
        Debug.Log("on exit hit behaviour");
    }
    public override void OnPlayerDetected()
    {

    }
}
