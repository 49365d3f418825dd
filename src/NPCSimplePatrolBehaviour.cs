/*
 * Walks an enemy between patrol points, or to one dynamic point, using the nav mesh agent. The
 * traveling and waiting flags form a small cycle. In fixed mode, StartPatrol stops and sets
 * waiting, and Wait counts waitTime and then heads to the next point in a looping index. On
 * arrival the enemy waits again or moves on at once, depending on patrolWaiting. In dynamic mode
 * the destination is the detector's last detection point, and arrival sends PlayerGotAway. In
 * fixed mode OnSetup needs at least two non-null points.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(HumanoidEnemyMove))]
public class NPCSimplePatrolBehaviour : NPCStandardBehavior
{
    [Tooltip("Cuanto esperara en cada punto de patrulla")]
    [SerializeField]
    private float waitTime = 3f;
    [Tooltip("Espera luego de llegar a un punto de patrulla")]
    [SerializeField]
    private bool patrolWaiting;
    [SerializeField]
    private List<PatrolPoint> patrolPoints;
    [SerializeField]
    private bool dynamicPatrolPoint;
    private Vector3 TargetOnePatrolPos;

    private int currentPatrolIndex;
    private bool traveling;
    private bool waiting;
    private bool patrolForward;
    private float waitTimer;

    public override void OnSetup()
    {
        waitTimer = 0f;
        if (m_navMeshAgent == null)
        {
            Debug.LogError("Nav mesh agent no encontrado");
            return;
        }
        if (dynamicPatrolPoint == true)
        {
            TargetOnePatrolPos = m_enemyDetection.GetLastDetectionPoint();
            SetDestination();
            return;
        }

        // A single point falls through to the warning and gets no destination.
        if (patrolPoints != null && patrolPoints.Count != 0)
        {
            if (patrolPoints.Count >= 2)
            {
                if (AllPatrolPointsValid() == false)
                {
                    Debug.LogError("One or more of your patrol points are null, please check they're assigned");
                    // A null point ends patrol by raising PlayerGotAway.
                    m_stateMachine.SendEvent(EnemyController.BehaviourEvents.PlayerGotAway.ToString());
                    return;
                }
                currentPatrolIndex = 0;
                SetDestination();
                return;
            }
        }
        Debug.LogWarning("no hay suficientes puntos de patrulla");
    }

    private bool AllPatrolPointsValid()
    {
        foreach (PatrolPoint point in patrolPoints)
        {
            if (point == null) return false;
        }
        return true;
    }

    public override void OnEnter()
    {
        m_enemyDetection.enabled = true;
        if (dynamicPatrolPoint == true)
        {
            // Refreshing the point on each entry lets a newer detection redirect the dynamic
            // patrol.
            TargetOnePatrolPos = m_enemyDetection.GetLastDetectionPoint();
            SetDestination();
        }

        StartPatrol();
    }

    public void StartPatrol()
    {
        // When points exist, patrol starts with a wait period rather than moving, and the
        // traveling flag is cleared.
        if (patrolPoints != null && patrolPoints.Count != 0)
        {
            m_enemyMove.StopMovement();
            traveling = false;
            waiting = true;
        }
        else
        {
            if(dynamicPatrolPoint == true)
            {
                traveling = true;
                waiting = false;
                m_enemyMove.Run();
            }
            else
            {
                StopPatrol();
            }
        }
    }
    public override void OnExit()
    {
        StopPatrol();
    }

    public void StopPatrol()
    {
        traveling = false;
        m_enemyMove.StopMovement();
    }

    public override void OnUpdate()
    {
        CheckIfTargetWasReached();
        if (waiting) Wait();
    }
    private void CheckIfTargetWasReached()
    {
        // pathPending is checked so a freshly set path, whose remainingDistance is not computed
        // yet, is not taken as arrival. Being within 1 unit counts as reached.
        if (traveling && !m_navMeshAgent.pathPending && m_navMeshAgent.remainingDistance <= 1f)
        {
            traveling = false;
            if (dynamicPatrolPoint == true)
            {
                m_stateMachine.SendEvent(EnemyController.BehaviourEvents.PlayerGotAway.ToString());
                return;
            }
            else
            {
                if (patrolWaiting)
                {
                    m_enemyMove.StopMovement();
                    waiting = true;
                    waitTimer = 0f;
                }
                else
                {
                    ChooseAndFollowNewPoint();
                    m_enemyMove.Walk();
                }

            }
        }
    }
    private void ChooseAndFollowNewPoint()
    {
        ChangePatrolPoint();
        SetDestination();
    }

    private void ChangePatrolPoint()
    {
        // Wraps to the first point after the last; with 3 points the index goes 0, 1, 2, 0.
        currentPatrolIndex = (currentPatrolIndex + 1) % patrolPoints.Count;
    }

    private void SetDestination()
    {
        if (dynamicPatrolPoint)
        {
            m_navMeshAgent.SetDestination(TargetOnePatrolPos);
            traveling = true;
            return;
        }
        if (patrolPoints == null || patrolPoints.Count == 0)
        {
            return;
        }
        // Uses the transform of the point at the current index, which OnSetup starts at 0.
        Vector3 targetVector = patrolPoints[currentPatrolIndex].transform.position;
        m_navMeshAgent.SetDestination(targetVector);
        traveling = true;
    }

    private void Wait()
    {
        waitTimer += Time.deltaTime;
        // The comparison is strictly greater, so with waitTime 3 the move starts on the first
        // frame after 3 seconds have built up.
        if (waitTimer > waitTime)
        {
            waiting = false;
            ChooseAndFollowNewPoint();
            m_enemyMove.Walk();
        }
    }
    public override void OnPlayerDetected()
    {
        m_stateMachine.SendEvent(EnemyController.BehaviourEvents.PlayerDetected.ToString());
    }
}
