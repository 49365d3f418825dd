/*
 * Chases the current target from the stats using the nav mesh agent, and reports outcomes to the
 * state machine as configurable events. OnEnter starts running and reports that combat started, or
 * sends PlayerGotAway when there is no target. Each OnUpdate splits on distance. Inside
 * chaseDistance the enemy stops and turns, beyond maxChaseDistance combat ends, and in between it
 * keeps running.
 */
using UnityEngine;

public class NPCChaseTargetBehaviour : NPCStandardBehavior
{
    [SerializeField]
    [Tooltip("Distancia maxima para considerar capturado al objetivo")]
    protected float chaseDistance = 1.7f;
    [SerializeField]
    protected EnemyController.BehaviourEvents OnChaseDistance = EnemyController.BehaviourEvents.PlayerInAttackRange;
    [SerializeField]
    protected EnemyController.BehaviourEvents OnLastSeenPosReached = EnemyController.BehaviourEvents.PlayerGotAway;
    [SerializeField]
    protected float maxChaseDistance = 6f;
    [SerializeField]
    protected EnemyController.BehaviourEvents OnMaxDistance = EnemyController.BehaviourEvents.PlayerGotAway;

    public Transform target;
    [SerializeField]
    private float rotationSpeed = 5f;
    private bool chasing;

    private Vector3 m_targetLastPosition;
    public override void OnEnter()
    {
        Debug.Log("on enter chase target behaviour, state " +EnemyStateData.State);
        if (m_enemyStats.CurrentTarget != null)
        {
            m_enemyController.InformCombatStarted();
            target = m_enemyStats.CurrentTarget.transform;
            m_targetLastPosition = target.position;
            m_navMeshAgent.SetDestination(target.position);
            m_enemyMove.Run();
        }
        else
        {
            Debug.Log("on chase enter player got away", this);
            m_stateMachine.SendEvent(EnemyController.BehaviourEvents.PlayerGotAway.ToString());
        }
    }
    public override void OnExit()
    {
        m_enemyMove.StopMovement();
    }

    public override void OnUpdate()
    {
        // The destination is reset every frame, so the agent follows a moving target.
        m_navMeshAgent.SetDestination(target.position);
        float targetDistance = Vector3.Distance(transform.position, target.position);
        if (targetDistance < chaseDistance)
        {
            m_enemyMove.StopMovement();
            // The event fires only once the facing angle is under 15 degrees, so the enemy may
            // spend several frames turning in place first.
            if (RotateTowardsTargetUsingQuaternions() < 15)
                m_stateMachine.SendEvent(OnChaseDistance.ToString());
        }
        else if (targetDistance > maxChaseDistance)
        {
            m_enemyController.InformCombatEnded();
            m_stateMachine.SendEvent(OnMaxDistance.ToString());
        }
        else
        {
            m_enemyMove.Run();
        }
    }

    /// <summary>
    /// With the default 6, a target that has moved 7 units from lastPos returns true.
    /// </summary>
    protected bool TargetOutOfChaseDistance(Vector3 lastPos)
    {
        if (Vector3.Distance(target.position, lastPos) > maxChaseDistance)
            return true;
        return false;
    }

    protected float RotateTowardsTargetUsingQuaternions()
    {
        Vector3 relativePos = (target.position - transform.position);
        relativePos.y = 0;
        Quaternion desiredRotation = Quaternion.LookRotation(relativePos);
        // Each frame Slerp covers a fraction of the remaining turn scaled by frame time, with a
        // fixed factor of 5 rather than rotationSpeed. The returned angle tells the caller how far
        // it still is from facing the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, desiredRotation, Time.deltaTime * 5);

        return Vector3.Angle(transform.forward, relativePos);
    }
    private float RotateTowardsTarget()
    {
        Vector3 dirToTarget = target.position - transform.position;
        float angleToPlayer = Vector3.Angle(transform.forward, dirToTarget);
        angleToPlayer = angleToPlayer % 360;
        if (angleToPlayer < 15)
        {
            return (angleToPlayer);
        }

        if (angleToPlayer >= 180f)
        {
            angleToPlayer = -(360f - angleToPlayer);
        }

        if (angleToPlayer <= -180f)
        {
            angleToPlayer = 360f + angleToPlayer;
        }
        transform.Rotate(transform.up * angleToPlayer * Time.deltaTime * rotationSpeed);
        return (angleToPlayer);
    }

    public override void OnSetup()
    {
    }
    public override void OnPlayerDetected()
    {

    }
}
