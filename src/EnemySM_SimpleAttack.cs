/*
 * Base attack state for enemies. Entry marks the brain as attacking, stops its movement, reports
 * combat and immediately sets either the "Taunt" or "Chase" trigger for the next state. OnStart
 * picks the attack base by typeOfAttack, and animation events call TurnOnAttackCollision to fire
 * it. EndAttack runs late in the clip, on pre-exit and on exit; it clears the attacking flags and,
 * for melee, stops the hitbox.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemySM_SimpleAttack : SceneLinkedSMB<EnemyBrain>
{
    public enum TypeOfAttack
    {
        MeleeAttack,
        RangeAttack
    };
    /// <summary>
    /// The enum name is also compared with the current state name on layer 0, so the 80% check only
    /// runs in a state named MeleeAttack or RangeAttack.
    /// </summary>
    public TypeOfAttack typeOfAttack;

    [SerializeField] [Range(0f, 1f)] private float m_tauntProbability = 0.5f;

    protected FireWeaponBehaviour m_attackBase;

    protected bool isAttacking;

    protected Animator m_anim;

    private void OnDestroy()
    {
        m_Brain = null;
        m_attackBase = null;
        m_anim = null;
    }

    public override void OnStart(Animator animator)
    {
        base.OnStart(animator);

        m_anim = animator;

        // Check Attack type
        if (typeOfAttack == TypeOfAttack.MeleeAttack)
        {
            m_attackBase = m_Brain.GetMeleeAttackBase();
        }

        if (typeOfAttack == TypeOfAttack.RangeAttack)
        {
            m_attackBase = m_Brain.GetRangeAttackBase();
        }
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        OnStateEnter(animator, stateInfo, layerIndex);

        isAttacking = true;
        m_Brain.isAttacking = true;
        // Slow-down stays blocked until EndAttack turns it back on.
        m_Brain.allowSlowDown = false;

        // Stop movement
        m_Brain.StopMovementImmediately();
        m_Brain.InformCombatStarted();

        RollNextState();
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (isAttacking)
        {
            // Once layer 0 is in that state and past 80% of its clip, the attack ends. Clearing
            // isAttacking stops this from repeating.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(typeOfAttack.ToString()))
            {
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
                {
                    isAttacking = false;
                    EndAttack();
                }
            }
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EndAttack();
    }

    public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EndAttack();
    }


    /// <summary>
    /// Can run several times for one attack. Each call sets the same flags, and for range attacks
    /// it only clears flags.
    /// </summary>
    public virtual void EndAttack()
    {
        m_Brain.allowSlowDown = true;
        m_Brain.isAttacking = false;
        isAttacking = false;

        if (typeOfAttack == TypeOfAttack.MeleeAttack)
        {
            m_attackBase.StopAttack();
            m_Brain.TurnOffForcedMeleeBoxAttacks();
        }
    }

    // Called in animation events
    public void TurnOnAttackCollision()
    {
        m_attackBase.Attack();
    }


    private void RollNextState()
    {
        // Example: 0.5 sends the enemy to taunt about half the time; otherwise it goes back to
        // chasing.
        if (Random.Range(0f, 1f) <= m_tauntProbability)
        {
            m_anim.SetTrigger("Taunt");
        }
        else
        {
            m_anim.SetTrigger("Chase");
        }
    }
}
