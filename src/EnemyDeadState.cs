/*
 * Holds the animator, movement, dead behaviour and damage detection points for the enemy's dead
 * state of the owning state machine. Entering and leaving the state do nothing, and the stats
 * passed in are not kept.
 */
using Abstract.FSM;
using UnityEngine;

public class EnemyDeadState : FSMBehaviour
{
    private HumanoidEnemyMove m_enemyMove;
    private Animator m_anim;
    private NPCSimpleDeadBehaviour m_deadBehaviour;
    private GameObject[] m_damageDetectionPoints;

    public EnemyDeadState(Animator anim, HumanoidEnemyMove enemyMove, EnemyStats enemyStats, GameObject[] damageDetectionPoints, NPCSimpleDeadBehaviour deadBehaviour, FSMState owner) : base(owner)
    {
        m_damageDetectionPoints = damageDetectionPoints;
        m_anim = anim;
        m_enemyMove = enemyMove;
        m_deadBehaviour = deadBehaviour;
    }
    public override void OnEnter(string eventID = "None")
    {
    }
    public override void OnExit(string eventID = "None")
    {
    }
}
