using System;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Basic;
using FlowDirector.Nodes.Internal;
using FlowDirector.Nodes.Variables;
using UnityEngine;
using XNode;

// Puzzle graphs built from the game's own nodes, placed in the flow database of a room, and started the way
// GameplayInitState starts the flow director (DataQueryManager, UserDataManager, FlowDirectorManager).
public abstract class FlowGraphs : TestWorld
{
    protected const string SceneFile = "PuzzleRoom", SceneUid = "scene-puzzle-room";
    // Made after TestWorld's EngineHost.Reset, which destroys every object alive before it.
    protected readonly FlowDirectorUnityDB Db;
    protected FlowDirectorManager Director;
    protected UserDataManager UserData;
    protected SceneFlowDirector SceneDirector;

    protected FlowGraphs()
    {
        Db = ScriptableObject.CreateInstance<FlowDirectorUnityDB>();
    }

    // Counts the flow events that reach it.
    public class Probe : FD_BaseNode
    {
        [Input] public FlowPort In;
        public int Count;
        protected override void EventOnPortReceived(string nodePortName) { Count++; }
    }

    // The two probes behind a node's TrueFlow and FalseFlow.
    protected class Fork
    {
        public Probe True, False;
        public string Fired => (True.Count > 0 ? "T" : "") + (False.Count > 0 ? "F" : "");
    }

    protected static T Add<T>(FD_Graph_BaseGraph graph, Action<T> set = null) where T : Node
    {
        T node = (T)graph.AddNode(typeof(T));
        set?.Invoke(node);
        return node;
    }

    protected static void Wire(Node from, string output, Node to, string input)
    {
        from.GetPort(output).Connect(to.GetPort(input));
    }

    protected static Probe ProbeOn(Node from, string output)
    {
        Probe probe = Add<Probe>((FD_Graph_BaseGraph)from.graph);
        Wire(from, output, probe, "In");
        return probe;
    }

    protected static Fork ForkOn(Node node)
    {
        return new Fork { True = ProbeOn(node, "TrueFlow"), False = ProbeOn(node, "FalseFlow") };
    }

    // A constant value node (port "get") for a bool, string or float.
    protected static Node Val(FD_Graph_BaseGraph graph, object value)
    {
        switch (value)
        {
            case bool b: return Add<VariableSimpleBool>(graph, n => n.Value = b);
            case string s: return Add<VariableSimpleString>(graph, n => n.Value = s);
            default: return Add<VariableFloatSimple>(graph, n => n.Value = (float)value);
        }
    }

    // A node T started by the scene setup, its two inputs fed with constants (null leaves one unconnected).
    protected static Fork Compare<T>(SceneSetupEvent start, string trigger, string first, object a, string second, object b) where T : FD_BaseNode
    {
        FD_Graph_BaseGraph graph = (FD_Graph_BaseGraph)start.graph;
        T node = Add<T>(graph);
        Wire(start, "OnSceneSetupEvent", node, trigger);
        if (a != null) Wire(Val(graph, a), "get", node, first);
        if (b != null) Wire(Val(graph, b), "get", node, second);
        return ForkOn(node);
    }

    // A BranchIf started by the scene setup that tests the DataValue out of source's port.
    protected static Fork If(SceneSetupEvent start, Node source, string port)
    {
        BranchIf branch = Add<BranchIf>((FD_Graph_BaseGraph)start.graph);
        Wire(start, "OnSceneSetupEvent", branch, "inputFlow");
        Wire(source, port, branch, "BoolSelector");
        return ForkOn(branch);
    }

    // A puzzle graph of the room, with the SceneSetupEvent node the room's entry triggers.
    protected FD_Graph_BaseGraph Puzzle(out SceneSetupEvent start, string sceneUid = SceneUid)
    {
        FD_Graph_BaseGraph graph = ScriptableObject.CreateInstance<FD_Graph_BaseGraph>();
        start = Add<SceneSetupEvent>(graph);
        Db.table_puzzles.ForceAdd(new FlowDirectorUnityDB.TableData_Puzzle { uid = Guid.NewGuid().ToString(), ref_uid_scene = sceneUid, puzzleObject = graph, isFlowGraph = sceneUid == null });
        return graph;
    }

    // A node whose OnActorPressed fires when the scene actor actorId is clicked.
    protected static ActorMouseEvents Clicked(FD_Graph_BaseGraph graph, string actorId)
    {
        ActorSelection actor = Add<ActorSelection>(graph);
        ActorMouseEvents mouse = Add<ActorMouseEvents>(graph);
        Wire(actor, "ActorSelected", mouse, "Actor");
        actor.UpdateSelection(actorId);
        return mouse;
    }

    protected static ActorMouseEvents.Packet ClickPacket()
    {
        return new ActorMouseEvents.Packet { eventTriggered = ActorMouseEvents.Packet.EventType.OnClickDown };
    }

    // A click as a scene actor of the room sends it.
    protected void Click(string actorId)
    {
        SceneDirector.SendEventToDirector(actorId, ClickPacket());
    }

    // Builds the room scene, gives the game fresh data (then `save` may add what a loaded save holds) and enters it.
    protected void EnterRoom(Action<GameplayData> save = null, Action<GameObject> placeUnderDirector = null)
    {
        Db.table_scenes.ForceAdd(new FlowDirectorUnityDB.TableData_Scene { uid = SceneUid, sceneFileName = SceneFile });
        ManagerRefs refs = new ManagerRefs();
        EngineHost.RegisterScene(SceneFile, () =>
        {
            GameObject managers = new GameObject("Managers");
            refs.dataQueryManager = managers.AddComponent<DataQueryManager>();
            refs.dataQueryManager.flowDB = ScriptableObject.CreateInstance<FlowDirectorInternalDB>();
            refs.dataQueryManager.flowDB.FlowDirectorDB = Db;
            UserData = refs.userDataManager = managers.AddComponent<UserDataManager>();
            Director = refs.flowDirectorManager = managers.AddComponent<FlowDirectorManager>();
            // The gameplay scene manager and the scene's required components stay asleep: the test starts the director.
            GameObject gameplay = new GameObject("Gameplay");
            gameplay.SetActive(false);
            refs.gameplaySceneManager = gameplay.AddComponent<GameplaySceneManager>();
            refs.sceneRequiredComponents = gameplay.AddComponent<SceneRequiredComponents>();
            SceneDirector = refs.sceneRequiredComponents.SceneFlowDirector = new GameObject("SceneFlowDirector").AddComponent<SceneFlowDirector>();
            placeUnderDirector?.Invoke(SceneDirector.gameObject);
        });
        EngineHost.LoadFirstScene(SceneFile);
        UserData.ResetData();
        save?.Invoke(UserData.GetActualGameplayData());
        refs.dataQueryManager.InitialSetup(refs, null);
        Director.InitialSetup(refs);
        Director.OnSceneEnter(null);
    }
}
