/*
 * Knocks an enemy back with physics when it enters the strong-hit animator state, then hands it
 * back to navigation on exit. Entry turns off the NavMeshAgent, turns on gravity, sets drag to 1
 * and freezes rotation. It saves the old drag and constraints in fields so the shared exit routine
 * can restore them. The push uses the current attack's push force along the line from attacker to
 * enemy. While the state plays, a dead enemy is sent to "Lying", and the exit routine returns
 * early for it, so it stays in the physics setup.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemySM_HitStrong : SceneLinkedSMB<EnemyBrain>
{
    // PUBLIC ATTRIBUTES
    public float HitResistanceFactor = 1f; // Multiplier to make some enemies more or less sensible to hit strong
    public bool forceFaceToFaceAlign;
    public float cachedDrag;
    public bool isAtomicMan;

    #region PRIVATE ATTRIBUTES

    private EnemyStats m_enemyStats;
    private NavMeshAgent m_navAgent;
    private Rigidbody m_rigidbody;
    private Transform transform;
    private RigidbodyConstraints m_originalConstrains;
    private bool m_enemyPaused;
    private float hitForce = 50f;
    private Vector3 onPauseVelocity = Vector3.zero;
    #endregion

    public override void OnStart(Animator animator)
    {
        m_enemyStats = m_Brain.GetEnemyStats();
        m_navAgent = m_Brain.GetNavMeshAgent();
        m_rigidbody = m_Brain.GetRigidbody();
        transform = m_Brain.transform;
    }

    private void OnDestroy()
    {
        m_navAgent = null;
        m_enemyStats = null;
        m_rigidbody = null;
        transform = null;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_Brain.StopMovementImmediately();
        m_navAgent.enabled = false;

        // Saved before being overwritten so OnExitHitStrong can put the original drag back.
        cachedDrag = m_rigidbody.drag;
        m_rigidbody.drag = 1f;
        m_rigidbody.useGravity = true;
        m_originalConstrains = m_rigidbody.constraints;
        m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        m_Brain.AlignRotationWithAttacker(forceFaceToFaceAlign);
        if (isAtomicMan)
        {
            m_Brain.canTriggerHitTrigger = false;
        }
        // The default of 50 is replaced on every entry by the current attack's push force.
        hitForce = m_Brain.GetCurrentAttack().pushForce;

        // Clearing velocity first keeps the knockback from adding to motion left over from before
        // the hit.
        m_rigidbody.velocity = Vector3.zero;

        Vector3 attackerDirection;

        // Pushes away from the attacker, or backwards along the enemy's facing when there is no
        // attacker. Example: pushForce 50 and HitResistanceFactor 0.5 give a force of 25 along
        // that direction.
        if (m_Brain.GetCurrentAttack().Attacker != null && m_Brain.gameObject != null)
        {
            attackerDirection = (m_Brain.gameObject.transform.position - m_Brain.GetCurrentAttack().Attacker.transform.position).normalized;
        }
        else
        {
            attackerDirection = transform.forward.normalized * -1f;
        }

        Vector3 appliedForce = attackerDirection * hitForce * HitResistanceFactor;

        m_rigidbody.AddForce(appliedForce);
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Waits until 18% of the clip has played before sending a dead enemy to the lying state.
        // After that the trigger is set on every update while health stays at zero or below.
        if (stateInfo.normalizedTime > 0.18 && m_enemyStats.Health <= 0f)
        {
            animator.SetTrigger("Lying");
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        OnExitHitStrong();
    }

    public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        OnExitHitStrong();
    }

    /// <summary>
    /// Called from both PreExit and Exit, so the restore runs twice per exit. With health at zero
    /// or below it returns before restoring anything, which leaves navigation off and gravity on.
    /// </summary>
    private void OnExitHitStrong()
    {
        if (m_enemyStats.Health <= 0f)
        {
            return;
        }

        m_rigidbody.constraints = m_originalConstrains;
        m_rigidbody.drag = cachedDrag;
        // Re-enables the hit trigger that isAtomicMan enemies turned off on entry.
        m_Brain.canTriggerHitTrigger = true;
        m_navAgent.enabled = true;
        m_rigidbody.useGravity = false;
        m_rigidbody.velocity = Vector3.zero;
        m_navAgent.acceleration = 8f;
        m_navAgent.updateRotation = true;
    }

    public override void OnPause(bool pause)
    {
        if (pause)
        {
            // The velocity read right after Sleep is what gets restored on resume, and only if the
            // body is still asleep at that point.
            m_rigidbody.Sleep();
            onPauseVelocity = m_rigidbody.velocity;
        }
        else
        {
            if (m_rigidbody.IsSleeping())
            {
                m_rigidbody.WakeUp();
                m_rigidbody.velocity = onPauseVelocity;
            }
        }
    }
}
