/*
 * An FSM state for player death. The constructor hands the rigidbody and animator to a
 * PlayerDeadBehaviour and keeps it disabled; OnEnter enables it and invokes the death callback,
 * and OnExit disables and ends it.
 */
using UnityEngine;
using Abstract.FSM;
using System;

public class PlayerDeadState : FSMBehaviour
{
    private Transform m_cameraTransform;
    private PlayerDeadBehaviour m_deadBehaviour;
    private Rigidbody m_rigidbody;
    private Animator m_anim;
    private Action m_onPlayerDeath;

    public PlayerDeadState(Rigidbody rigidbody, Animator anim, Transform cameraTransform, PlayerDeadBehaviour deadBehaviour, Action onPlayerDeath, FSMState owner) : base(owner)
    {
        this.m_rigidbody = rigidbody;
        this.m_anim = anim;
        this.m_deadBehaviour = deadBehaviour;
        this.m_cameraTransform = cameraTransform;
        this.m_deadBehaviour.SetupComponents(m_rigidbody, m_anim);
        this.m_deadBehaviour.enabled = false;
        this.m_onPlayerDeath = onPlayerDeath;
    }

    public override void OnEnter(string eventID = "None")
    {
        this.m_deadBehaviour.enabled = true;
        // The callback comes from the constructor and may be null, in which case nothing is
        // invoked.
        m_onPlayerDeath?.Invoke();
    }

    public override void OnExit(string eventID = "None")
    {
        this.m_deadBehaviour.enabled = false;
        this.m_deadBehaviour.EndBehaviour();
    }
}
