/*
 * Tentacle hit state. If health is already zero or less, it raises onDeadEvent (MakeTaunt by
 * default) at once instead of playing a hit; otherwise it triggers initialAnim. Movement stops
 * either way, and Rest is raised once the animator state named GetHurt passes 90% of its
 * normalized time.
 */
using UnityEngine;

public class NPCTentacleHitBehaviour : NPCStandardBehavior
{
    public EnemyController.EnemyAnimations initialAnim = EnemyController.EnemyAnimations.Hit;
    public EnemyController.BehaviourEvents onDeadEvent = EnemyController.BehaviourEvents.MakeTaunt;
    
    public override void OnEnter()
    {
        if (m_enemyStats.Health <= 0)
        {
            Debug.LogWarning("DEBIA MORIIIIIIIIIIIIIIIIR");
            m_stateMachine.SendEvent(onDeadEvent.ToString());
        }
        else
        {
            Debug.Log("on enter simple idle behaviour, state: " + EnemyStateData.State.ToString());

            m_enemyController.TriggerAnimation(initialAnim, false);
        }

        m_enemyMove.StopMovement();
    }

    public override void OnExit()
    {
        Debug.Log("on exit simple idle behaviour");

        // On the dead path initialAnim was never triggered, but it is untriggered here all the
        // same.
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
        // This check is tied to the GetHurt state name whatever initialAnim is set to.
        if (m_anim.GetCurrentAnimatorStateInfo(0).IsName("GetHurt"))
        {
            if (m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > .9f)
            {
                m_stateMachine.SendEvent(EnemyController.BehaviourEvents.Rest.ToString());
            }

        }
    }
}
