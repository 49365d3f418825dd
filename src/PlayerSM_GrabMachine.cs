/*
 * Sub-state-machine behaviour for being grabbed. Entering turns the clothes state off. Exiting
 * resets the attack data, clears invulnerability and turns the clothes state back on.
 */
using UnityEngine;

public class PlayerSM_GrabMachine : SceneLinkedSMBSubMachine<PlayerController>
{
    private PlayerController m_playerController;
    private PlayerMovement m_moveBehaviour;
    private AttackData m_currentAttack;
    private Transform transform;
    private Animator m_anim;

    private void OnDestroy()
    {
        m_Brain = null;
        m_playerController = null;
        m_moveBehaviour = null;
        m_currentAttack = null;
        transform = null;
        m_anim = null;
    }

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
        m_moveBehaviour = m_playerController.GetPlayerMovement();
        transform = m_playerController.transform;
        m_anim = animator;
    }

    public override void OnSLSStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        // The base implementation in SceneLinkedSMBSubMachine is an empty virtual method.
        base.OnSLSStateMachineEnter(animator, stateMachinePathHash);

        m_Brain.SetClothsState(false);
    }

    public override void OnSLSStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        Debug.Log("exit grab machine");

        m_playerController.ResetAttackData();
        // Invulnerability ends the moment the grab machine exits, with no timed delay like the
        // damage machine's.
        m_playerController.SetInvulnerability(false);

        m_Brain.SetClothsState(true);
    }
}
