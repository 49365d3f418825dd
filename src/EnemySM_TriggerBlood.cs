/*
 * On entering its animator state, fires the enemy's back or front blood particles, as chosen by
 * triggerBackParticlesInstead, using the brain cached in OnStart.
 */
using UnityEngine;

public class EnemySM_TriggerBlood : SceneLinkedSMB<EnemyBrain>
{
    private EnemyBrain brain;
    public bool triggerBackParticlesInstead;

    public override void OnStart(Animator animator)
    {
        brain = m_Brain;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(triggerBackParticlesInstead)
            brain.blood.BackBloodParticle();
        else
            brain.blood.FrontBloodParticle();
    }

    private void OnDestroy()
    {
        m_Brain = null;
        brain = null;
    }
}
