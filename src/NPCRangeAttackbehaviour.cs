/*
 * Ranged-attack state built on the simple attack behaviour. On entry it captures the current
 * target and then turns toward it every update until SpawnProjectile runs. It triggers RangeAttack
 * for the attack and clears the trigger on attack end and on exit. SpawnProjectile aims at the
 * target's live position when dynamicTarget is set; otherwise the attack component aims on its
 * own.
 */
using UnityEngine;

public class NPCRangeAttackbehaviour : NPCSimpleAttackBehaviour
{
    Transform target;

    bool m_rotateTowardsTarget;
    public bool dynamicTarget;
    Transform lastTarget;

    public override void OnEnter()
    {
        base.OnEnter();
        // Both fields get the same value, and both are null when there is no current target.
        target = lastTarget = m_enemyStats.CurrentTarget?.transform;
        m_rotateTowardsTarget = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (m_rotateTowardsTarget)
        {
            RotateTowardsTargetUsingQuaternions();
        }
    }

    /// <summary>
    /// Turns around the vertical axis only, slerping 5 × deltaTime of the way each frame, and
    /// returns the remaining angle in degrees. At 60 fps each step covers about 8% of the remaining
    /// turn.
    /// </summary>
    protected float RotateTowardsTargetUsingQuaternions()
    {
        Vector3 direction = (target.position - transform.position);
        // Flattening the direction keeps the enemy upright while it turns.
        direction.y = 0;
        Quaternion rotation = Quaternion.LookRotation(direction);

        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 5f);

        return Vector3.Angle(transform.forward, direction);
    }

    public override void OnExit()
    {
        base.OnExit();
        m_enemyController.UnTriggerAnimation(EnemyController.EnemyAnimations.RangeAttack);
    }

    public override void DoAnimAttack()
    {
        m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.RangeAttack, false);
    }

    /// <summary>
    /// Once called, turning stops, so the enemy keeps the facing it had when the shot left.
    /// </summary>
    public void SpawnProjectile()
    {
        Debug.Log("spawn projectile");

        if (lastTarget == null)
        {
            Debug.LogError("No target selected");
            return;
        }

        m_rotateTowardsTarget = false;

        if (dynamicTarget)
        {
            m_attackBase.Attack(target.position);
            return;
        }
        
        m_attackBase.Attack();
    }

    public override void EndAttack()
    {
        base.EndAttack();
        m_enemyController.UnTriggerAnimation(EnemyController.EnemyAnimations.RangeAttack);
    }

    /// <summary>
    /// Pause is passed only to the attack component.
    /// </summary>
    public override void GamePause(bool pause)
    {
        m_attackBase.GamePause(pause);
    }
}
