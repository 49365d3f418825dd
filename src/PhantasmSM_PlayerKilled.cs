/*
 * Caches the HazardPhantasm brain and its death camera when the state starts. Entering the state
 * does nothing further, and the references are dropped on destroy.
 */
using Cinemachine;
using UnityEngine;

public class PhantasmSM_PlayerKilled : SceneLinkedSMB<EnemyBrain>
{
    private HazardPhantasm m_phantasmBehaviour;
    private CinemachineVirtualCamera m_deathCamera;

    public override void OnStart(Animator animator)
    {
        m_phantasmBehaviour = (HazardPhantasm) this.m_Brain;
        m_deathCamera = m_phantasmBehaviour.GetDeathCamera();
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    private void OnDestroy()
    {
        m_Brain = null;
        m_phantasmBehaviour = null;
        m_deathCamera = null;
    }
}
