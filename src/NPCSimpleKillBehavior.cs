/*
 * State played when this enemy kills. On entry it switches to the monster-killer camera and
 * triggers Killing, which is cleared on exit; it raises no events of its own.
 */
using UnityEngine;
using static EnemyController;

public class NPCSimpleKillBehavior : NPCStandardBehavior
{
    public override void OnEnter()
    {
        Debug.Log("on enter simple kill behaviour");
        m_enemyController.GoToMonsterKillerCamera();
        m_enemyController.TriggerAnimation(EnemyAnimations.Killing, false);
    }

    public override void OnExit()
    {
        Debug.Log("on exit simple kill behaviour");
        m_enemyController.UnTriggerAnimation(EnemyAnimations.Killing);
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
}
