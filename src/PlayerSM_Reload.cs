/*
 * Animator state behaviour for reloading: on entry it reloads the controller's current weapon
 * right away and clears the aim target; the update and pre-exit hooks do nothing.
 */
using UnityEngine;

public class PlayerSM_Reload : SceneLinkedSMB<PlayerController>
{
    private PlayerController m_playerController;
    private WeaponBase m_weaponBase;


    private void OnDestroy()
    {
        m_Brain = null;
        m_playerController = null;
        m_weaponBase = null;
        m_playerController = null;
    }

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Assumes a weapon is equipped; the magazine is refilled when the animation starts, not
        // when it ends.
        m_weaponBase = m_playerController.GetCurrentWeaponBase();
        m_weaponBase.ReloadMagazine();
        m_playerController.SetAimTarget(null);
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
