/*
 * Alert state: stops the enemy and plays Alerted. Once the animator's Alerted state passes 90% of
 * its normalized time, StartPatrol is raised on each update; the trigger is cleared on exit.
 */
using UnityEngine;

public class NPCSenseSeingBehaviour : NPCStandardBehavior
{
    public override void OnEnter()
    {
        m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.Alerted, false);
        m_enemyMove.StopMovement();
    }

    public override void OnExit()
    {
        m_enemyController.UnTriggerAnimation(EnemyController.EnemyAnimations.Alerted);
    }

    public override void OnPlayerDetected()
    {
    }

    public override void OnSetup()
    {
    }

    public override void OnUpdate()
    {
        // The name check keeps the previous state's progress from counting before Alerted has
        // started.
        if(m_anim.GetCurrentAnimatorStateInfo(0).IsName("Alerted"))
        {
            if(m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > .9f)
            {
                m_stateMachine.SendEvent(EnemyController.BehaviourEvents.StartPatrol.ToString());
            }
        }
    }
}
