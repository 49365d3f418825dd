/*
 * Drives an enemy that may be paired with a sibling of the same type. When the manager signals
 * readiness, an active enemy is switched on and picks its opening animator state from both
 * siblings' configured start states, subscribing to the sibling's interruption event when both
 * start idle. If combat starts while this enemy is still in the Idle animator state, it broadcasts
 * its current target so a subscribed sibling adopts the same one. Hit reactions choose among the
 * Hit, HitStrong, Dead and DeadFromKnee triggers, and DetachHammer swaps the held hammer for a
 * loose physics copy.
 */
using UnityEngine;

public class AtomicManBrain : EnemyBrain
{
    /// <summary>
    /// Optional partner. When null, this enemy starts in Patrol and subscribes to nothing.
    /// </summary>
    public AtomicManBrain atomicSibling;
    public GameObject hammer;
    public EnemyAnimationEventsProxy enemyAnimationEventsProxy;
    public GameObject[] glowingEyes;

    /// <summary>
    /// Raised from InformCombatStarted with this enemy's target. A sibling subscribes in
    /// SyncWithAtomicSibling and unsubscribes in OnDestroy.
    /// </summary>
    public System.Action<GameObject> OnMashingInterrupted;

    public override void ManagerSignal_OnManagerReady()
    {
        // Inactive objects skip both switching on and start-state sync.
        if (gameObject.activeInHierarchy)
        {
            EnemyTurnOn();
            SyncWithAtomicSibling();   
        }
    }

    private void SyncWithAtomicSibling()
    {
        // Returns early when stats are missing or the enemy is dead, so no start state is set in
        // those cases.
        if(m_enemyStats == null || IsDead())
        {
            return;
        }

        if (atomicSibling == null)
        {
            m_AnimInitStartState = Animator.StringToHash("Patrol");
        }
        else
        {
            // Both enemies must agree: idle only when both start states are Idle or both are 0
            // (unset). For example, Idle paired with 0 falls through to Patrol.
            bool idleStart = m_enemyStats.StartState == Animator.StringToHash("Idle") && atomicSibling.m_enemyStats.StartState == Animator.StringToHash("Idle");
            bool noStartState = m_enemyStats.StartState == 0 && atomicSibling.m_enemyStats.StartState == 0;
            
            if (idleStart || noStartState)
            {
                m_AnimInitStartState = Animator.StringToHash("Idle");
                // This enemy listens to its partner's broadcast. A sibling that takes the same
                // branch does the same, so a mirrored pair hears each other.
                atomicSibling.OnMashingInterrupted += MashingInterrupted;
            }
            else
            {
                m_AnimInitStartState = Animator.StringToHash("Patrol");
            }
        }

        SetStartState(m_AnimInitStartState);

        // Pause is reapplied after the start state has been set.
        if (isPaused)
        {
            Pause();
        }
    }

    public override void InformCombatStarted()
    {
        base.InformCombatStarted();

        //Podria estar por hacer mashing y sufrir la interrupción de los enemigos
        if (m_animatorSM.GetCurrentAnimatorStateInfo(0).IsName("Idle") && m_enemyStats.CurrentTarget != null)
        {
            OnMashingInterrupted?.Invoke(m_enemyStats.CurrentTarget);
        }
    }

    /// <summary>
    /// Adopts the target passed in by the sibling's broadcast.
    /// </summary>
    public void MashingInterrupted(GameObject target)
    {
        m_enemyStats.CurrentTarget = target;
    }

    /// <summary>
    /// The light Hit trigger fires only for hits that are neither forced-critical nor strong, even
    /// when the hit also kills. A kill then adds DeadFromKnee when canTriggerHitTrigger is false,
    /// otherwise Dead. A surviving strong or forced-critical hit fires HitStrong unless
    /// SkipStrongHit returns true.
    /// </summary>
    public override void SelectHitTrigger(AttackData attackData, float distanceToTarget)
    {
        SetLightHitLayerWeight();

        // Stored once and read twice below, while IsStrongHit is evaluated again at each use.
        bool wasForcedCritical = IsForcedCritical();
        if (!wasForcedCritical && !attackData.IsStrongHit(distanceToTarget))
        {
            m_animatorSM.SetTrigger("Hit");
        }
        
        if (m_enemyStats.Health <= 0)
        {
            if(!canTriggerHitTrigger)
            {
                m_animatorSM.SetTrigger("DeadFromKnee");
            }
            else
            {
                m_animatorSM.SetTrigger("Dead");
            }
        }
        else if(wasForcedCritical || attackData.IsStrongHit(distanceToTarget))
        {
            if (!SkipStrongHit())
            {
                m_animatorSM.SetTrigger("HitStrong");
            }
        }
    }

    /// <summary>
    /// Spawns a copy of the hammer at its current position and rotation, then hides the original.
    /// The copy's rigidbody is made non-kinematic and its colliders solid and enabled, so it falls
    /// and collides. A missing rigidbody only logs a warning.
    /// </summary>
    public void DetachHammer() {
        GameObject newHammer = GameObject.Instantiate(hammer, hammer.transform.position, hammer.transform.rotation);
        Rigidbody rb = newHammer.GetComponent<Rigidbody>();
        Collider[] colliders = newHammer.GetComponents<Collider>();
        hammer.SetActive(false);

        if(rb != null)
        {
            rb.isKinematic = false;
        }
        else
        {
            Debug.LogWarning("hammer doesnt have a rigidbody attached");
        }

        if(colliders != null)
        {
            foreach(Collider collider in colliders)
            {
                collider.isTrigger = false;
                collider.enabled = true;
            }
        }
        else
        {
            Debug.LogWarning("hammer doesnt have collider attached");
        }       
    }

    public EnemyAnimationEventsProxy GetEnemyAnimationEventsProxy() {
        return enemyAnimationEventsProxy;
    }

    /// <summary>
    /// Removes the handler added in SyncWithAtomicSibling so the sibling no longer calls into a
    /// destroyed enemy. Removing a handler that was never added has no effect.
    /// </summary>
    void OnDestroy()
    {
        if (atomicSibling != null)
        {
            atomicSibling.OnMashingInterrupted -= MashingInterrupted;
        }
    }
}
