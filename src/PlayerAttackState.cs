/*
 * An FSM state that drives aiming, shooting and reloading through a PlayerAttackBehaviour. The
 * constructor wires the behaviour but leaves it disabled. OnEnter re-reads the weapon and camera,
 * enables the behaviour, hooks it and this state to the input manager's UserActionEvent, and
 * starts it in aim or reload mode. OnExit undoes all of that, and releasing the aim button sends
 * StartMoving back to the owner FSM.
 */
using UnityEngine;
using Abstract.FSM;

public class PlayerAttackState : FSMBehaviour
{
    private PlayerMovementManager m_playerManager;
    private PlayerAttackBehaviour m_attackBehaviour;
    private PlayerMovement m_moveBehaviour;
    private Transform m_cameraTransform;
    private Rigidbody m_rigidbody;
    private Animator m_anim;
    private UserInputManager m_userInputManager;
    private PlayerController m_playerController;
    private EnemiesManager m_enemiesManager;
    private WeaponBase m_weaponBase;

    public PlayerAttackState(PlayerController playerController, PlayerMovementManager playerManager, WeaponBase weaponBase, EnemiesManager enemiesManager, Rigidbody rigidbody, Animator anim, Transform cameraTransform, PlayerMovement moveBehaviour, PlayerAttackBehaviour attackBehaviour, FSMState owner) : base(owner)
    {
        this.m_playerManager = playerManager;
        this.m_playerController = playerController;
        this.m_weaponBase = weaponBase;
        this.m_enemiesManager = enemiesManager;
        this.m_userInputManager = this.m_playerController.GetUserInputManager();
        this.m_rigidbody = rigidbody;
        this.m_anim = anim;
        this.m_attackBehaviour = attackBehaviour;
        this.m_cameraTransform = cameraTransform;
        this.m_attackBehaviour.enabled = false;
        this.m_moveBehaviour = moveBehaviour;
        this.m_attackBehaviour.SetupComponents(m_playerManager, m_playerController.m_characterData, m_playerController, m_rigidbody, m_anim, m_enemiesManager, m_weaponBase, m_cameraTransform);
    }

    public override void OnEnter(string eventID = "None")
    {
        // The input manager or camera may not exist yet when the state is constructed, so each is
        // fetched again here if still null; the camera found is cached for later entries.
        if (m_userInputManager == null)
        {
            m_userInputManager = m_playerController.GetUserInputManager();
        }

        if (this.m_cameraTransform == null)
        {
            this.m_moveBehaviour.SetupComponents(m_playerController, m_rigidbody, m_anim, m_playerController.GetPlayerCamera());
            this.m_cameraTransform = m_playerController.GetPlayerCamera();
        }

        // The equipped weapon can change between entries, so the behaviour is set up again with
        // the current weapon instead of the one passed to the constructor.
        this.m_weaponBase = m_playerController.GetCurrentWeaponBase();
        this.m_attackBehaviour.SetupComponents(m_playerManager, m_playerController.m_characterData, m_playerController, m_rigidbody, m_anim, m_enemiesManager, m_weaponBase, m_cameraTransform);
        this.m_attackBehaviour.enabled = true;
        // Handlers are added without being removed first, so each OnEnter must be matched by one
        // OnExit or they would be invoked twice.
        m_userInputManager.UserActionEvent += OnUserActionEvent;
        m_userInputManager.UserActionEvent += this.m_attackBehaviour.ManageInput;
        // Entry from Aim starts normal attacking and entry from Reload starts with reloading; any
        // other eventID leaves the behaviour enabled but not started.
        if (eventID == PlayerController.BehaviourEvents.Aim.ToString())
        {
            this.m_attackBehaviour.StartBehaviour();
        }
        if (eventID == PlayerController.BehaviourEvents.Reload.ToString())
        {
            this.m_attackBehaviour.StartBehaviourReloading();
        }

        m_attackBehaviour.canExitState = true;
        m_anim.SetLayerWeight(m_anim.GetLayerIndex("LegsLayer"), 0.0f);
    }


    public override void OnExit(string eventID = "None")
    {
        m_anim.SetLayerWeight(m_anim.GetLayerIndex("LegsLayer"), 0.0f);
        m_userInputManager.UserActionEvent -= OnUserActionEvent;
        m_userInputManager.UserActionEvent -= this.m_attackBehaviour.ManageInput;
        this.m_attackBehaviour.enabled = false;
        this.m_attackBehaviour.EndBehaviour();
    }

    private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
    {
        // Leaving needs the aim button released, the game unpaused and the behaviour's
        // canExitState flag set, which OnEnter sets to true.
        if (action == UserInputManager.UserAction.EndAimButton && !m_moveBehaviour.GamePaused && m_attackBehaviour.canExitState)
        {
            this.GetOwner().SendEvent(PlayerController.BehaviourEvents.StartMoving.ToString());
        }
    }
}
