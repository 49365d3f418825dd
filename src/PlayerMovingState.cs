/*
 * An FSM state for free movement. OnEnter configures PlayerMovement with the current camera, hooks
 * it and this state to the PlayerController's UserActionEvent, and enables and starts movement;
 * OnExit removes both handlers and disables movement. While the player is moving, aim and reload
 * presses become Aim and Reload events for the owner FSM, the names PlayerAttackState.OnEnter
 * checks for.
 */
using UnityEngine;
using Abstract.FSM;
using System;

public class PlayerMovingState : FSMBehaviour
{
    private Transform m_cameraTransform;
    private PlayerMovement m_moveBehaviour;
    private Rigidbody m_rigidbody;
    private Animator m_anim;
    private UserInputManager m_userInputManager;
    private PlayerController m_playerController;

    private Action OnAimButton;

    public PlayerMovingState(PlayerController playerController, Rigidbody rigidbody, Animator anim, Transform cameraTransform, PlayerMovement moveBehaviour, FSMState owner) : base(owner)
    {
        this.m_playerController = playerController;
        this.m_userInputManager = playerController.GetUserInputManager();
        this.m_rigidbody = rigidbody;
        this.m_anim = anim;
        this.m_moveBehaviour = moveBehaviour;
        this.m_cameraTransform = cameraTransform;
        this.m_moveBehaviour.SetupComponents(m_playerController, m_rigidbody, m_anim, m_cameraTransform);
    }

    public override void OnEnter(string eventID = "None")
    {
        if (m_userInputManager == null)
        {
            m_userInputManager = m_playerController.GetUserInputManager();
        }

        // If the camera was not available at construction, it is fetched from the controller on
        // every entry rather than cached.
        if (this.m_cameraTransform == null)
        {
            this.m_moveBehaviour.SetupComponents(m_playerController, m_rigidbody, m_anim, m_playerController.GetPlayerCamera());
        }
        else
        {
            this.m_moveBehaviour.SetupComponents(m_playerController, m_rigidbody, m_anim, m_cameraTransform);
        }
        // Added without removing first, so each OnEnter must be paired with one OnExit to avoid
        // duplicate handlers.
        this.m_playerController.UserActionEvent += OnUserActionEvent;
        this.m_playerController.UserActionEvent += this.m_moveBehaviour.ManageInput;
        this.m_moveBehaviour.EnableMovement(true);
        this.m_moveBehaviour.StartBehaviour();
    }

    public override void OnExit(string eventID = "None")
    {
        this.m_playerController.UserActionEvent -= this.m_moveBehaviour.ManageInput;
        m_playerController.UserActionEvent -= OnUserActionEvent;
        this.m_moveBehaviour.DisableMovement();
    }

    private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
    {
        // Input is ignored while attack input is locked or while the Lighter is equipped; with no
        // weapon equipped, neither event is sent.
        if (m_moveBehaviour.receiveAttackInputLocked)
            return;

        var currentWeapon = m_playerController.GetCurrentWeaponBase();
        if (currentWeapon != null && currentWeapon.weaponType == WeaponType.Lighter)
            return;

        if (action == UserInputManager.UserAction.StartAimButton && currentWeapon != null)
        {
            this.GetOwner().SendEvent(PlayerController.BehaviourEvents.Aim.ToString());
        }

        if (action == UserInputManager.UserAction.ReloadButton && currentWeapon != null)
        {
            this.GetOwner().SendEvent(PlayerController.BehaviourEvents.Reload.ToString());
        }
    }
}
