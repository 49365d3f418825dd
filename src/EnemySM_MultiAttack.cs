/*
 * Picks one of two attack animations at random each time the attack state is entered, then runs
 * the shared attack logic from EnemySM_SimpleAttack. The choice sets the animator's "AttackIndex"
 * float and, when hasSFX is set, picks which sound to queue. Updates keep checking that sound both
 * while in the state and while transitioning into it.
 */
using UnityEngine;

public class EnemySM_MultiAttack : EnemySM_SimpleAttack
{
    [Range(0,1)] public float attack1Probability;
    
    public bool hasSFX;
    public string firstAttackSFX;
    public float firstAttackDelay;
    public string secondAttackSFX;
    public float secondAttackDelay;
    
    private string soundID;
    private int attackIndex;
    
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SetRandomAnimation();
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
    }
    
    private void OnDestroy()
    {
        m_Brain = null;
    }
    
    private void SetRandomAnimation()
    {
        // With attack1Probability 0.3, about 30% of entries use index 0 and the rest use index 1.
        // A value of 0 never picks index 0.
        if (Random.Range(0f, 1f) < attack1Probability)
        {
            m_anim.SetFloat("AttackIndex", 0);
            attackIndex = 0;
        }
        else
        {
            m_anim.SetFloat("AttackIndex", 1);
            attackIndex = 1;

        }
        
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

            // The delay passed matches the chosen attack, so each animation can time its sound
            // separately.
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
    
    /// <summary>
    /// Ends the attack the same way the base does, but does not call base.OnSLStateExit. It stops
    /// both configured sounds whichever attack was chosen.
    /// </summary>
    public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.EndAttack();
        if (hasSFX)
        {
            m_Brain.StopStateSFX(firstAttackSFX);
            m_Brain.StopStateSFX(secondAttackSFX);
        }
    }
}
