/*
 * Animator sub-state-machine behaviour for locomotion. OnStart caches the controller's rigidbody,
 * animator, camera, movement and input manager. Entering the sub-machine sets OnLocomotion,
 * configures movement, hooks input, hit and shadow-death events, and starts movement.
 * ExitStateManually undoes most of that and runs on sub-machine exit, on a hit and on death by
 * shadows. Input during locomotion drives the animator's Aiming bool and Reload trigger.
 */
using UnityEngine;

public class PlayerSM_LocomotionMachine : SceneLinkedSMBSubMachine<PlayerController>
{
    private PlayerController m_playerController;
    private Rigidbody m_rigidbody;
    private Animator m_anim;
    private UserInputManager m_userInputManager;
    private Transform m_cameraTransform;
    private PlayerMovement m_moveBehaviour;

    private void OnDestroy()
    {
        // Removes all four subscriptions made on entry before dropping the references.
        m_playerController.UserActionEvent -= OnUserActionEvent;
        m_playerController.UserActionEvent -= m_moveBehaviour.ManageInput;
        m_playerController.OnHitEvent -= OnHit;
        m_playerController.OnDeadByShadowsEvent -= ExitStateManually;

        m_Brain = null;
        m_playerController = null;
        m_moveBehaviour = null;
        m_rigidbody = null;
        m_userInputManager = null;
        m_anim = null;
        m_cameraTransform = null;
    }

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
        m_rigidbody = m_playerController.GetRigidbody();
        m_anim = m_playerController.GetAnimator();
        m_cameraTransform = m_playerController.GetPlayerCamera();
        m_moveBehaviour = m_playerController.GetPlayerMovement();
        m_userInputManager = m_playerController.GetUserInputManager();

        m_moveBehaviour.SetupComponents(m_playerController, m_rigidbody, m_anim, m_cameraTransform);
    }

    public override void OnSLSStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        m_anim.SetBool("OnLocomotion", true);

        if (m_userInputManager == null)
        {
            m_userInputManager = m_playerController.GetUserInputManager();
        }

        // When no camera was found at start, the controller is asked again on each entry without
        // caching the result.
        if (m_cameraTransform == null)
        {
            m_moveBehaviour.SetupComponents(m_playerController, m_rigidbody, m_anim, m_playerController.GetPlayerCamera());
        }
        else
        {
            m_moveBehaviour.SetupComponents(m_playerController, m_rigidbody, m_anim, m_cameraTransform);
        }

        // Each handler is removed before being added, so repeated entries never stack duplicate
        // subscriptions.
        m_playerController.UserActionEvent -= OnUserActionEvent;
        m_playerController.UserActionEvent += OnUserActionEvent;
        m_playerController.UserActionEvent -= m_moveBehaviour.ManageInput;
        m_playerController.UserActionEvent += m_moveBehaviour.ManageInput;
        m_playerController.OnHitEvent -= OnHit;
        m_playerController.OnHitEvent += OnHit;
        m_playerController.OnDeadByShadowsEvent -= ExitStateManually;
        m_playerController.OnDeadByShadowsEvent += ExitStateManually;

        m_moveBehaviour.EnableMovement(true);
        m_moveBehaviour.StartBehaviour();

        // Cloths are turned on when locomotion starts; PlayerSM_Shoot also toggles them, off on
        // entry and on again before exit.
        m_playerController.SetClothsState(true);
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnSLSStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        ExitStateManually();
    }

    private void OnHit()
    {
        // A grab attack triggers Grab only when the player is not already grabbed; a grab landing
        // during a grab, or any other attack, triggers Hit. Either way locomotion is left at once.
        if (m_playerController.GetCurrentAttackData().isGrabAttack && !m_anim.GetBool("Grabbed"))
        {
            m_anim.SetTrigger("Grab");
        }
        else
        {
            m_anim.SetTrigger("Hit");
        }

        ExitStateManually();
    }

    private void ExitStateManually()
    {
        // Shared by sub-machine exit, OnHit and shadow death, so all three clear OnLocomotion,
        // drop the input handlers and disable movement; the shadow-death subscription itself stays
        // in place.
        m_playerController.OnHitEvent -= OnHit;
        m_anim.SetBool("OnLocomotion", false);
        m_playerController.UserActionEvent -= m_moveBehaviour.ManageInput;
        m_playerController.UserActionEvent -= OnUserActionEvent;
        m_moveBehaviour.DisableMovement();
    }

    private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
    {
        // Aim and reload input is ignored while attack input is locked, with no weapon or with the
        // Lighter; Reload fires only if the weapon reports CanReload.
        if (m_moveBehaviour.receiveAttackInputLocked)
            return;

        var currentWeapon = m_playerController.GetCurrentWeaponBase();
        if (currentWeapon == null)
            return;
        if (currentWeapon.weaponType == WeaponType.Lighter)
            return;

        if (action == UserInputManager.UserAction.StartAimButton)
        {
            m_anim.SetBool("Aiming", true);
        }

        if (action == UserInputManager.UserAction.EndAimButton)
        {
            m_anim.SetBool("Aiming", false);
        }

        if (action == UserInputManager.UserAction.ReloadButton && currentWeapon.CanReload())
        {
            m_anim.SetTrigger("Reload");
        }
    }
}
