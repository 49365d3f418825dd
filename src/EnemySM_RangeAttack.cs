/*
 * Drives an enemy's ranged-attack animator state. On entry it subscribes to the brain's
 * projectile-spawn event, records the current target and halts movement. It then turns the body
 * toward the target every frame until a projectile fires. Firing stops the turning and asks the
 * attack base to shoot either at the target's live position or with its own default aim. Starting
 * to leave the state unsubscribes from the event, so the subscription exists only while the state
 * is active.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemySM_RangeAttack : EnemySM_SimpleAttack
{
    private bool m_rotateTowardsTarget;
    private Transform m_transform;
    public bool dynamicTarget;
    private Transform target;
    private Transform lastTarget;
    private EnemyStats m_enemyStats;

    private void OnDestroy()
    {
        m_Brain = null;
        m_transform = null;
        target = null;
        lastTarget = null;
        m_enemyStats = null;
    }

    public override void OnStart(Animator animator)
    {
        base.OnStart(animator);
        this.m_transform = this.m_Brain.transform;
        this.m_enemyStats = m_Brain.GetEnemyStats();
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
        m_Brain.OnSpawnProjectile -= SpawnProjectile; //Antes de aniadir el listener nos aseguramos de que no existe.
        m_Brain.OnSpawnProjectile += SpawnProjectile;
        // Both fields take the same transform on entry, and null-conditional access leaves them
        // null when no target is set.
        target = m_enemyStats.CurrentTarget?.transform;
        lastTarget = m_enemyStats.CurrentTarget?.transform;
        m_rotateTowardsTarget = true;
        m_Brain.StopMovementImmediately();
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateNoTransitionUpdate(animator, stateInfo, layerIndex);
        if (m_rotateTowardsTarget)
        {
            RotateTowardsTargetUsingQuaternions();
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_Brain.OnSpawnProjectile -= SpawnProjectile;
    }

    protected void RotateTowardsTargetUsingQuaternions()
    {
        // With no target the enemy keeps its current facing.
        if(target == null) return;
        
        var direction = target.position - m_transform.position;
        // Flattening the direction keeps the turn to a yaw around the vertical axis, so the enemy
        // does not tilt up or down.
        direction.y = 0f; // ignora la altura
        var targetRotation = Quaternion.LookRotation(direction);
        // Slerp by deltaTime times 5 covers a fixed fraction of the remaining angle each frame, so
        // the turn eases out: at 60 fps about 8% of the gap closes per frame.
        this.m_transform.rotation =           Quaternion.Slerp(this.m_transform.rotation, 
            targetRotation, Time.deltaTime * 5f);

    }
    
    public void SpawnProjectile()
    {
        if (lastTarget == null)
        {
            Debug.LogError("No target selected");
            return;
        }

        // After firing, turning stays off for the rest of this visit and is only switched back on
        // by the next state entry.
        m_rotateTowardsTarget = false;

        // When dynamicTarget is set, the attack aims at where the target is now rather than using
        // the attack base's own aim.
        if (dynamicTarget)
        {
            m_attackBase.Attack(target.position);
            return;
        }
        m_attackBase.Attack();
    }

    public override void OnPause(bool pause)
    {
        // Pausing is passed straight to the attack base.
        m_attackBase.GamePause(pause);
    }
}
