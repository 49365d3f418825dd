/*
 * Clears the brain's animator triggers when a state is entered, when it is exited, or both. Two
 * independent inspector flags choose which.
 */
using UnityEngine;

public class EnemySM_TriggerReset : SceneLinkedSMB <EnemyBrain>
{
    public bool resetTriggersOnStart;
    public bool resetTriggersOnExit;

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!resetTriggersOnStart) return;
        
        this.m_Brain.ResetTriggers();
    }
    
    public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!resetTriggersOnExit) return;
        
        m_Brain.ResetTriggers();
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }
}
