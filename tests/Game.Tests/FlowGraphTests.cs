/*
 * Builds small puzzle graphs from the game's flow nodes with the FlowGraphs helpers, then enters
 * the room, and checks what reached the probes. Entering fires the scene setup event; clicks and
 * time steps come afterwards. Every node and wire must exist before EnterRoom, because that call
 * loads the scene and starts the director on the puzzles already in Db. A Fork reports which of a
 * node's TrueFlow and FalseFlow fired as "T", "F", "TF" or "", so a single string comparison
 * checks a branch. The last test uses a graph with no scene uid, which Puzzle flags as a flow
 * graph, and checks the director's clones of it.
 */
using System.Collections.Generic;
using System.Linq;
using FlowDirector.Data;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Basic;
using FlowDirector.Nodes.Custom;
using FlowDirector.Nodes.Time;
using FlowDirector.Nodes.Variables;
using Abstract.SerializableCollection;
using UnityEngine;
using Xunit;

// J33, J34 and the clone rule of J29: puzzle graphs of the game's nodes, started by entering a room.
public class FlowGraphTests : FlowGraphs
{
    [Fact]
    public void BranchTakesTrueOnlyWhenEveryBoolIsTrue()
    {
        var graph = Puzzle(out var start);
        Fork allTrue = Compare<BranchIf>(start, "inputFlow", "BoolSelector", true, "BoolSelector", true);
        Fork oneFalse = Compare<BranchIf>(start, "inputFlow", "BoolSelector", true, "BoolSelector", false);
        // A LogicOperators with nothing wired to its inputs feeds this branch; the expected "F"
        // means a value the branch cannot read as true takes FalseFlow.
        Fork unreadable = If(start, Add<LogicOperators>(graph), "OutputValue");
        // The single setup event starts all three branches at once, so the forks are only read
        // after entering.
        EnterRoom();

        Assert.Equal("T", allTrue.Fired);
        Assert.Equal("F", oneFalse.Fired);
        Assert.Equal("F", unreadable.Fired);
    }

    [Fact]
    public void ComparersBranchByTypeAndValue()
    {
        var graph = Puzzle(out var start);
        Fork sameString = Compare<DataComparer>(start, "TriggeringEvent", "FirstData", "a", "SecondData", "a");
        Fork otherFloat = Compare<DataComparer>(start, "TriggeringEvent", "FirstData", 1f, "SecondData", 2f);
        // A bool true against the string "True" is expected to go false: values of different types
        // do not match, whatever their text says.
        Fork otherType = Compare<DataComparer>(start, "TriggeringEvent", "FirstData", true, "SecondData", "True");
        // Passing null leaves SecondData unconnected; this case and floatMissing both expect "F",
        // and the log check below expects the unassigned-value error they produce.
        Fork missing = Compare<DataComparer>(start, "TriggeringEvent", "FirstData", 1f, "SecondData", null);
        Fork greaterOrEqual = Compare<GreatOrEqualThan>(start, "TriggeringEvent", "FirstData", 2f, "SecondData", 2f);
        // GreatOrEqualThan does not order strings: "b" against "a" is expected to go false even
        // though "b" sorts after "a".
        Fork notOrdered = Compare<GreatOrEqualThan>(start, "TriggeringEvent", "FirstData", "b", "SecondData", "a");
        Fork equalFloat = Compare<BranchIfFloat>(start, "inputFlow", "FloatInput", 0.5f, "FloatCompare", 0.5f);
        Fork floatMissing = Compare<BranchIfFloat>(start, "inputFlow", "FloatInput", 0.5f, "FloatCompare", null);
        var strings = new List<Fork>();
        // Each StringComparer gets "a" and "b", so NOTEQUAL is expected to give "T" and EQUAL "F";
        // these are the last two entries of the expected array.
        foreach (var op in new[] { StringOperation.NOTEQUAL, StringOperation.EQUAL })
        {
            var comparer = Add<StringComparer>(graph, n => n.operation = op);
            Wire(Val(graph, "a"), "get", comparer, "FirstData");
            Wire(Val(graph, "b"), "get", comparer, "SecondData");
            strings.Add(If(start, comparer, "OutputValue"));
        }
        EnterRoom();

        // The expected letters follow the fork array's order, one letter per fork, since each fork
        // fires one side.
        Assert.Equal(new[] { "T", "F", "F", "F", "T", "F", "T", "F", "T", "F" },
            new[] { sameString, otherFloat, otherType, missing, greaterOrEqual, notOrdered, equalFloat, floatMissing, strings[0], strings[1] }.Select(f => f.Fired));
        Assert.Contains(Log, l => l.StartsWith("Error: ") && l.Contains("value dont asign"));
    }

