/*
 * Animator state behaviour for firing. On entry it hides cloths, then either fires and shakes the
 * camera immediately or waits for the StartDamage animation event, depending on the weapon. It can
 * also end the clip early based on the weapon's RateOfFire. Pre-exit restores cloths and drops the
 * event handler.
 */
using UnityEngine;

public class PlayerSM_Shoot : SceneLinkedSMB<PlayerController>
{
    private PlayerController m_playerController;
    private WeaponBase m_weaponBase;
    public float rateOfFire = 1f;
    private PlayerAnimationEventsProxy m_eventsProxy;

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
        m_eventsProxy = m_playerController.playerAnimationEventsProxy;
    }

    private void OnDestroy()
    {
        m_Brain = null;
        m_playerController = null;
        m_playerController = null;
        m_weaponBase = null;
        m_eventsProxy = null;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_weaponBase = m_playerController.GetCurrentWeaponBase();
        m_Brain.SetClothsState(false);

        if (!m_weaponBase.activatesAttackByAnimationEvent)
        {
            StartDamage();
            RequestShake();
        }
        else
        {
            // Removing before adding keeps one handler per shot; only StartDamage runs on the
            // event, so weapons fired this way get rumble but no camera shake.
            m_eventsProxy.StartDamageEvent -= StartDamage;
            m_eventsProxy.StartDamageEvent += StartDamage;
        }

        // Clears a ForceEndShootAnim left set by an earlier shot so it cannot end this one at
        // once.
        animator.ResetTrigger("ForceEndShootAnim");
        rateOfFire = m_weaponBase.RateOfFire;
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // A RateOfFire below 1 is the fraction of the clip to play: 0.4 triggers ForceEndShootAnim
        // once normalizedTime reaches 0.4, and 1 or more plays the full clip.
        if (rateOfFire < 1f)
        {
            if (stateInfo.normalizedTime >= rateOfFire)
            {
                animator.SetTrigger("ForceEndShootAnim");
            }
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_Brain.SetClothsState(true);
        m_eventsProxy.StartDamageEvent -= StartDamage;
    }

    public void RequestShake()
    {
        WeaponType currentWeapon = m_weaponBase.GetWeaponType();
        // Two-handed weapons get the strong shake and every other type gets the light one.
        if (currentWeapon == WeaponType.TwoHanded)
            m_Brain.RequestCameraShake(GameplayCameraManager.TypeOfShake.StrongShoot);
        else
            m_Brain.RequestCameraShake(GameplayCameraManager.TypeOfShake.LightShoot);
    }

    private void RequestJoystickRumble()
    {
        WeaponType currentWeapon = m_weaponBase.GetWeaponType();
        // Only OneHanded, TwoHanded and ElectricalStun rumble; other types get none.
        if (currentWeapon == WeaponType.OneHanded)
        {
            RumbleManager.Instance.RumbleShootOneHand();
        }
        if (currentWeapon == WeaponType.TwoHanded)
        {
            RumbleManager.Instance.RumbleShootTwoHands();
        }
        if (currentWeapon == WeaponType.ElectricalStun)
        {
            RumbleManager.Instance.RumbleStunShoot();
        }
    }

    public void StartDamage()
    {
        m_weaponBase.Attack();
        RequestJoystickRumble();
    }
}
