/*
 * Runs the enemy's hit state. On entry it enables the hit behaviour and listens for its
 * HitCompleted callback. On exit it removes the listener before disabling the behaviour.
 */
using Abstract.FSM;
using UnityEngine;

public class EnemyHitState : FSMBehaviour
{
    private Animator m_anim;
    private NPCSimpleHitBehaviour m_hitBehaviour;
    private HumanoidEnemyMove m_enemyMove;
    private EnemyStats m_enemyStats;

    public EnemyHitState(HumanoidEnemyMove enemyMove, Animator anim, EnemyStats enemyStats, NPCSimpleHitBehaviour hitBehaviour, FSMState owner) : base(owner)
    {
        m_enemyMove = enemyMove;
        m_anim = anim;
        m_enemyStats = enemyStats;
        m_hitBehaviour = hitBehaviour;
    }

    public override void OnEnter(string eventID = "None")
    {
        m_hitBehaviour.enabled = true;
        m_hitBehaviour.HitCompleted += OnHitCompleted;
    }

    public override void OnExit(string eventID = "None")
    {
        m_hitBehaviour.HitCompleted -= OnHitCompleted;
        m_hitBehaviour.enabled = false;
    }

    private void OnHitCompleted()
    {
        // Zero or negative health sends Die and anything else sends HitRecover. For example,
        // health 0 ends in death and health 5 recovers.
        if (m_enemyStats.Health <= 0)
        {
            GetOwner().SendEvent(EnemyController.BehaviourEvents.Die.ToString());
        }
        else
        {
            GetOwner().SendEvent(EnemyController.BehaviourEvents.HitRecover.ToString());
        }
    }
}
