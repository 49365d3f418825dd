/*
 * Animator state behaviour for being grabbed. On entry it sets the Grabbed bool, resets a mash
 * counter and counts each ActionateHintable input until mashTimes is reached; reaching it clears
 * Grabbed, makes the player invulnerable and fires OnGrabRelease. While the player mashes, the
 * Grabbed clip is synced once to the grabbing enemy's Bite animation. Hits during the grab check
 * health and set Dead at zero.
 */
using UnityEngine;

public class PlayerSM_Grabbed : SceneLinkedSMB<PlayerController>
{
    public int mashTimes = 20;
    public float fpsRef = 24f;

    private int currentMashes = 0;
    private PlayerController m_playerController;
    private GrabbedButtonHint grabButtonHint;
    private Animator m_anim;
    private AttackData m_currentAttack;
    private bool stateAlreadyStarted = false;
    private Animator grabberAnim;

    private bool synced;

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
        m_anim = animator;
        grabButtonHint = m_playerController.GetGrabbedHint();
    }

    private void OnDestroy()
    {
        m_Brain = null;
        m_playerController = null;
        grabButtonHint = null;
        m_anim = null;
        m_currentAttack = null;
        grabberAnim = null;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Re-entry is ignored until OnSLStatePreExit clears this flag, so the counter and
        // subscriptions are set up once per grab.
        if (stateAlreadyStarted)
            return;
        OnStateEnter(animator, stateInfo, layerIndex);
        animator.SetBool("Grabbed", true);
        currentMashes = 0;

        m_playerController.UserActionEvent -= ManageInput;
        m_playerController.UserActionEvent += ManageInput;

        m_playerController.OnHitEvent -= OnHit;
        m_playerController.OnHitEvent += OnHit;
        // Called once up front so a player already at zero health goes straight to Dead, and the
        // mash hint is hidden instead of shown.
        OnHit();

        if (m_playerController.GetCurrentHealth() <= 0)
        {
            grabButtonHint.HideHint();
        }
        else
        {
            grabButtonHint.ActivateChangeSizeLoop();
        }

        // Requires the current attack data to have an Attacker carrying an EnemyBrain; that
        // enemy's animator is the one synced against.
        grabberAnim = m_playerController.GetCurrentAttackData().Attacker.GetComponent<EnemyBrain>().m_animatorSM;
        stateAlreadyStarted = true;
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!MashesCompleted(animator))
        {
            TrySyncAnimations(animator);
            return;
        }
    }

    private bool MashesCompleted(Animator animator)
    {
        // With the default of 20, the 20th press releases the grab; the counter is only reset on
        // the next entry, so these calls repeat on every update while the state remains.
        if (currentMashes >= mashTimes)
        {
            animator.SetBool("Grabbed", false);
            m_playerController.SetInvulnerability(true);
            m_playerController.OnGrabRelease?.Invoke();
            return true;
        }
        return false;
    }

    private void TrySyncAnimations(Animator animator)
    {
        if (!synced)
        {
            if (grabberAnim != null)
            {
                if (grabberAnim.GetCurrentAnimatorStateInfo(0).IsName("Bite"))
                {
                    synced = true;
                    // Adds one frame in normalized time: a 2-second Bite clip at fpsRef 24 gives
                    // 1/48, about 0.021.
                    var oneFrameOffset = 1f / (grabberAnim.GetCurrentAnimatorStateInfo(0).length * fpsRef);
                    animator.Play("Grabbed", 0, grabberAnim.GetCurrentAnimatorStateInfo(0).normalizedTime + oneFrameOffset);
                }
            }
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        grabButtonHint.HideHint();

        m_playerController.UserActionEvent -= ManageInput;
        stateAlreadyStarted = false;
        synced = false;
    }

    private void OnHit()
    {
        if (m_playerController.GetCurrentHealth() <= 0f)
        {
            m_playerController.SetInvulnerability(true);
            m_anim.SetBool("Dead", true);
        }
    }

    public void ManageInput(UserInputManager.UserAction action, object payload)
    {
        if (action == UserInputManager.UserAction.ActionateHintable)
            currentMashes++;
    }
}
