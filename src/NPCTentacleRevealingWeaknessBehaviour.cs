/*
 * Weakness state: stops the tentacle and plays initialAnim. When useTimer is set, it counts
 * TimeIdle down and raises behaviourEventAfterTiming on each update once the timer drops below
 * zero. GoBackToIdle raises the same event on demand.
 */
using UnityEngine;

public class NPCTentacleRevealingWeaknessBehaviour : NPCStandardBehavior
{
    public EnemyController.EnemyAnimations initialAnim = EnemyController.EnemyAnimations.RevealWeakness;
    public float TimeIdle;
    private float timer;
    public bool useTimer;

    public EnemyController.BehaviourEvents behaviourEventAfterTiming;

    public override void OnEnter()
    {
        timer = TimeIdle;

        m_enemyController.TriggerAnimation(initialAnim, false);
        m_enemyMove.StopMovement();
    }

    public override void OnExit()
    {
        m_enemyController.UnTriggerAnimation(initialAnim);
    }

    public override void OnPlayerDetected()
    {
    }

    public override void OnSetup()
    {
    }

    public override void OnUpdate()
    {
        if (useTimer)
        {
            timer -= Time.deltaTime;
        }
        // With useTimer off, the timer stays at TimeIdle, so only a negative TimeIdle raises the
        // event here.
        if (timer < 0)
        {
            m_stateMachine.SendEvent(behaviourEventAfterTiming.ToString());
        }
    }

    public void GoBackToIdle()
    {
        m_stateMachine.SendEvent(behaviourEventAfterTiming.ToString());
    }
}
