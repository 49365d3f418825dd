/*
 * Works like the two-attack state but also swaps the melee hitbox: the chosen attackIndex picks
 * which melee attack base the shared attack code drives. OnStart here only stores the animator and
 * skips the base OnStart, so m_attackBase is set on each state entry instead. Sound handling
 * follows the same queue, check and stop pattern.
 */
using UnityEngine;

public class EnemySM_MultiAttackMultiBox : EnemySM_SimpleAttack
{
    [Range(0,1)] public float attack1Probability;
    public int attackIndex;
    
    public bool hasSFX;
    public string firstAttackSFX;
    public float firstAttackDelay;
    public string secondAttackSFX;
    public float secondAttackDelay;

    private string soundID;

    public override void OnStart(Animator animator)
    {
        m_anim = animator;
    }

    private void OnDestroy()
    {
        m_Brain = null;
        m_anim = null;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SetRandomAnimation();
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
        // Assigned after both the random choice and the base entry, so TurnOnAttackCollision and
        // EndAttack act on the hitbox that matches the animation being played.
        m_attackBase = m_Brain.GetMeleeAttackBase(attackIndex);
    }
    
    private void SetRandomAnimation()
    {
        // Example: attack1Probability 0.7 gives index 0 on roughly 70% of entries.
        if (Random.Range(0f, 1f) < attack1Probability)
        {
            attackIndex = 0;
        }
        else
        {
            attackIndex = 1;
        }
        // The float parameter receives the same 0 or 1 that later selects the hitbox.
        m_anim.SetFloat("AttackIndex", attackIndex);
        
        if (hasSFX)
        {
            if (attackIndex == 0)
            {
                soundID = firstAttackSFX;
            }

            if (attackIndex == 1)
            {
                soundID = secondAttackSFX;
            }

            m_Brain.TriggerSFX(soundID, false, true, Random.Range(0.93f, 1f),
                attackIndex == 0 ? firstAttackDelay : secondAttackDelay);
        }
    }
    
    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (hasSFX)
        {
            m_Brain.CheckForSFX(soundID, animator, stateInfo, layerIndex);
        }
    }

    public override void OnSLTransitionToStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (hasSFX)
        {
            m_Brain.CheckForSFX(soundID, animator, stateInfo, layerIndex);
        }
    }

    public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.EndAttack();
        if (hasSFX)
        {
            m_Brain.StopStateSFX(firstAttackSFX);
            m_Brain.StopStateSFX(secondAttackSFX);
            // Logged on every exit whenever hasSFX is set.
            Debug.Log("Multiattack: Cancelling SFX!");
        }
    }
}
