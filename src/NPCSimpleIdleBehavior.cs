/*
 * Idle state that stops the enemy, plays Idle, and resets isFirstAttack, then counts TimeIdle down
 * and raises StartPatrol once the timer falls below zero.
 */
using UnityEngine;
using static EnemyController;

public class NPCSimpleIdleBehavior : NPCStandardBehavior
{
    public float TimeIdle;
    private float timer;

    public override void OnEnter()
    {
        m_enemyController.isFirstAttack = true;
        timer = TimeIdle;
        m_enemyController.TriggerAnimation(EnemyAnimations.Idle, false);
        m_enemyMove.StopMovement();
    }

    public override void OnExit()
    {
        m_enemyController.UnTriggerAnimation(EnemyAnimations.Idle);
    }

    public override void OnPlayerDetected()
    {
    }

    public override void OnSetup()
    {
    }

    public override void OnUpdate() {
        timer -= Time.deltaTime;

        // The comparison is strict, so even TimeIdle 0 waits for one update's deltaTime before
        // patrolling.
        if(timer < 0) {
            m_stateMachine.SendEvent(BehaviourEvents.StartPatrol.ToString());
        }
    }
}
