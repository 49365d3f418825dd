/*
 * Bite state for the phantasm while it holds the player. Entry enables a grab camera. Every frame
 * it attacks during the first tenth of each animation loop and stops the attack for the rest. It
 * also asks the enemies manager each frame to keep the player at the phantasm's grab position,
 * passing a callback that fires ReleasePlayer. Leaving stops the attack and disables the camera.
 * References are cached in OnStart from the HazardPhantasm brain.
 */
using Cinemachine;
using UnityEngine;

public class PhantasmSM_Bite : SceneLinkedSMB<EnemyBrain>
{
    public EnemiesManager.EnemyIndex enemyIndex;
    private Vector3 m_targetPos;

    public float rotateToEnemySpeed = 0.5f;
    private GameObject gameObject;
    private Animator m_anim;
    private EnemiesManager m_enemiesManager;
    private HazardPhantasm m_phantasmBehaviour;
    private FireWeaponBehaviour m_attackBase;
    private CinemachineVirtualCamera m_grabCamera;

    public override void OnDestroy()
    {
        base.OnDestroy();
        gameObject = null;
        m_anim = null;
        m_enemiesManager = null;
        m_phantasmBehaviour = null;
        m_attackBase = null;
        m_grabCamera = null;
    }

    public override void OnStart(Animator animator)
    {
        m_phantasmBehaviour = (HazardPhantasm) m_Brain;
        m_attackBase = m_phantasmBehaviour.GetMeleeAttackBase(0);
        gameObject = m_phantasmBehaviour.gameObject;
        m_enemiesManager = m_phantasmBehaviour.GetEnemiesManager();
        m_grabCamera = m_phantasmBehaviour.GetGrabCamera();
        m_anim = animator;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        OnStateEnter(animator, stateInfo, layerIndex);
        m_grabCamera.enabled = true;
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Reads layer 0's current state info rather than using the stateInfo argument.
        float normalizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

        // Keeps only the fractional part so the window repeats each loop: normalizedTime 2.05
        // gives 0.05, inside the attack window, while 2.4 gives 0.4, which stops the attack.
        float normalizedTimeInLoop = normalizedTime - Mathf.Floor(normalizedTime);

        if (normalizedTimeInLoop >= 0 && normalizedTimeInLoop <= 0.1f)
        {
            // Attack is called on every frame inside the window, not once per loop.
            this.m_attackBase.Attack();
        }
        else if (normalizedTimeInLoop > 0.1f)
        {
            this.m_attackBase.StopAttack();
        }

        RequestPlayerReposition();
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        this.m_attackBase.StopAttack();
        m_grabCamera.enabled = false;
    }

    private void RequestPlayerReposition()
    {
        var grabPos = m_phantasmBehaviour.playerGrabPosition;

        // This is called every frame, so the same callback and this state's enemyIndex are handed
        // to the manager repeatedly.
        m_enemiesManager.RequestPlayerGrabbed(grabPos, enemyIndex, OnGrabRelease);
    }


    private void OnGrabRelease()
    {
        // The callback receives no animator, so it uses the one cached in OnStart.
        m_anim.SetTrigger("ReleasePlayer");
    }
}
