/*
 * Drives the phantasm's stun reaction. On entry it stops agent rotation and sends the agent
 * backwards, away from the player, at a custom speed, and turns its body collider into a trigger.
 * On pre-exit it drops the custom speed to zero, restores acceleration and rotation, and refills
 * health, which also ends the invulnerability set when health ran out.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemySM_PhantasmHitStrong : SceneLinkedSMB<EnemyBrain>
{
    public float backwardsDistance = 2f;
    public float backwardsSpeed = 40f;
    public float backwardsAcceleration = 40f;
    public bool forceFaceToFaceAlign;

    
    private HazardPhantasm m_phantasmBehaviour;
    private NavMeshAgent m_navAgent;
 
    private CapsuleCollider m_bodyCollider;

    private void OnDestroy()
    {
        m_Brain = null;
        m_phantasmBehaviour = null;
        m_navAgent = null;
        m_bodyCollider = null;
    }


    public override void OnStart(Animator animator)
    {
        m_phantasmBehaviour = (HazardPhantasm)m_Brain;
        m_navAgent = m_phantasmBehaviour.GetNavMeshAgent();
        m_bodyCollider = m_phantasmBehaviour.GetBodyCollider();
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Stops the agent from turning toward its backwards destination while it retreats.
        m_navAgent.updateRotation = false;
        
        Vector3 attackerDirection = (m_phantasmBehaviour.GetTargetPosition() - m_phantasmBehaviour.transform.position).normalized;

        // Example: with backwardsDistance 2, the destination is 2 units from the phantasm,
        // directly away from the player.
        Vector3 backwardsPosition = m_phantasmBehaviour.transform.position + (attackerDirection * -backwardsDistance);
        
        m_navAgent = m_Brain.GetNavMeshAgent();
        m_navAgent.SetDestination(backwardsPosition);
        m_navAgent.acceleration = backwardsAcceleration;
        
        m_phantasmBehaviour.ApplyCustomSpeed(backwardsSpeed, 0.1f);
            
        // As a trigger, the body no longer collides physically while the phantasm is retreating.
        m_bodyCollider.isTrigger = true;
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_phantasmBehaviour.ApplyCustomSpeed(0f, 0.1f);
        m_navAgent.acceleration = 8f;
        m_navAgent.updateRotation = true;

        m_phantasmBehaviour.ResetHealth();
    }
}
