/*
 * Wraps one NPCStandardBehavior as a state. Entering, leaving and pausing forward to
 * EnterBehavior, ExitBehavior and GamePause, and SendBehaviorEvent raises an event string on the
 * owning state machine.
 */
using Abstract.FSM;
using UnityEngine;

public class EnemyStandardState : FSMBehaviour
{
    private NPCStandardBehavior m_Behaviour;

    public EnemyStandardState(NPCStandardBehavior behavior, FSMState owner) : base(owner)
    {
        m_Behaviour = behavior;
    }

    public override void OnEnter(string eventID = "None")
    {
        m_Behaviour.EnterBehavior();
    }

    public override void OnExit(string eventID = "None")
    {
        m_Behaviour.ExitBehavior();
    }

    public void SendBehaviorEvent(string bEvent)
    {
        GetOwner().SendEvent(bEvent);
    }

    public override void PauseEvent(bool pause = true)
    {
        m_Behaviour.GamePause(pause);
    }
}
