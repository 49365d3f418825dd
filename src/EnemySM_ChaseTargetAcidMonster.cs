/*
 * Chase variant that rolls on each enter between a melee and a ranged attack. Melee steers to the
 * target and, within chaseDistance, turns and triggers MeleeAttack. Ranged picks one point near
 * the target on the enemy's side, walks there and, within one unit of it, stops, turns and
 * triggers RangeAttack.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemySM_ChaseTargetAcidMonster : EnemySM_ChaseTarget
{
    public float rangeAttackMinDistance = 3f;
    /// <summary>
    /// A roll at or below this value picks melee, so 0.5 gives about even odds, 0 picks ranged
    /// almost always and 1 always picks melee.
    /// </summary>
    [Range(0f, 1f)]
    public float meleeAttackProbability = 0.5f;

    private bool m_isMeleeAttack;
    private float m_currentAttackProbability;
    private Vector3 m_offset = Vector3.zero;
    private Transform transform;
    private Vector3 positionToAttack;
    private bool m_stopAndTurn;
    private bool m_offsetCalculated;

    private void OnDestroy()
    {
        m_Brain = null;
        transform = null;
    }
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
        m_offsetCalculated = false;
        CalculateTypeOfAttack();
        transform = m_Brain.transform;
        // Infinity keeps InRangeForRangeAttack false until an attack point has been chosen.
        positionToAttack = Vector3.positiveInfinity;
        m_stopAndTurn = false;
    }

    private void CalculateTypeOfAttack()
    {
        m_currentAttackProbability = Random.Range(0f, 1f);
        if (m_currentAttackProbability <= meleeAttackProbability)
        {
            m_isMeleeAttack = true;
        }
        else
        {
            m_isMeleeAttack = false;
        }
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (target == null)
        {
            animator.SetTrigger("Patrol");
            return;
        }


        float distance = Vector3.Distance(m_transform.position, target.position);

        if(!m_stopAndTurn)
        {
            // Latches: once the enemy has come within one unit of the attack point it stays set
            // for the rest of the state.
            m_stopAndTurn = InRangeForRangeAttack() ? true : false;
        }

        //pre-rangeAttack
        if (!m_isMeleeAttack && m_stopAndTurn)
        {
            FaceTarget(animator, "RangeAttack", target);
            m_Brain.StopMovementImmediately();
            return;

        }

        // A melee enemy in range that isn't yet facing the target falls through and keeps steering
        // to the target while turning.
        if (m_isMeleeAttack && distance <= chaseDistance)
        {
            if (FaceTarget(animator, "MeleeAttack", target))
            {
                return;
            }
        }
        else if (distance > maxChaseDistance)
        {
            animator.SetTrigger("Patrol");
            return;
        }
        else
        {
            m_Brain.Walk(0.5f);
        }
        if (target != null)
        {
            Vector3 posToAttack;
            if (m_isMeleeAttack)
            {
                posToAttack = target.position;
            }
            else
            {
                posToAttack = CalculateAttackPosition(); ;
            }
            m_Brain.SetDestination(posToAttack);
        }
    }

    private bool InRangeForRangeAttack()
    {
        if (Vector3.Distance(m_transform.position, positionToAttack) < 1f)
        {
            return true;

        }
        return false;
    }

    private Vector3 CalculateAttackPosition()
    {
        // The point is chosen once per state and then reused, so later target movement doesn't
        // shift it.
        if (m_offsetCalculated)
        {
            return positionToAttack;
        }
        Vector3 targetPos = target.position;
        if (!m_offsetCalculated)
        {

            float circleArea = 3f;
            // The sampled unit offset is scaled by 3; a sample of (0.9, 0) puts the goal 2.7 units
            // from the target along x.
            Vector2 desiredPoint = GetValidRandomPointOnCircle(targetPos, circleArea) * circleArea;
            m_offset.x = desiredPoint.x;
            m_offset.y = 0f;
            m_offset.z = desiredPoint.y;
            m_offsetCalculated = true;
        }


        Vector3 goalPoint = targetPos + m_offset;
        // If the goal isn't on the Walkable navmesh within 0.1 units, the target's own position is
        // used instead.
        if (!IsPointInsideNavmesh(goalPoint))
        {
            goalPoint = targetPos;
        }

        positionToAttack = goalPoint;

        return goalPoint;
    }

    private bool IsPointInsideNavmesh(Vector3 point)
    {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(point, out hit, 0.1f, 1 << NavMesh.GetAreaFromName("Walkable")))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Samples the unit circle until a point farther than 0.8 from the centre lies, unscaled around
    /// the target, closer to the enemy than the target itself; after more than 100 samples the
    /// latest one is returned anyway.
    /// </summary>
    private Vector2 GetValidRandomPointOnCircle(Vector3 center, float circleArea)
    {
        bool validPointFound = false;
        Vector2 desiredOffset = Vector2.zero;

        int maxIterations = 100;
        int iterations = 0;
        while (!validPointFound)
        {
            desiredOffset = Random.insideUnitCircle;

            iterations++;
            if (iterations > maxIterations)
            {
                validPointFound = true;
            }

            if (Vector2.Distance(Vector2.zero, desiredOffset) > 0.8f)
            {
                Vector3 possibleGoal = center;
                possibleGoal.x = center.x + desiredOffset.x;
                possibleGoal.y = center.y;
                possibleGoal.z = center.z + desiredOffset.y;
                if (Vector3.Distance(transform.position, possibleGoal) < Vector3.Distance(transform.position, center))
                {
                    validPointFound = true;
                }
            }

        }

        return desiredOffset;
    }


    /// <summary>
    /// Stops movement, turns a step toward the target and fires the trigger once within 15 degrees,
    /// returning whether it fired.
    /// </summary>
    private bool FaceTarget(Animator animator, string trigger, Transform target)
    {
        m_Brain.StopMovementImmediately();

        if (RotateTowardsTargetUsingQuaternions(target) < 15f)
        {
            animator.SetTrigger(trigger);
            return true;
        }

        return false;
    }


}
