/*
 * Slows the phantasm when it takes a light hit. On entry, the whole animator and the movement
 * speed are scaled down. After HitTime seconds of updates, the "EndHit" trigger is set. Pre-exit
 * restores the animator speed and the phantasm's speed multiplier to 1.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemySM_PhantasmHitLight : SceneLinkedSMB<EnemyBrain>
{
    public float HitTime = 1f;
    public float movementSpeedMultiplier = 0.25f;

    [Tooltip("La velocidad por la que se multiplicará TODO el animator cuando se reciba un golpe")]
    public float animatorMultiplier = 0.2f;
    
    private float m_multiplierCancel = 5f; // "1/animatorMultiplier" para dejar la anim como estaba
    
    private HazardPhantasm m_phantasmBehaviour;
    private NavMeshAgent m_navAgent;

    private float timer;

    private void OnDestroy()
    {
        m_Brain = null;
        m_phantasmBehaviour = null;
        m_navAgent = null;
    }


    public override void OnStart(Animator animator)
    {
        // The cast needs the brain to be a HazardPhantasm, otherwise an InvalidCastException is
        // thrown here.
        m_phantasmBehaviour = (HazardPhantasm)m_Brain;
        m_navAgent = m_phantasmBehaviour.GetNavMeshAgent();
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SlowDownMovement(animator);
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        timer += Time.deltaTime;
        // The timer is reset on entry, so each hit gets a full HitTime. The trigger is set again
        // on every update past that time until the state exits.
        if (timer >= HitTime)
        {
            animator.SetTrigger("EndHit");
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // stop speedup
        animator.speed = 1f;
        m_phantasmBehaviour.UpdateSpeedMultiplier(1f);
    }

    private void SlowDownMovement(Animator animator)
    {
        // Example: animatorMultiplier 0.2 gives 5, which is written to the "MultiplierCancel"
        // animator parameter.
        m_multiplierCancel = 1f /animatorMultiplier;
        animator.SetFloat("MultiplierCancel", m_multiplierCancel);
        
        m_phantasmBehaviour.UpdateSpeedMultiplier(movementSpeedMultiplier);
        
        // Scales the agent's current speed, so the result depends on the speed the agent had when
        // the hit landed.
        m_navAgent.speed *= movementSpeedMultiplier;

        timer = 0f;

        // Speed up effect
        animator.speed = animatorMultiplier;
    }
}
