/*
 * Checks the StateMachine by giving each state a Recorder that writes its callbacks, tagged with
 * the owning state, into one shared list, then comparing that list against the exact expected
 * sequence. Machine builds Init, FreePlay and Menu, with transitions Init to FreePlay, FreePlay to
 * Menu, and FreePlay to a state that was never added.
 */
using System.Collections.Generic;
using Abstract.FSM;
using Xunit;

public class StateMachineTests
{
    class Recorder : FSMBehaviour, IUpdatable
    {
        public readonly List<string> Log;
        public Recorder(FSMState owner, List<string> log) : base(owner) { Log = log; }
        public override void OnEnter(string eventID = "None") => Log.Add("enter " + GetOwner() + " " + eventID);
        public override void OnExit(string eventID = "None") => Log.Add("exit " + GetOwner() + " " + eventID);
        public override void PauseEvent(bool pause = true) => Log.Add("pause " + GetOwner() + " " + pause);
        public void Update() => Log.Add("update " + GetOwner());
    }

    static StateMachine Machine(List<string> log)
    {
        var fsm = new StateMachine();
        foreach (var id in new[] { "Init", "FreePlay", "Menu" })
        {
            var state = fsm.AddState(id);
            state.AddBehaviour(new Recorder(state, log));
        }
        fsm.GetState("Init").GetOwner().AddTransition("Ready", "FreePlay");
        fsm.GetState("FreePlay").GetOwner().AddTransition("OpenMenu", "Menu");
        // Nowhere is never added, so this transition has no target.
        fsm.GetState("FreePlay").GetOwner().AddTransition("Broken", "Nowhere");
        return fsm;
    }

    [Fact]
    public void UnknownStateOrEventChangesNothing()
    {
        var log = new List<string>();
        var fsm = Machine(log);
        // An unknown start id leaves CurrentState null, and the event sent after it logs nothing.
        fsm.Start("Nowhere");
        Assert.Null(fsm.CurrentState);
        fsm.SendEvent("Ready");
        Assert.Empty(log);

        fsm.Start("FreePlay");
        // Ready is defined only from Init, so from FreePlay both events are ignored and only the
        // enter from Start, with its default eventID None, is logged.
        fsm.SendEvent("Ready");
        fsm.SendEvent("Broken");
        Assert.True(fsm.IsCurrentState("FreePlay"));
        Assert.Equal(new[] { "enter FreePlay None" }, log);
    }

    // Every behaviour of every state is paused: a state with none is passed over, one with two pauses both.
    [Fact]
    public void PauseEventReachesEveryState()
    {
        var log = new List<string>();
        var fsm = Machine(log);
        FSMState menu = fsm.GetState("Menu").GetOwner();
        // A second Recorder on Menu makes Menu log each pause twice.
        menu.AddBehaviour(new Recorder(menu, log));
        // Empty has no behaviours, so it adds nothing to the log.
        fsm.AddState("Empty");
        fsm.Start("Init");
        fsm.PauseEvent();
        fsm.PauseEvent(false);
        // Pauses follow the order in which the states were added.
        Assert.Equal(new[] { "enter Init None", "pause Init True", "pause FreePlay True", "pause Menu True", "pause Menu True",
            "pause Init False", "pause FreePlay False", "pause Menu False", "pause Menu False" }, log);
    }
}
