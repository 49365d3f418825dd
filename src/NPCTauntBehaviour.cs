/*
 * Taunt state: stops the enemy and triggers Taunt. After the Taunt animator state passes 90% of
 * its normalized time, it raises PlayerInAttackRange; the trigger is cleared on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using static EnemyController;

public class NPCTauntBehaviour : NPCStandardBehavior
{
    public override void OnEnter()
    {
        Debug.Log("Taunt state enter");
        m_enemyController.TriggerAnimation(EnemyAnimations.Taunt, false);
        m_enemyMove.StopMovement();
    }

    public override void OnExit()
    {
        Debug.Log("Taunt state exit");
        m_enemyController.UnTriggerAnimation(EnemyAnimations.Taunt);
    }

    public override void OnPlayerDetected()
    {
    }

    public override void OnSetup()
    {
    }

    public override void OnUpdate()
    {
        // Nothing is sent until the animator is in Taunt. Past 0.9, the event repeats each update
        // until the state changes.
        if(m_anim.GetCurrentAnimatorStateInfo(0).IsName("Taunt"))
        {
            if(m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                m_stateMachine.SendEvent(BehaviourEvents.PlayerInAttackRange.ToString());
            }
        }
    }
}
