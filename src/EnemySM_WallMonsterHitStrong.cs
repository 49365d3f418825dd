/*
 * During the strong-hit state, once the clip passes 85% of its normalized time and health is zero
 * or below, fires the Dead trigger.
 */
using UnityEngine;

public class EnemySM_WallMonsterHitStrong : SceneLinkedSMB<EnemyBrain>
{

    private EnemyStats m_enemyStats;

    public override void OnStart(Animator animator)
    {
        m_enemyStats = m_Brain.GetEnemyStats();

    }
    
    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // normalizedTime keeps counting past 1 on loops, so once true the condition holds and Dead
        // is set every frame until the state changes.
        if (stateInfo.normalizedTime > 0.85 && this.m_enemyStats.Health <=0)
        {
            animator.SetTrigger("Dead");
        }
    }

    private void OnDestroy()
    {
        m_Brain = null;
        m_enemyStats = null;
    }
}
