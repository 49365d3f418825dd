/*
 * The taunt state only brings the enemy to a stop on entry, passing 0.5 to the brain's
 * StopMovement.
 */
using UnityEngine;

public class EnemySM_Taunt : SceneLinkedSMB<EnemyBrain>
{
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.m_Brain.StopMovement(0.5f);
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }
}
