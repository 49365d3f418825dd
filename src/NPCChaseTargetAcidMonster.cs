/*
 * Chase state that steers the nav agent toward the target every update and, from the distance to
 * it, chooses among a ranged attack, a close event, giving up, or walking. A distance strictly
 * between rangeAttackMinDistance and rangeAttackMaxDistance stops the enemy and raises the ranged
 * event once it faces the target within 15 degrees.
 */
using UnityEngine;
using static EnemyController;

public class NPCChaseTargetAcidMonster : NPCChaseTargetBehaviour
{
    [SerializeField]
    private BehaviourEvents OnRangeAttackDistance = BehaviourEvents.PlayerInLongDistanceAttackRange;
    public float rangeAttackMinDistance = 3.0f;
    public float rangeAttackMaxDistance = 4.0f;
    
    public override void OnUpdate()
    {
        // Without a target, nothing further happens in this update, including the distance checks.
        if (target != null)
        {
            m_navMeshAgent.SetDestination(target.position);
        }
        else
        {
            return;
        }

        float currentDistance = Vector3.Distance(transform.position, target.position);
        if (currentDistance > rangeAttackMinDistance && currentDistance < rangeAttackMaxDistance)
        {
            m_enemyMove.StopMovement();
            var angle = RotateTowardsTargetUsingQuaternions();

            if (angle < 15f)
            {
                m_stateMachine.SendEvent(OnRangeAttackDistance.ToString());
                return;
            }
        }

        // Inside chaseDistance the enemy stops, turns, and raises OnChaseDistance once aligned.
        // Beyond maxChaseDistance it ends combat and raises OnMaxDistance; otherwise it walks.
        // With limits 3 and 4, a distance of 3.5 that is not yet aligned still reaches these
        // checks in the same update.
        if (currentDistance < chaseDistance)
        {
            m_enemyMove.StopMovement();
            var angle = RotateTowardsTargetUsingQuaternions();

            if (angle < 15f)
            {
                m_stateMachine.SendEvent(OnChaseDistance.ToString());
                return;
            }
        }
        else if (currentDistance > maxChaseDistance)
        {
            m_enemyController.InformCombatEnded();
            m_stateMachine.SendEvent(OnMaxDistance.ToString());
            return;
        }
        else
        {
            m_enemyMove.Walk();
        }
    }
}
