/*
 * Idle state for an enemy: entering stops movement and turns detection on, and leaving turns
 * detection off again.
 */
using Abstract.FSM;

public class EnemyIdleState : FSMBehaviour
{
    private EnemyDetection m_enemyDetection;
    private HumanoidEnemyMove m_enemyMove;
    public EnemyIdleState(HumanoidEnemyMove enemyMove, EnemyDetection enemyDetection, FSMState owner) : base(owner)
    {
        m_enemyMove = enemyMove;
        m_enemyDetection = enemyDetection;
    }

    public override void OnEnter(string eventID = "None")
    {
        m_enemyMove.StopMovement();
        m_enemyDetection.enabled = true;
    }

    public override void OnExit(string eventID = "None")
    {
        m_enemyDetection.enabled = false;
    }



}
