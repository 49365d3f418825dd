/*
 * Tentacle idle state that stops movement and holds initialAnim (Idle by default) until exit.
 * ShowWeakness raises RevealWeakness when called from code or from the inspector context menu.
 */
using UnityEngine;
using static EnemyController;

public class NPCTentacleIdleBehaviour : NPCStandardBehavior
{
    public EnemyController.EnemyAnimations initialAnim = EnemyController.EnemyAnimations.Idle;

    public override void OnEnter()
    {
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
    }

    [ContextMenu("ShowWeakness")]
    public void ShowWeakness()
    {
        m_stateMachine.SendEvent(BehaviourEvents.RevealWeakness.ToString());
    }
}