    [Fact]
    public void LogicOperatorsCombineTheirNegatedInputs()
    {
        var graph = Puzzle(out var start);
        // Negation is applied before the operator. For example, (AND, negate true, false, true)
        // turns false into true, and true AND true gives "T". In the last row, the second input
        // true is negated to false, and false OR false gives "F".
        var cases = new (Operation op, bool negateFirst, bool a, bool negateSecond, bool b, string expected)[]
        {
            (Operation.AND, false, true, false, false, "F"),
            (Operation.OR, false, true, false, false, "T"),
            (Operation.XOR, false, true, false, true, "F"),
            (Operation.NAND, false, true, false, true, "F"),
            (Operation.NOR, false, false, false, false, "T"),
            (Operation.AND, true, false, false, true, "T"),
            (Operation.OR, false, false, true, true, "F"),
        };
        var forks = new List<Fork>();
        foreach (var c in cases)
        {
            var logic = Add<LogicOperators>(graph, n => { n.operation = c.op; n.negateFirst = c.negateFirst; n.negateSecond = c.negateSecond; });
            Wire(Val(graph, c.a), "get", logic, "FirstData");
            Wire(Val(graph, c.b), "get", logic, "SecondData");
            forks.Add(If(start, logic, "OutputValue"));
        }
        EnterRoom();

        Assert.Equal(cases.Select(c => c.expected), forks.Select(f => f.Fired));
    }

    [Fact]
    public void LocalVariablesKeepWhatIsSetAndResetWhenUnfed()
    {
        // The first variable is set from source on setup, and its OnSetFlow then sets the second
        // variable from the first, so second.Value being true shows the chain ran, with done
        // counting that one flow.
        var graph = Puzzle(out var start);
        var source = Add<VariableBool>(graph, n => n.Value = true);
        var first = Add<VariableBool>(graph);
        var second = Add<VariableBool>(graph);
        // This variable starts true but gets only a setEvent with no setValue wired; it is
        // expected to end false, so setting it with nothing fed resets it.
        var unfed = Add<VariableBool>(graph, n => n.Value = true);
        var floatSource = Add<VariableFloat>(graph, n => n.Value = 2.5f);
        var floatTarget = Add<VariableFloat>(graph);
        Wire(source, "get", first, "setValue");
        Wire(start, "OnSceneSetupEvent", first, "setEvent");
        Wire(first, "get", second, "setValue");
        Wire(first, "OnSetFlow", second, "setEvent");
        var done = ProbeOn(second, "OnSetFlow");
        Wire(start, "OnSceneSetupEvent", unfed, "setEvent");
        Wire(floatSource, "get", floatTarget, "setValue");
        Wire(start, "OnSceneSetupEvent", floatTarget, "setEvent");
        EnterRoom();

        Assert.True(second.Value);
        Assert.Equal(1, done.Count);
        Assert.False(unfed.Value);
        Assert.Equal(2.5f, floatTarget.Value);
    }

    [Fact]
    public void RandomOutputFiresOneConnectedPortPerEvent()
    {
        var graph = Puzzle(out _);
        var random = Add<RandomOutput>(graph);
        Wire(Clicked(graph, "dice"), "OnActorPressed", random, "inputFlow");
        // The three probes share one output port; 30 clicks summing to exactly 30 means each event
        // fires a single probe, and each probe is expected to be picked at least once over those
        // clicks.
        var probes = Enumerable.Range(0, 3).Select(_ => ProbeOn(random, "outputEvents")).ToArray();
        EnterRoom();

        Click("dice");
        Assert.Equal(1, probes.Sum(p => p.Count));
        for (int i = 1; i < 30; i++)
        {
            Click("dice");
        }
        Assert.Equal(30, probes.Sum(p => p.Count));
        Assert.All(probes, p => Assert.True(p.Count > 0));
    }

