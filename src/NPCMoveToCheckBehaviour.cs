/*
 * Walks the enemy toward the last point where detection saw the target. Once within MaxReachError
 * of that point, it raises OnLastSeenPosReached (PlayerGotAway by default) on each update. Without
 * a current target it raises PlayerGotAway at once, and movement stops on exit.
 */
using UnityEngine;
using static EnemyController;

public class NPCMoveToCheckBehaviour : NPCStandardBehavior
{

    [Tooltip("Que tan cerca del punto de interes debe detenerse")]
    public float MaxReachError = 1f;

    [SerializeField]
    BehaviourEvents OnLastSeenPosReached = BehaviourEvents.PlayerGotAway;

    private Vector3 targetPosition;

    public override void OnEnter()
    {
        if (m_enemyStats.CurrentTarget != null)
        {
            targetPosition = m_enemyDetection.GetLastDetectionPoint();
            m_enemyMove.Walk();
            m_navMeshAgent.SetDestination(targetPosition);
        }
        else
        {
            m_stateMachine.SendEvent(BehaviourEvents.PlayerGotAway.ToString());
        }
    }

    public override void OnExit()
    {
        m_enemyMove.StopMovement();
    }

    public override void OnUpdate()
    {
        // targetPosition is refreshed only when a target exists on entry. With MaxReachError 1,
        // being 0.8 units away raises the event.
        if (Vector3.Distance(transform.position, targetPosition) < MaxReachError)
        {
            Debug.Log("there's nobody here, maybe it was the air");
            m_stateMachine.SendEvent(OnLastSeenPosReached.ToString());

        }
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
