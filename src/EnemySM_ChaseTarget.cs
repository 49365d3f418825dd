/*
 * Chases the current target from the enemy's stats, steering the nav agent toward it every frame.
 * Each update compares the distance with chaseDistance and maxChaseDistance to give up, run after
 * the target, or stop and turn to attack. OnChaseDistanceReached is the virtual hook that
 * subclasses replace to choose their own attack.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemySM_ChaseTarget : SceneLinkedSMB<EnemyBrain>
{
    [SerializeField, Tooltip("Distancia maxima para considerar capturado al objetivo")]
    protected float chaseDistance = 1.7f;
    [SerializeField]
    protected float rotationSpeed = 5f;

    protected Transform target = null;

    /// <summary>
    /// Overwritten in OnStart with the stats' MaxChaseDistance, so the default of 10 only holds
    /// before OnStart.
    /// </summary>
    protected float maxChaseDistance = 10f;

    protected Vector3 m_targetLastPosition;

    protected Transform m_transform;
    protected EnemyStats m_enemyStats;
    /// <summary>
    /// Latches so Run is called once per approach rather than every frame; cleared on enter and
    /// when the chase distance is reached.
    /// </summary>
    protected bool running;
    private NavMeshAgent m_navMeshAgent;

    public float speedCurveTime = 1f;

    /// <summary>
    /// Only used when useSpeedCurve is set; the default constant curve of 1 makes the speed equal
    /// cachedRunSpeed.
    /// </summary>
    public AnimationCurve moveSpeedCurve = AnimationCurve.Constant(0, 1, 1);
    public bool useSpeedCurve;
    protected bool attackTriggered;

    private void OnDestroy()
    {
        target = null;
        m_transform = null;
        m_enemyStats = null;
        m_navMeshAgent = null;

        moveSpeedCurve = null;
    }

    public override void OnStart(Animator animator)
    {
        m_transform = m_Brain.gameObject.transform;
        m_enemyStats = m_Brain.GetEnemyStats();
        maxChaseDistance = m_enemyStats.MaxChaseDistance;
        m_navMeshAgent = m_Brain.GetNavMeshAgent();
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        running = false;
        attackTriggered = false;
        // With no target the state triggers Patrol at once; the health check below still runs, so
        // a dead enemy also gets the Dead trigger.
        if (m_enemyStats.CurrentTarget != null)
        {
            m_Brain.InformCombatStarted();
            target = m_enemyStats.CurrentTarget.transform;
            m_targetLastPosition = target.position;
            m_Brain.SetDestination(target.position);
        }
        else
        {
            Debug.Log("on chase enter player got away", this);
            animator.SetTrigger("Patrol");

        }

        if (m_enemyStats.Health <= 0f)
        {
            animator.SetTrigger("Dead");
        }

    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int
        layerIndex)
    {
        if (target == null)
        {
            animator.SetTrigger("Patrol");
            return;
        }
        if (m_navMeshAgent.pathStatus == NavMeshPathStatus.PathInvalid)
        {
            animator.SetTrigger("Patrol");
            return;
        }

        float distance = Vector3.Distance(m_transform.position, target.position);

        // Example with chaseDistance 1.7 and a max of 10: at 5 units the enemy runs, at 12 it
        // patrols, at 1.2 it stops and turns.
        if (distance > chaseDistance)
        {
            // reset to patrol from any chase state
            if (distance > maxChaseDistance)
            {
                animator.SetTrigger("Patrol");
                return;
            }
            else
            {
                if (!running)
                {
                    running = true;
                    m_Brain.Run(0.5f);
                }
            }
        }
        else
        {
            OnChaseDistanceReached(animator);
            // Once an attack is triggered the destination update below is skipped, so the agent
            // that was just stopped isn't sent moving again.
            if (attackTriggered)
            {
                return;
            }
        }

        // update position
        m_Brain.SetDestination(target.position);
        if (useSpeedCurve)
        {
            m_Brain.currentSpeed = moveSpeedCurve.Evaluate(stateInfo.normalizedTime) * m_Brain.cachedRunSpeed;
        }
    }



    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int
        layerIndex)
    {
        if (target == null)
        {
            return;
        }

        // Combat is reported ended only when leaving far from the target; leaving for an attack
        // keeps it going.
        if (Vector3.Distance(m_transform.position, target.position) > maxChaseDistance)
        {
            m_Brain.InformCombatEnded();
        }
        return;
    }


    protected bool TargetOutOfChaseDistance(Vector3 lastPos)
    {
        if (Vector3.Distance(target.position, lastPos) > maxChaseDistance)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Turns only around the vertical axis and returns the angle still left after this frame's
    /// Slerp step; at 60 frames per second and rotationSpeed 5 each step closes about 8% of the
    /// remaining angle.
    /// </summary>
    protected float RotateTowardsTargetUsingQuaternions(Transform target)
    {
        Vector3 targetDirection = target.position - m_transform.position;
        targetDirection.y = 0;
        Quaternion lookToRotation = Quaternion.LookRotation(targetDirection);

        m_transform.rotation = Quaternion.Slerp(
                m_transform.rotation, lookToRotation, Time.deltaTime * rotationSpeed);
        return Vector3.Angle(m_transform.forward, targetDirection);
    }

    protected virtual void OnChaseDistanceReached(Animator animator)
    {
        m_Brain.StopMovementImmediately();
        running = false;

        var angle = RotateTowardsTargetUsingQuaternions(target);

        if (angle < 15f)
        {
            attackTriggered = true;
            animator.SetTrigger("MeleeAttack");
        }
    }

    protected bool IsInLineOfSight(Transform playerPos)
    {
        Debug.Log(" check line of sight");
        Vector3 position = m_Brain.GetEyesReference().position;
        // The ray starts at the eyes reference, but its direction and length come from the enemy's
        // own position to the player.
        Vector3 direction = playerPos.position - m_transform.position;

        RaycastHit hit;

        // Returns true only when the first solid collider the ray hits is tagged Player.
        if (Physics.Raycast(position, direction, out hit, direction.magnitude, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
        {
            if (hit.transform.CompareTag("Player"))
            {
                Debug.Log("enemy in line of sight");
                return true;
            }

        }

        Debug.Log("not in line of sight");
        return false;
    }
}
