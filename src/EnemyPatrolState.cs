/*
 * Patrol state. On entry detection is switched on and the patrol behaviour is started; on exit
 * patrol is stopped and both components are disabled. The detection event is subscribed once in
 * the constructor and is never removed. Any detection it raises becomes a PlayerDetected event on
 * the owning state machine.
 */
using Abstract.FSM;
using UnityEngine.AI;

internal class EnemyPatrolState : FSMBehaviour
{
    private EnemyDetection m_enemyDetection;
    private NPCSimplePatrolBehaviour m_patrolBehaviour;
    private HumanoidEnemyMove m_enemyMove;
    private NavMeshAgent m_navMeshAgent;

    public EnemyPatrolState(HumanoidEnemyMove enemyMove, NavMeshAgent navMeshAgent, EnemyDetection enemyDetection, NPCSimplePatrolBehaviour patrolBehaviour, FSMState owner) : base(owner)
    {
        m_enemyMove = enemyMove;
        m_navMeshAgent = navMeshAgent;
        m_enemyDetection = enemyDetection;
        m_patrolBehaviour = patrolBehaviour;
        m_patrolBehaviour.enabled = false;
        m_enemyDetection.OnEnemyDetected += OnPlayerDetected;
    }

    public override void OnEnter(string eventID = "None")
    {
        m_enemyDetection.enabled = true;
        m_patrolBehaviour.StartPatrol();
    }
    public override void OnExit(string eventID = "None")
    {
        m_patrolBehaviour.StopPatrol();
        m_patrolBehaviour.enabled = false;
        m_enemyDetection.enabled = false;
    }

    private void OnPlayerDetected()
    {
        GetOwner().SendEvent(EnemyController.BehaviourEvents.PlayerDetected.ToString());
    }
}
