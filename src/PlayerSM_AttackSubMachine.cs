/*
 * Sub-state-machine behaviour for the player's attack machine. On entering it clears the ForceAim
 * trigger and the aim target, zeroes the legs layer and sets the weapon-type float. It also
 * subscribes to input, hit and death-by-shadows events. Leaving, whether through the machine's
 * exit, a hit or death in shadows, runs ExitStateManually. That clears the target, drops the
 * subscriptions and fades the legs layer to 0 over 0.5 s. Input here only toggles the "Aiming"
 * bool.
 */
using UnityEngine;

public class PlayerSM_AttackSubMachine : SceneLinkedSMBSubMachine<PlayerController>
{
    private PlayerController m_playerController;
    private WeaponBase m_weaponBase;
    private PlayerMovement m_moveBehaviour;
    private Animator m_anim;

    private void OnDestroy()
    {
        TryCancelTween(m_setLayerLeightTweenId);
        m_playerController.UserActionEvent -= ManageInput;
        m_playerController.OnHitEvent -= OnHit;
        m_playerController.OnDeadByShadowsEvent -= ExitStateManually;

        m_Brain = null;
        m_playerController = null;
        m_weaponBase = null;
        m_moveBehaviour = null;
        m_anim = null;
        m_animGO = null;
    }

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
        m_anim = animator;
        m_animGO = m_anim.gameObject;
    }

    public override void OnSLSStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        m_anim.ResetTrigger("ForceAim");

        // With the target cleared, the aim state's enter picks a new one through ChooseTarget.
        m_playerController.SetAimTarget(null);

        // Set to 0 immediately here, while leaving uses a 0.5 s fade.
        animator.SetLayerWeight(animator.GetLayerIndex("LegsLayer"), 0);
        m_weaponBase = m_playerController.GetCurrentWeaponBase();

        m_anim.SetFloat("WeaponType", m_weaponBase.GetWeaponAnimatorFloat());

        // Each -= before += keeps a single subscription even if a previous exit did not run.
        m_playerController.UserActionEvent -= ManageInput;
        m_playerController.UserActionEvent += ManageInput;
        m_playerController.OnHitEvent -= OnHit;
        m_playerController.OnHitEvent += OnHit;
        m_playerController.OnDeadByShadowsEvent -= ExitStateManually;
        m_playerController.OnDeadByShadowsEvent += ExitStateManually;
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnSLSStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        ExitStateManually();
    }

    void OnHit()
    {
        // A grab attack triggers Grab only when the player is not already grabbed. Every other hit
        // triggers Hit.
        if (m_playerController.GetCurrentAttackData().isGrabAttack && !m_anim.GetBool("Grabbed"))
        {
            m_anim.SetTrigger("Grab");
        }
        else
        {
            m_anim.SetTrigger("Hit");
        }
        // When the machine's own exit follows, this runs again, repeating the unsubscribes and
        // restarting the fade from the current weight.
        ExitStateManually();
    }

    void ExitStateManually()
    {
        m_playerController.SetAimTarget(null);
        m_playerController.UserActionEvent -= ManageInput;

        TweenToLayerWeight(0, 0.5f);

        m_playerController.OnHitEvent -= OnHit;
        m_playerController.OnDeadByShadowsEvent -= ExitStateManually;
    }

    private int m_setLayerLeightTweenId;
    private float startLayerWeight;
    private GameObject m_animGO;

    private void TweenToLayerWeight(float targetWeight, float blendTime = 0.5f)
    {
        startLayerWeight = m_anim.GetLayerWeight(m_anim.GetLayerIndex("LegsLayer"));

        TryCancelTween(m_setLayerLeightTweenId);
        m_setLayerLeightTweenId = LeanTween.value(animGameObject, startLayerWeight, targetWeight, blendTime).setOnUpdate(SetLegsLayerWeight).id;
    }

    private GameObject animGameObject
    {
        get
        {
            // A destroyed behaviour compares equal to null under Unity's ==, which makes the tween
            // target null.
            if (this == null) return null;
            return m_animGO;
        }
    }

    private void TryCancelTween(int tweenId)
    {
        if (LeanTween.isTweening(tweenId))
            LeanTween.cancel(tweenId);
    }

    void SetLegsLayerWeight(float value)
    {
        m_anim.SetLayerWeight(m_anim.GetLayerIndex("LegsLayer"), value);
    }

    /// <summary>
    /// End aim and start aim set the "Aiming" bool to false and true respectively.
    /// </summary>
    public void ManageInput(UserInputManager.UserAction action, object payload)
    {
        if (action == UserInputManager.UserAction.EndAimButton)
        {
            m_anim.SetBool("Aiming", false);
        }

        if (action == UserInputManager.UserAction.StartAimButton)
        {
            m_anim.SetBool("Aiming", true);
        }
    }
}
