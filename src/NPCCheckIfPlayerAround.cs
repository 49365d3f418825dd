/*
 * On entry, compares the distance to the current target with MaxReachError and immediately raises
 * PlayerDetected when closer, otherwise PlayerGotAway. With MaxReachError 2, a target 1.5 units
 * away gives PlayerDetected.
 */
using UnityEngine;
using static EnemyController;

public class NPCCheckIfPlayerAround : NPCStandardBehavior {

    [Tooltip("Que tan cerca del punto de interes debe detenerse")]
    public float MaxReachError = 2f;

    private Vector3 targetPosition;

    public override void OnEnter()
    {
        // CurrentTarget must be set before this state is entered.
        targetPosition = m_enemyStats.CurrentTarget.transform.position;

        if (Vector3.Distance(transform.position, targetPosition) < MaxReachError)
        {
            m_stateMachine.SendEvent(BehaviourEvents.PlayerDetected.ToString());
        }
        else
        {
            m_stateMachine.SendEvent(BehaviourEvents.PlayerGotAway.ToString());
        }
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
    }

    private bool TargetOutOfChaseDistance(Vector3 lastPos)
    {
        return false;
    }

    public override void OnPlayerDetected()
    {
    }

    public override void OnSetup()
    {
    }
}
