/*
 * An FSM state that starts a PlayerIdleBehaviour on entering and ends it on exiting; its
 * IUpdatable Update only writes a debug log line.
 */
using UnityEngine;
using Abstract.FSM;

public class PlayerIdleState : FSMBehaviour, IUpdatable
{
    private Rigidbody m_rigidbody;
    private Animator m_anim;
    private Transform m_cameraTransform;
    private PlayerIdleBehaviour m_idleBehaviour;

    public PlayerIdleState(Rigidbody rb, Animator anim, Transform cameraTransform, PlayerIdleBehaviour idleBehaviour, FSMState owner) : base(owner)
    {
        this.m_idleBehaviour = idleBehaviour;
    }

    public override void OnEnter(string eventID = "None")
    {
        this.m_idleBehaviour.StartBehaviour();
    }

    public override void OnExit(string eventID = "None")
    {
        this.m_idleBehaviour.EndBehaviour();
    }

    public void Update()
    {
        Debug.Log("hello");
    }
}