    [Fact]
    public void KeypadCompletesOnlyOnItsCombination()
    {
        var graph = Puzzle(out _);
        // The keypad's combination is "1234"; button 9 is wired as well so a wrong key can be
        // pressed.
        var keypad = Add<CustomGenericSequence>(graph, n => n.combination = "1234");
        foreach (char digit in "12349")
        {
            Wire(Clicked(graph, "key" + digit), "OnActorPressed", keypad, "Button" + digit);
        }
        var complete = ProbeOn(keypad, "OnComplete");
        EnterRoom();

        // All four right digits in the wrong order ("1243") must not complete the keypad.
        foreach (char digit in "1243")
        {
            Click("key" + digit);
        }
        Assert.Equal(0, complete.Count);
        // A stray 9 followed by the correct 1234 completes it exactly once, so earlier wrong
        // presses do not block a later correct sequence.
        foreach (char digit in "91234")
        {
            Click("key" + digit);
        }
        Assert.Equal(1, complete.Count);
    }

    [Fact]
    public void DelayFiresOnceAfterItsTime()
    {
        var graph = Puzzle(out var start);
        var delay = Add<AddDelay>(graph, n => n.Seconds = 1f);
        Wire(start, "OnSceneSetupEvent", delay, "inputEvent");
        var after = ProbeOn(delay, "outputEvent");
        EnterRoom();

        // With a 1 s delay, nothing fires after 0.9 s, one event fires by 1.1 s, and two more
        // seconds bring no second event.
        EngineHost.StepSeconds(0.9f);
        Assert.Equal(0, after.Count);
        EngineHost.StepSeconds(0.2f);
        Assert.Equal(1, after.Count);
        EngineHost.StepSeconds(2f);
        Assert.Equal(1, after.Count);
    }

    [Fact]
    public void JoinFiresOnlyAfterEverySenderThenStartsOver()
    {
        var graph = Puzzle(out _);
        var join = Add<WaitForEvents>(graph);
        // Both senders feed the same eventArray port. Two lever clicks still wait for the wheel.
        // The wheel then completes the join. A second wheel click alone does nothing, because the
        // join has started over. The next lever click completes it again.
        Wire(Clicked(graph, "lever"), "OnActorPressed", join, "eventArray");
        Wire(Clicked(graph, "wheel"), "OnActorPressed", join, "eventArray");
        var joined = ProbeOn(join, "OnEventsCompleted");
        EnterRoom();

        Click("lever");
        Click("lever");
        Assert.Equal(0, joined.Count);
        Click("wheel");
        Assert.Equal(1, joined.Count);
        Click("wheel");
        Assert.Equal(1, joined.Count);
        Click("lever");
        Assert.Equal(2, joined.Count);
    }

    [Fact]
    public void PuzzleVariablesKeepSavedValuesTellOtherGraphsAndAreSaved()
    {
        foreach (string uid in new[] { "door", "lamp", "bell" })
        {
            // These puzzle data entries all start false in the table; only uids registered here
            // can be saved.
            Db.table_puzzlesData.ForceAdd(new FlowDirectorUnityDB.TableData_PuzzleData { uid = uid, dataValue = new DataValue(false) });
        }
        T Variable<T>(SceneSetupEvent start, string uid) where T : FlowDirector.Nodes.Internal.FD_BaseNode
        {
            var graph = (FD_Graph_BaseGraph)start.graph;
            var variable = Add<T>(graph);
            Wire(Add<PuzzleVariableSelection>(graph, n => n.UpdateSelection(uid)), "DataSelected", variable, "puzzleData");
            return variable;
        }
        PuzzleVariable SetTrue(SceneSetupEvent start, string uid)
        {
            var variable = Variable<PuzzleVariable>(start, uid);
            Wire(Val((FD_Graph_BaseGraph)start.graph, true), "get", variable, "setValue");
            Wire(start, "OnSceneSetupEvent", variable, "setEvent");
            return variable;
        }

        Puzzle(out var setter);
        var lampSet = ProbeOn(SetTrue(setter, "lamp"), "OnValueChange");
        // "stray" is not in the table, so its set is expected to log an unregistered-data error
        // and leave no saved key.
        SetTrue(setter, "stray");
        Fork doorOpen = If(setter, Variable<PuzzleVariable>(setter, "door"), "get");
        // The bell gets a PuzzleVariableSwitch with no value wired; the checks below expect the
        // saved bell value to become true while the table entry stays false.
        Wire(setter, "OnSceneSetupEvent", Variable<PuzzleVariableSwitch>(setter, "bell"), "setEvent");
        // A second puzzle graph in the same room watches lamp; it should learn of the other
        // graph's set through OnValueChangeExternal, exactly once.
        Puzzle(out var other);
        var watched = Variable<PuzzleVariable>(other, "lamp");
        var told = ProbeOn(watched, "OnValueChangeExternal");
        // The save callback marks the door true, as a loaded save would, before setup runs;
        // doorOpen firing "T" shows the variable reads the saved value, not the table's false.
        EnterRoom(save => save.puzzleDataDict["door"] = new DataValue(true));

        var saved = UserData.GetActualGameplayData().puzzleDataDict;
        Assert.Equal("T", doorOpen.Fired);
        Assert.Equal(1, lampSet.Count);
        Assert.Equal(new[] { true, true, true }, new[] { "door", "lamp", "bell" }.Select(uid => saved[uid].Get<bool>()));
        Assert.False(Db.table_puzzlesData["bell"].dataValue.Get<bool>());
        Assert.False(saved.ContainsKey("stray"));
        Assert.Contains("Error: Data not registered on UserData Manager", Log);
        Assert.True(((DataValue)watched.GetValue(watched.GetPort("get"))).Get<bool>());
        Assert.Equal(1, told.Count);
    }

