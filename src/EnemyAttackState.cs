/*
 * Runs the enemy's attack state on the owning state machine. The constructor stores the animator,
 * movement, navmesh, stats and both behaviours, and switches off the attack and chase behaviours.
 * On entry the state subscribes to the attack behaviour's AttackFinished. It then points the chase
 * behaviour at the target held in the stats, or sends StartPatrol when there is none. Each
 * finished attack repeats that check, and exit removes the subscription.
 */
using Abstract.FSM;
using UnityEngine;
using UnityEngine.AI;

public class EnemyAttackState : FSMBehaviour
{
    private NPCSimpleAttackBehaviour m_attackBehaviour;
    private NPCChaseTargetBehaviour m_chaseTargetBehaviour;

    private EnemyStats m_enemyStats;
    private HumanoidEnemyMove m_enemyMove;
    private NavMeshAgent m_navMeshAgent;
    private Animator m_anim;

    public EnemyAttackState(Animator anim, HumanoidEnemyMove enemyMove, NavMeshAgent navMeshAgent, EnemyStats enemyStats, NPCSimpleAttackBehaviour attackBehaviour, NPCChaseTargetBehaviour chaseTargetBehaviour, FSMState owner) : base(owner)
    {
        m_anim = anim;
        m_enemyMove = enemyMove;
        m_navMeshAgent = navMeshAgent;
        m_enemyStats = enemyStats;
        m_attackBehaviour = attackBehaviour;
        m_chaseTargetBehaviour = chaseTargetBehaviour;
        m_attackBehaviour.enabled = false;
        m_chaseTargetBehaviour.enabled = false;
    }

    public override void OnEnter(string eventID = "None")
    {
        m_attackBehaviour.AttackFinished += OnAttackFinished;
        ChaseTarget();
    }

    public override void OnExit(string eventID = "None")
    {
        DisableBehaviours();
        m_attackBehaviour.AttackFinished -= OnAttackFinished;
    }

    private void ChaseTarget()
    {
        // Without a target, control goes back to the state machine by event and the chase target
        // stays as it was.
        if (m_enemyStats.CurrentTarget == null)
        {
            GetOwner().SendEvent(EnemyController.BehaviourEvents.StartPatrol.ToString());
            return;
        }
        m_chaseTargetBehaviour.target = m_enemyStats.CurrentTarget.transform;
    }

    private void OnTargetChased()
    {
    }

    private void OnAttackFinished()
    {
        ChaseTarget();
    }


    private void DisableBehaviours()
    {
    }
}
