/*
 * Idle state that halts the enemy and waits. A current target sends it to Chase; otherwise a
 * countdown from TimeIdle leads to Patrol, and a TimeIdle of -1 waits indefinitely.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class EnemySM_SimpleIdle : SceneLinkedSMB<EnemyBrain>
{
    private float timer;
    [Tooltip("Use -1 to run forever")]
    public float TimeIdle;
    private EnemyStats m_enemyStats;

    private void OnDestroy()
    {
        m_Brain = null;
        m_enemyStats = null;
    }

    public override void OnStart(Animator animator)
    {
        base.OnStart(animator);
        m_enemyStats = m_Brain.GetEnemyStats();
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.timer = TimeIdle;
        this.m_Brain.StopMovement(0.5f);
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       // The target check comes before the timer, so a target always wins over patrolling.
       if(m_enemyStats.CurrentTarget!=null){
           animator.SetTrigger("Chase");
           return;
       }
       
       // Only exactly -1 is the sentinel. Any other negative value starts the timer already below
       // zero, so Patrol fires on the first update.
       if (TimeIdle == -1) return;
       
       this.timer -= Time.deltaTime;
       if (timer < 0f)
       {
           // The trigger is set again on every frame while the timer is below zero, until the
           // animator leaves the state.
           animator.SetTrigger("Patrol");
       }
    }
}
