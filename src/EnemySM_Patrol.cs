/*
 * Moves an enemy along patrol points taken from its brain, or toward a single dynamic position,
 * while in the patrol animator state. The traveling and waiting flags form a cycle: arriving
 * clears traveling, then either waiting counts up to waitTime or the next point is chosen at once.
 * Choosing a point sets traveling again through SetDestination. Entry resets the timer, clears the
 * current target and, when points exist, starts in the waiting phase. Each update leaves for
 * "Chase" as soon as a target is found. Circular patrols wrap to the first point, and
 * back-and-forth patrols reverse at each end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemySM_Patrol : SceneLinkedSMB<EnemyBrain>
{
    // Tiempo de espera en cada punto de patrulla
    [Tooltip("Cuanto esperara en cada punto de patrulla")]
    [SerializeField]
    private float waitTime = 3f;

    // Check patrolling behaviour after waiting
    [Tooltip("Espera luego de llegar a un punto de patrulla")] [SerializeField]
    private bool patrolWaiting;

    // Listado de los distintos puntos de patrulla
    private List<PatrolPoint> patrolPoints;

    public float speedCurveTime = 1f;
    /// <summary>
    /// Read once per loop of the state when useSpeedCurve is set. The default constant curve of 1
    /// keeps speed equal to the cached walk speed.
    /// </summary>
    public AnimationCurve moveSpeedCurve = AnimationCurve.Constant(0, 1, 1);

    [SerializeField] private bool dynamicPatrolPoint = false;
    private Vector3 TargetOnePatrolPos;

    /// <summary>
    /// Index into patrolPoints of the current destination. OnSetup resets it to 0 when at least two
    /// valid points exist.
    /// </summary>
    private int currentPatrolIndex = 0;

    // Wait time check
    private bool traveling;
    private bool waiting;
    private bool patrolForward;
    /// <summary>
    /// Seconds spent at the current point, compared against waitTime in Wait.
    /// </summary>
    private float waitTimer;

    private NavMeshAgent m_navMeshAgent;
    private EnemyStats m_enemyStats;

    public bool useSpeedCurve;

    private void OnDestroy()
    {
        m_navMeshAgent = null;
        m_enemyStats = null;

        patrolPoints?.Clear();
        patrolPoints = null;
    }

    public override void OnStart(Animator animator)
    {
        m_navMeshAgent = m_Brain.GetNavMeshAgent();
        m_enemyStats = m_Brain.GetEnemyStats();
        patrolPoints = m_Brain.GetPatrolPoints();
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        waitTimer = 0;
        OnSetup(animator);

        if (dynamicPatrolPoint)
        {
            SetDestination();
        }

        // Clearing the target means the Chase check in the update only fires for a target found
        // after patrol began.
        m_enemyStats.CurrentTarget = null;

        // Start patrolling
        StartPatrol();

        // An enemy that enters patrol already at zero health or below is sent to the dead state.
        if (m_enemyStats.Health <= 0)
        {
            animator.SetTrigger("Dead");
        }
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Set on every update while a target exists, until the transition happens.
        if (m_enemyStats.CurrentTarget != null)
        {
            animator.SetTrigger("Chase");
        }

        CheckIfTargetWasReached(); // Me fijo si llegue al destino para ver si me tengo q quedar parado un rato o me dirijo al siguiente destino

        if (waiting) // Si llegue al destino y me pidieron q espere en cada punto espero aca
        {
            Wait();
        }

        if (useSpeedCurve)
        {
            // The modulo keeps only the fraction of the current loop. At normalizedTime 2.25 the
            // curve is read at 0.25 and scaled by the cached walk speed.
            m_Brain.currentSpeed = moveSpeedCurve.Evaluate(stateInfo.normalizedTime % 1) * m_Brain.cachedWalkSpeed;
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        StopPatrol();
    }

    private void OnSetup(Animator animator)
    {
        // Access the NavMesh component
        if (m_navMeshAgent == null)
        {
            Debug.LogError("Nav mesh agent no encontrado");
        }
        else
        {
            if (dynamicPatrolPoint)
            {
                SetDestination();
            }
            else
            {
                // patrol point setup
                if (patrolPoints != null && patrolPoints.Count != 0)
                {
                    // At least two points are needed. With one point, an empty list or no list,
                    // only the warning below is logged and no destination is set.
                    if (patrolPoints.Count >= 2)
                    {
                        // A single unassigned point sends the enemy to Idle instead of patrolling.
                        if (!AllPatrolPointsValid())
                        {
                            Debug.LogError(
                                "One or more of your patrol points are null, please check they're assigned");
                            animator.SetTrigger("Idle");
                            return;
                        }

                        currentPatrolIndex = 0;
                        SetDestination();
                        return;
                    }
                }

                Debug.LogWarning("no hay suficientes puntos de patrulla");
            }
        }
    }

    private bool AllPatrolPointsValid()
    {
        foreach (PatrolPoint it in patrolPoints)
        {
            if (it == null)
            {
                return false;
            }
        }

        return true;
    }

    public void StartPatrol()
    {
        // Start iteration
        if (patrolPoints != null && patrolPoints.Count != 0)
        {
            m_Brain.StopMovement(0.5f);
            traveling = false;
            waiting = true;
        }
        else if (dynamicPatrolPoint)
        {
            traveling = true;
            waiting = false;
            m_Brain.Run(0.5f);
        }
        else
        {
            StopPatrol();
        }
    }

    public void StopPatrol()
    {
        // Reset counter variables
        traveling = false;

        m_Brain.StopMovement(0.5f);
    }

    private void CheckIfTargetWasReached()
    {
        // If we're traveling, check whether we've arrived
        if (traveling && m_navMeshAgent.enabled && !m_navMeshAgent.pathPending && m_navMeshAgent.remainingDistance <= 1.0f)
        {
            traveling = false;

            // A dynamic patrol has only one target, so the enemy stays where it is after arriving.
            if (dynamicPatrolPoint)
            {
                return;
            }

            if (patrolWaiting) // Si tengo q esperar en cada punto de patrulla me fijo hasta q valor contar
            {
                m_Brain.StopMovement(0.5f);
                waiting = true;
                waitTimer = 0f;
            }
            else
            {
                ChooseAndFollowNewPoint(); // Si no hay q esperar en cada punto paso al siguiente pto de patrulla
                m_Brain.Walk(0.5f);
            }
        }
    }


    // Me dirijo al siguiente punto de patrulla
    private void ChooseAndFollowNewPoint()
    {
        ChangePatrolPoint();
        SetDestination();
    }

    /// <summary>
    /// Direction flag for back-and-forth patrols. It keeps its value across state entries.
    /// </summary>
    private bool m_goingForward = true;

    private void ChangePatrolPoint()
    {
        if (m_Brain.typeOfPatrol == EnemyBrain.TypeOfPatrol.Circular) // Si debe volver al primer punto cuando llege al final
        {
            // Example with 3 points: index 2 wraps to (2 + 1) % 3 = 0.
            currentPatrolIndex = (currentPatrolIndex + 1) % patrolPoints.Count;
        }

        if (m_Brain.typeOfPatrol == EnemyBrain.TypeOfPatrol.BackAndForth)
        {
            Debug.Log("change patrol point - current: " + currentPatrolIndex);
            if (m_goingForward)
            {
                currentPatrolIndex++;
                Debug.Log("going forward, new point: " + currentPatrolIndex);
                if (currentPatrolIndex >= patrolPoints.Count - 1)
                {
                    currentPatrolIndex = patrolPoints.Count - 1;
                    m_goingForward = false;
                    Debug.Log("reached last point, going back: " + currentPatrolIndex);
                }
            }
            else
            {
                Debug.Log("going backward, new point: " + currentPatrolIndex);

                currentPatrolIndex--;
                if (currentPatrolIndex <= 0)
                {
                    currentPatrolIndex = 0;
                    m_goingForward = true;
                    Debug.Log("reached last point, going forward: " + currentPatrolIndex);
                }
            }
        }
    }

    private void SetDestination()
    {
        // With the agent off, no destination is set and traveling keeps its old value, so no
        // arrival is detected from this call.
        if (!m_navMeshAgent.enabled)
        {
            return;
        }

        if (dynamicPatrolPoint)
        {
            m_navMeshAgent.SetDestination(TargetOnePatrolPos);
            traveling = true;
        }
        else if (patrolPoints != null && patrolPoints.Count != 0)
        {
            Vector3 targetVector = patrolPoints[currentPatrolIndex].transform.position;

            m_navMeshAgent.SetDestination(targetVector);
            traveling = true;
        }
    }

    private void Wait()
    {
        waitTimer += Time.deltaTime;

        // The check is strictly greater, so with waitTime 3 the enemy leaves on the first frame
        // after more than 3 seconds have built up.
        if (waitTimer > waitTime)
        {
            waiting = false;
            // Break after the specified amount of time
            ChooseAndFollowNewPoint();
            m_Brain.Walk(0.5f);
        }
    }
}