    [Fact]
    public void FlowGraphInstancesRunAsClonesWithTranslatedActors()
    {
        // A null scene uid leaves the graph off the room's puzzles and flags it as a flow graph,
        // which runs only through the instances below.
        var graph = Puzzle(out _, sceneUid: null);
        var pressed = ProbeOn(Clicked(graph, "graph-lamp"), "OnActorPressed");
        // The graph's click node listens for "graph-lamp"; this maps the database id "db-lamp" to
        // it, while "db-bell" has no mapping.
        graph.connector.flowGraphActorTranslation = new DictionaryString { { "db-lamp", "graph-lamp" } };
        string puzzleUid = Db.table_puzzles.Single().Key;
        Db.table_FGConnection.ForceAdd(new FlowDirectorUnityDB.TableData_FGConnection { uid = "fg-lamp", uid_puzzle = puzzleUid });
        var actors = new List<SceneFlowActor>();
        var instances = new List<SceneFlowGraph>();
        EnterRoom(placeUnderDirector: director =>
        {
            // Two instances each get a lamp and a bell actor, so the actors list reads lamp0,
            // bell0, lamp1, bell1, with each external id mapped to the instance's local actor id.
            for (int i = 0; i < 2; i++)
            {
                var instance = new GameObject("LampInstance" + i).AddComponent<SceneFlowGraph>();
                instance.transform.SetParent(director.transform);
                instance.flowGraphDataUID = "fg-lamp";
                foreach (var (local, external) in new[] { ("lamp", "db-lamp"), ("bell", "db-bell") })
                {
                    var actor = new GameObject(local).AddComponent<SceneFlowActor>();
                    actor.transform.SetParent(instance.transform);
                    actor.id = local + i;
                    instance.m_puzzleActors.Add(actor.id, actor);
                    instance.m_puzzleActorsExternalToLocal.Add(external, actor.id);
                    actors.Add(actor);
                }
                instances.Add(instance);
            }
        });

        // Each instance's clone is looked up by its instanceUID, and the clones must keep the
        // graph's node uids while holding none of its node objects.
        var clones = instances.Select(i => Director.m_flowGraphs[i.instanceUID].clonedGraph).ToArray();
        Assert.All(clones, c => Assert.Equal(graph.nodes.Select(n => n.uid), c.nodes.Select(n => n.uid)));
        Assert.All(clones, c => Assert.DoesNotContain(c.nodes, graph.nodes.Contains));
        var clonedPressed = clones.Select(c => (Probe)c.connector.NodeListByID[pressed.uid]).ToArray();

        // lamp0 clicks once and lamp1 twice, giving counts 1 and 2 on the two clones; bell1 has no
        // translation, so it adds no count and logs the db-bell error, and the template graph's
        // probe stays at 0.
        actors[0].SendEventToDirector(ClickPacket());
        actors[2].SendEventToDirector(ClickPacket());
        actors[2].SendEventToDirector(ClickPacket());
        actors[3].SendEventToDirector(ClickPacket());
        Assert.Equal(new[] { 1, 2 }, clonedPressed.Select(p => p.Count));
        Assert.Equal(0, pressed.Count);
        Assert.Contains(Log, l => l.StartsWith("Error: Not found translation for actor uid: db-bell"));
    }
}
