/*
 * Tentacle crawl-back state: stops movement, triggers CrawlBack, and raises Rest on each update
 * once the CrawlBack animator state passes 90% of its normalized time; the trigger is cleared on
 * exit.
 */
using UnityEngine;

public class NPCTentacleCrawlBackBehaviour : NPCStandardBehavior
{
    public override void OnEnter()
    {
        m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.CrawlBack, false);
        m_enemyMove.StopMovement();
    }

    public override void OnExit()
    {
        m_enemyController.UnTriggerAnimation(EnemyController.EnemyAnimations.CrawlBack);
    }

    public override void OnPlayerDetected()
    {
    }

    public override void OnSetup()
    {
    }

    public override void OnUpdate()
    {
        // The state-name check keeps the previous animation's progress from ending this state
        // early.
        if (m_anim.GetCurrentAnimatorStateInfo(0).IsName("CrawlBack"))
        {
            if (m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > .9f)
            {
                m_stateMachine.SendEvent(EnemyController.BehaviourEvents.Rest.ToString());
            }
        }
    }
}
