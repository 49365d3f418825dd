/*
 * Extends the generic wait state for the AtomicMan brain. While in the state, hit triggers are
 * blocked and the hammer-drop animation event is routed to the brain's DetachHammer. Entry
 * subscribes and clears the flag; pre-exit restores the flag and unsubscribes, so the two steps
 * must stay paired.
 */
using UnityEngine;

public class EnemySM_WaitAtomicMan : EnemySM_Wait
{
    private EnemyAnimationEventsProxy m_enemyAnimationEventsProxy;
    private AtomicManBrain atomicManBrain;
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
        // This direct cast throws InvalidCastException if the state is used with any other brain
        // type.
        atomicManBrain = (AtomicManBrain) this.m_Brain;
        this.atomicManBrain.canTriggerHitTrigger = false;
        this.m_enemyAnimationEventsProxy = this.atomicManBrain.GetEnemyAnimationEventsProxy();
        // Subscribing on every entry relies on the pre-exit removal. Without it, each repeated
        // entry would add one more DetachHammer call per event.
        this.m_enemyAnimationEventsProxy.AtomicManDropHammerEvent += (atomicManBrain.DetachHammer);
    }
    
    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateNoTransitionUpdate(animator, stateInfo, layerIndex);
        
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStatePreExit(animator, stateInfo, layerIndex);
        this.atomicManBrain.canTriggerHitTrigger = true;
        this.m_enemyAnimationEventsProxy.AtomicManDropHammerEvent -= atomicManBrain.DetachHammer;
    }

    private void OnDestroy()
    {
        m_Brain = null;
        atomicManBrain = null;
        m_enemyAnimationEventsProxy = null;
    }
}
