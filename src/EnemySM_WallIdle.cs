/*
 * Idle state for a wall enemy. Entering clears the current target and restarts a timer. Once a
 * target appears and at least m_waitTime seconds have passed in the state, the trigger named by
 * OnPlayerDetected fires.
 */
using UnityEngine;

public class EnemySM_WallIdle : SceneLinkedSMB<EnemyBrain>
{
    public string OnPlayerDetected = "Attack";
    
    [SerializeField]
    private float m_waitTime = 2f;
    private EnemyStats m_enemyStats;
    private float timer;

    public override void OnStart(Animator animator)
    {
        base.OnStart(animator);
        m_enemyStats = m_Brain.GetEnemyStats();
    }
    
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timer = 0;
        // Clearing the target means a fresh detection is needed before the enemy can attack again.
        m_enemyStats.CurrentTarget = null;
    }

    

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The timer runs even without a target, so a target acquired after the 2-second wait
        // triggers on the very next update.
        timer += Time.deltaTime;

        if (m_enemyStats.CurrentTarget == null) return;
        
        if (timer >= m_waitTime)
        {
            animator.SetTrigger(OnPlayerDetected);
        }
    }

    private void OnDestroy()
    {
        m_Brain = null;
        m_enemyStats = null;
        OnPlayerDetected = null;
    }
}
