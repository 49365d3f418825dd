/*
 * Idle state that keeps turning the boss toward the target caught on enter and, once m_waitTime
 * seconds have passed, sets the trigger named by OnPlayerDetected.
 */
using UnityEngine;

public class EnemySM_FinalBossIdle : SceneLinkedSMB<EnemyBrain>
{
    [SerializeField] private float m_waitTime = 2f;
    private float timer;
    private EnemyStats m_enemyStats;
    public string OnPlayerDetected = "Attack";

    Transform target;
    Transform m_transform;

    public override void OnStart(Animator animator)
    {
        base.OnStart(animator);
        m_enemyStats = m_Brain.GetEnemyStats();
        m_transform = m_Brain.transform;
    }


    private void OnDestroy()
    {
        OnPlayerDetected = null;
        m_enemyStats = null;
        target = null;
        m_transform = null;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The target is read only here; if the stats hold none, the state just waits without ever
        // firing the trigger.
        timer = 0;
        m_Brain.InformCombatStarted();
        target = m_enemyStats.CurrentTarget?.transform;

    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timer += Time.deltaTime;

        if (target == null)
        {
            return;
        }

        RotateTowardsTargetUsingQuaternions();

        // The trigger is set again on every frame after the wait until the Animator leaves the
        // state.
        if (timer >= m_waitTime)
        {
            animator.SetTrigger(OnPlayerDetected);
        }
    }

    protected void RotateTowardsTargetUsingQuaternions()
    {
        if (target == null)
        {
            return;
        }
        Vector3 targetDirection = target.position - m_transform.position;
        targetDirection.y = 0;
        Quaternion lookToRotation = Quaternion.LookRotation(targetDirection);

        // A Slerp factor of deltaTime times 5 moves the facing a fixed share of the remaining yaw
        // each frame, so the turn slows as it closes.
        m_transform.rotation = Quaternion.Slerp(
                m_transform.rotation, lookToRotation, Time.deltaTime * 5f);
    }
}
