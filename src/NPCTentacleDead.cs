/*
 * Enemy state for a dead tentacle. On entry it plays the chosen animation and reports the tentacle
 * to the final-boss listener. CrawlBack restores full health and sends the Rest event.
 */
using UnityEngine;

public class NPCTentacleDead : NPCStandardBehavior
{
    public EnemyController.EnemyAnimations initialAnim;
    public override void OnEnter()
    {
        Debug.LogWarning("MORIIIIIIIIIIIIIIIIIIIII");
        m_enemyController.TriggerAnimation(initialAnim, false);
        (m_enemyController.listener as FinalBossEnemyListener).TentacleHurt(m_enemyController.gameObject);
    }


    public override void OnExit()
    {
        m_enemyController.UnTriggerAnimation(initialAnim);
    }
    public override void OnPlayerDetected() { }

    public override void OnSetup() { }

    public override void OnUpdate() { }

    /// <summary>
    /// Health is restored before the event, so the state entered on Rest sees full health.
    /// </summary>
    [ContextMenu("CrawlBack")]
    public void CrawlBack()
    {
        m_enemyStats.Health = m_enemyStats.startHealth;
        m_stateMachine.SendEvent(EnemyController.BehaviourEvents.Rest.ToString());
    }
}
