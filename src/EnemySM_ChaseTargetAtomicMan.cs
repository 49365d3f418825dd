/*
 * Chase variant whose attack on reaching chase distance depends on where the target is: behind the
 * enemy it triggers BackMeleeAttack at once without turning, otherwise it turns and triggers
 * MeleeAttack within 15 degrees.
 */
using UnityEngine;


public class EnemySM_ChaseTargetAtomicMan : EnemySM_ChaseTarget
{
    protected override void OnChaseDistanceReached(Animator animator)
    {
        m_Brain.StopMovementImmediately();
        if (!TargetInFront(target))
        {
            attackTriggered = true;
            animator.SetTrigger("BackMeleeAttack");
            return;
        }
        running = false;


        var angle = RotateTowardsTargetUsingQuaternions(target);

        if (angle < 15f)
        {
            attackTriggered = true;
            animator.SetTrigger("MeleeAttack");
        }
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }

    public bool TargetInFront(Transform attacker)
    {
        Vector3 forward = m_transform.forward;
        Vector3 posDiff = attacker.position - m_transform.position;

        // A target exactly sideways, with a dot product of zero, counts as in front.
        if (Vector3.Dot(forward, posDiff) < 0)
        {
            return false;
        }

        return true;
    }
}
