/*
 * Sub-state-machine behaviour for taking damage. On entering it subscribes to the hit event,
 * handles the current attack at once and turns the clothes state off. Each hit reads the attack
 * data and picks an outcome. Zero health sets Dead with invulnerability, and an ungrabbed grab
 * attack triggers Grab. Otherwise a hit from behind triggers HitBack with invulnerability,
 * followed by rumble and camera shake. On exit it unsubscribes, resets the attack data and
 * restores the clothes. A LeanTween lasting invulnerabilityTimeAfterHit then clears
 * invulnerability.
 */
using UnityEngine;

public class PlayerSM_DamageMachine : SceneLinkedSMBSubMachine<PlayerController>
{
    private PlayerController m_playerController;
    private PlayerMovement m_moveBehaviour;
    private AttackData m_currentAttack;
    private Transform transform;
    private Animator m_anim;
    private GameObject m_brainGO;

    private void OnDestroy()
    {
        m_playerController.OnHitEvent -= OnHit;

        m_Brain = null;
        m_playerController = null;
        m_moveBehaviour = null;
        m_currentAttack = null;
        transform = null;
        m_anim = null;
        m_brainGO = null;
    }

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
        m_moveBehaviour = m_playerController.GetPlayerMovement();
        transform = m_playerController.transform;
        m_anim = animator;
        m_brainGO = m_Brain.gameObject;
    }

    public override void OnSLSStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        // Removing before adding keeps a single subscription across re-entries.
        m_playerController.OnHitEvent -= OnHit;
        m_playerController.OnHitEvent += OnHit;

        // Handles the attack data already current on entry, since the subscription above only
        // catches later hits.
        OnHit();

        m_Brain.SetClothsState(false);
    }

    void OnHit()
    {
        m_currentAttack = m_playerController.GetCurrentAttackData();
        SelectHitAnimation(m_anim);
    }

    void SelectHitAnimation(Animator animator)
    {
        if (m_playerController.GetCurrentHealth() <= 0)
        {
            m_playerController.SetInvulnerability(true);
            animator.SetBool("Dead", true);
            return;
        }

        // The null check lets a missing attack fall through to the rumble and shake without a
        // trigger.
        if (m_currentAttack != null && m_currentAttack.isGrabAttack && !animator.GetBool("Grabbed"))
        {
            animator.SetTrigger("Grab");
            return;
        }

        // A front hit sets no trigger here and gets only the rumble and shake below.
        if (m_currentAttack != null && !IsFrontAttack(m_currentAttack.Attacker))
        {
            m_playerController.SetInvulnerability(true);
            animator.SetTrigger("HitBack");
        }
        RumbleManager.Instance.RumbleCarolineReceiveHit();
        m_Brain.RequestCameraShake();
    }

    public override void OnSLSStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        m_playerController.OnHitEvent -= OnHit;
        m_playerController.ResetAttackData();
        // The value tween from 0 to 1 serves only as a timer, and its completion ends
        // invulnerability.
        LeanTween.value(m_brainGO, 0, 1, m_playerController.invulnerabilityTimeAfterHit).setOnComplete(() =>
        {
            m_playerController.SetInvulnerability(false);
        });

        m_Brain.SetClothsState(true);
    }

    /// <summary>
    /// A negative dot product between forward and the direction to the attacker means the attacker
    /// is more than 90° off forward. Example: forward (0,0,1) and attacker at (0,0,-2) gives -2, a
    /// back attack. Exactly 90° and a null attacker both count as front.
    /// </summary>
    public bool IsFrontAttack(GameObject attacker)
    {
        if (attacker == null)
        {
            Debug.LogError("attacker null!");
            return true;
        }

        Vector3 forward = transform.forward;
        Vector3 toOther = attacker.transform.position - transform.position;

        if (Vector3.Dot(forward, toOther) < 0)
        {
            //back attack
            return false;
        }

        //front attack
        return true;
    }
}
