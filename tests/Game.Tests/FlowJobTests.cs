using System.Collections.Generic;
using System.IO;
using System.Linq;
using FlowDirector.Data;
using FlowDirector.Nodes.ActorController;
using FlowDirector.Nodes.ActorEvents;
using UnityEngine;
using Xunit;

// J28–J35: the rooms' puzzle graphs as the example runs them. The hall's desk puzzle (trigger zone,
// desk camera, padlock 1234, drawer, door, save), the office's intro puzzle and its placed wall switch.
public class FlowJobTests : GameRun
{
    // From the hall's start into the desk's trigger zone.
    static readonly string[] ToTheDesk = { "hold Vertical Axis 1 105", "hold Horizontal Axis -1 50", "wait 30" };
    // From where the puzzle menu puts the fake cursor onto the padlock's first drum.
    static readonly string[] OntoTheFirstDrum = { "hold Vertical Axis -1 4", "hold Horizontal Axis 1 1" };
    const string NextDrum = "hold Horizontal Axis 0.9 4";
    static readonly string[] Click = { "press Confirm", "wait 5" };

    static string[] Lines(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

    // On the first drum: each drum clicked to its digit of 1234 (the last click solves it).
    static readonly string[] Dial1234 = Lines(Click, NextDrum, Click, Click, NextDrum, Click, Click, Click, NextDrum, Click, Click, Click, Click);

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static string State => Find<GameplaySceneManager>().stateMachine.CurrentState.ToString();
    static FlowDirectorManager Director => Find<FlowDirectorManager>();
    static bool DrawerOpen => GameObject.Find("Drawer").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open");
    static Collider DeskZone => GameObject.Find("DeskTrigger").GetComponentInChildren<Collider>(true);

    void StartTheDeskPuzzle()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type(ToTheDesk);
        Type("press Confirm", "wait 60");
    }

    // J28: entering the hall starts its puzzle graph, whose scene setup switches the desk's trigger zone on.
    [Fact]
    public void EnteringTheHallStartsItsGraphWhichSwitchesTheDeskZoneOn()
    {
        Assert.True(Start(Rooms.HallBuild));

        Assert.Contains(Rooms.HallPuzzle, Director.m_puzzleDict.Keys);
        Assert.True(DeskZone.enabled);
        Assert.False(DrawerOpen);
    }

    // J30: Action outside the zone does nothing; in it the puzzle starts (the inventory opens in puzzle mode);
    // leaving its menu closes it and returns to free play with the room's camera.
    [Fact]
    public void ActionInTheDeskZoneStartsThePuzzleAndCancelReturnsToFreePlay()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("press Confirm", "wait 30");
        Assert.Equal("FreePlay", State);
        Type(ToTheDesk);
        Assert.True(Director.OnPlayerPuzzleTrigger);

        Type("press Confirm", "wait 60", "screen");
        Assert.Equal("FlowDirector", State);
        Assert.Contains("  Fine", Log);
        Log.Clear();
        Type("press Cancel", "wait 60", "screen");
        Assert.Equal("FreePlay", State);
        Assert.DoesNotContain("  Fine", Log);
        Assert.NotEqual(GameObject.Find("DeskCamera").transform.position, Camera.main.transform.position);
    }

    // J31: the graph asks the camera actor for its camera and moves the view there; clicked by the fake cursor
    // with nothing on it, the drawer actor drives the graph, which shows that the drawer is locked.
    [Fact]
    public void TheDeskGraphMovesToTheActorsCameraAndAnswersTheDrawerClickedEmptyHanded()
    {
        StartTheDeskPuzzle();
        Assert.Equal(GameObject.Find("DeskCamera").transform.position, Camera.main.transform.position);
        Assert.Equal(GameplayMenuManager.GameplayMenuState.InteractuableZoom, Find<GameplayMenuManager>().currentMenuState);

        Type("hold Vertical Axis -1 11", "press Confirm", "wait 30", "screen");
        Assert.Contains("  The drawer is locked.", Log);
    }

    // J32: the padlock reports 1234 and the flow goes on: it sets its variable, opens the drawer, sets the door,
    // saves the game (the variable in the save file), switches the desk zone off and exits to free play.
    [Fact]
    public void PadlockAt1234OpensTheDrawerSavesAndReturnsToFreePlay()
    {
        StartTheDeskPuzzle();
        Type(OntoTheFirstDrum);
        Type(Dial1234);
        Type("wait 3s");

        Assert.True(DrawerOpen);
        Assert.Equal("FreePlay", State);
        Assert.False(DeskZone.enabled);
        var saved = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "Saves", "savefileA")));
        Assert.True((bool)saved.SelectToken("puzzleDataDict." + Rooms.HallDrawerOpenData + ".internalData.dataBool"));
    }

    // J34: the desk graph's comparer holds every other combination: at 1233 the drawer stays shut and the
    // puzzle goes on; leaving it then opens nothing and saves nothing.
    [Fact]
    public void TheDeskComparerKeepsTheDrawerShutOnAWrongCombination()
    {
        StartTheDeskPuzzle();
        Type(OntoTheFirstDrum);
        Type(Dial1234.Take(Dial1234.Length - Click.Length).ToArray());
        Type("wait 3s");
        Assert.Equal("FlowDirector", State);
        Assert.False(DrawerOpen);

        Type("press Cancel", "wait 60");
        Assert.Equal("FreePlay", State);
        Assert.False(DrawerOpen);
        Assert.True(DeskZone.enabled);
        Assert.False(File.Exists(Path.Combine(DataPath, "Saves", "savefileA")));
    }

    // J33: the puzzle's variable is saved with the game; continuing that save, the hall's graph tests it as the
    // room starts: the drawer shows open and the desk zone stays off.
    [Fact]
    public void TheSolvedDeskIsSavedAndTheContinuedHallKeepsItSolved()
    {
        StartTheDeskPuzzle();
        Type(OntoTheFirstDrum);
        Type(Dial1234);
        Type("wait 3s");

        Restart();
        Scenes.RegisterAll();
        Assert.True(Start());
        Type("press Cancel", "wait 30", "press Confirm", "until Hall", "wait 3s");
        Assert.True(Find<UserDataManager>().GetActualGameplayData().puzzleDataDict[Rooms.HallDrawerOpenData].Get<bool>());
        Assert.True(DrawerOpen);
        Assert.False(DeskZone.enabled);
    }

    // J30, J35: entering the office starts its intro puzzle without a trigger. It turns the player's input off,
    // plays a sting and waits for its end, sets the story's checkpoint and returns to free play.
    [Fact]
    public void TheOfficeIntroRunsWithoutATriggerAndAsksTheGameForInputSoundAndStory()
    {
        EngineHost.LoadFirstScene(Rooms.OfficeBuild);
        Assert.True(EngineHost.StepUntil(() => Find<GameplaySceneManager>()?.stateMachine?.CurrentState?.ToString() == "FlowDirector", 600));
        Assert.False(UserInputManager.InputEnabled);
        Assert.Equal(0, Find<UserDataManager>().GetActualGameplayData().narrativeCheckpoint);

        Assert.True(Commands.Settle(Rooms.OfficeBuild));
        var data = Find<UserDataManager>().GetActualGameplayData();
        Assert.Equal(Rooms.OfficeIntroCheckpoint, data.narrativeCheckpoint);
        Assert.True(data.puzzleDataDict[Rooms.OfficeIntroSeenData].Get<bool>());
        Assert.Equal("FreePlay", State);
        Assert.True(UserInputManager.InputEnabled);
    }

    // J29: the office's placed wall switch runs as its own clone of the reusable graph, its scene actor
    // translated to the graph's: used, it turns the global lights on and, its click over, returns to free play.
    [Fact]
    public void TheOfficesPlacedWallSwitchRunsAsACloneAndTurnsTheLightsOn()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        var corner = Find<SceneLights>().lightsArray[0];
        var mark = GameObject.Find("WallSwitchTrigger").GetComponent<HintPlayerDetector>().hintMark;
        Type("hold Horizontal Axis 1 65", "hold Vertical Axis -1 60", "wait 30");
        Assert.False(corner.enabled);
        Assert.True(mark.activeSelf);

        Type("press Confirm");
        Assert.Equal("FlowDirector", State);
        Assert.True(corner.enabled);
        Assert.False(mark.activeSelf);
        Type("wait 60");
        Assert.Equal("FreePlay", State);
        Assert.True(mark.activeSelf);
        Assert.True(Find<UserDataManager>().GetLightsState());
        var instance = Find<SceneFlowGraph>();
        var db = Find<DataQueryManager>().flowDB.FlowDirectorDB.table_puzzles[Rooms.SwitchFlowGraph].puzzleObject;
        Assert.NotSame(db, Director.m_flowGraphs[instance.instanceUID].clonedGraph);
    }
}

// The rules J30–J32 and J35 rest on, in a puzzle room built for the test (FlowGraphs).
public class FlowRuleTests : FlowGraphs
{
    static ActorSelection ActorFor(FD_Graph_BaseGraph graph, string actorId, params (XNode.Node node, string port)[] users)
    {
        var actor = Add<ActorSelection>(graph);
        foreach (var (node, port) in users)
        {
            Wire(actor, "ActorSelected", node, port);
        }
        actor.UpdateSelection(actorId);
        return actor;
    }

    FlowDirectorUnityDB.TableData_Puzzle Row(FD_Graph_BaseGraph graph) => Db.table_puzzles.Values.Single(p => p.puzzleObject == graph);

    void Zone(string actorId, bool enter)
    {
        SceneDirector.SendEventToDirector(actorId, new ActorEvent_TriggerFlow.PlayerEnterExit { triggerOn = enter });
    }

    // J30: of the zones the player stands in, the first entered is the one Action starts; leaving it hands over to
    // the next; a zone its flow switches off is no longer available; a puzzle forced by the room goes first, once;
    // a second start while one runs is refused.
    [Fact]
    public void TheFirstZoneEnteredStartsAndAForcedPuzzleGoesFirstOnce()
    {
        Probe Started(FD_Graph_BaseGraph graph, string zone)
        {
            Row(graph).ref_triggerActor = zone;
            Row(graph).ref_auxtrigger = new List<string>();
            return ProbeOn(Add<PuzzleActivateEvent>(graph), "OnPuzzleActivate");
        }
        var desk = Puzzle(out _);
        var shelf = Puzzle(out _);
        var intro = Puzzle(out _);
        Probe deskStarts = Started(desk, "desk"), shelfStarts = Started(shelf, "shelf"), introStarts = Started(intro, null);
        EnterRoom();

        Zone("desk", true);
        Zone("shelf", true);
        Zone("desk", true);
        Director.SetActiveCurrentPuzzle();
        Director.SetActiveCurrentPuzzle();
        Assert.Equal((1, 0), (deskStarts.Count, shelfStarts.Count));
        Assert.Contains("Error: Actor already subscribed it's resubscribing", Log);
        Assert.Contains("Error: Trying to active 2 puzzles at once, only one can be active", Log);
        Director.PuzzleExitEvent();

        Zone("desk", false);
        Director.SetActiveCurrentPuzzle();
        Assert.Equal((1, 1), (deskStarts.Count, shelfStarts.Count));
        Director.PuzzleExitEvent();
        SceneDirector.SendEventToDirector("shelf", new ActorEvent_TriggerFlow.ActorEnableDisable { enableActor = false });
        Assert.False(Director.OnPlayerPuzzleTrigger);

        Zone("desk", true);
        Assert.True(Director.ForceSetCurrentPuzzleToActive(Row(intro).uid));
        Assert.False(Director.ForceSetCurrentPuzzleToActive("not-in-this-room"));
        Director.SetActiveCurrentPuzzle();
        Director.PuzzleExitEvent();
        Director.SetActiveCurrentPuzzle();
        Assert.Equal((1, 2), (introStarts.Count, deskStarts.Count));
    }

    // J32: a puzzle actor's node takes only its own actor's replies to it: any other packet from the same actor
    // (a click) or a reply to another node leaves it quiet, and its reply picks its output.
    [Fact]
    public void PuzzleActorNodesTakeOnlyTheirOwnReplies()
    {
        var graph = Puzzle(out _);
        var fist = Add<ActorIronFist>(graph);
        var machine = Add<ActorSpendingMachine>(graph);
        var padlock = Add<ActorPadlock>(graph);
        var clicked = Add<ActorMouseEvents>(graph);
        ActorFor(graph, "machine", (fist, "ActorSelected"), (machine, "SpendingMachine"), (padlock, "Padlock"), (clicked, "Actor"));
        var probes = new[] { ProbeOn(fist, "CombinationCorrect"), ProbeOn(fist, "CombinationIncorrect"), ProbeOn(machine, "OnSpendingMachineCompleted"),
            ProbeOn(machine, "OnSequenceFailed"), ProbeOn(padlock, "OnCombinationChanged"), ProbeOn(clicked, "OnActorPressed") };
        EnterRoom();

        Click("machine");
        SceneDirector.SendEventToDirector("machine", new ActorIronFist.Packet { nodeID = machine.uid, SequenceCorrect = true });
        SceneDirector.SendEventToDirector("machine", new ActorSpendingMachine.Packet { nodeID = fist.uid, completed = true });
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 1 }, probes.Select(p => p.Count));

        SceneDirector.SendEventToDirector("machine", new ActorIronFist.Packet { nodeID = fist.uid, SequenceCorrect = true });
        SceneDirector.SendEventToDirector("machine", new ActorSpendingMachine.Packet { nodeID = machine.uid, completed = false });
        SceneDirector.SendEventToDirector("machine", new ActorPadlock.Packet { nodeID = padlock.uid, Combination = "4711" });
        Assert.Equal(new[] { 1, 0, 0, 1, 1, 1 }, probes.Select(p => p.Count));
        Assert.Equal("4711", ((DataValue)padlock.GetValue(padlock.GetPort("ReturnedCombination"))).Get<string>());
    }

    // J31: an animator actor answers every request of its node, each with its mid-animation callback and its end.
    [Fact]
    public void AnAnimatorActorAnswersEveryRequestWithItsCallbackAndItsEnd()
    {
        var graph = Puzzle(out _);
        var open = Add<ActorAnimator>(graph, n => { n.AnimationName = "Open"; n.callbackTime = 0.5f; n.PauseInputs = false; });
        ActorFor(graph, "drawer", (open, "ActorSelected"));
        Wire(Clicked(graph, "lever"), "OnActorPressed", open, "FlowChangeState");
        var halfway = ProbeOn(open, "OnCallback");
        var done = ProbeOn(open, "OnAnimationFinished");
        EnterRoom(placeUnderDirector: director =>
        {
            var controller = new AnimatorControllerAsset("Drawer");
            controller.AddLayer("Base Layer").stateMachine.AddState("Open", new AnimationClip { name = "Open", length = 1f });
            var go = new GameObject("Drawer");
            go.transform.SetParent(director.transform);
            var animated = go.AddComponent<ActorEvent_Animator>();
            animated.m_anim = go.AddComponent<Animator>();
            animated.m_anim.runtimeAnimatorController = controller;
            var actor = go.AddComponent<SceneFlowActor>();
            actor.id = "drawer";
            actor.actorEvent = new List<SceneActorEvent> { animated };
            SceneDirector.m_sceneActors.Add("drawer", actor);
        });
        EngineHost.Step();

        for (int i = 0; i < 2; i++)
        {
            Click("lever");
            EngineHost.StepSeconds(1.5f);
        }
        Assert.Equal((2, 2), (halfway.Count, done.Count));
    }

    // J35: the flow sets New Game Plus in the game's data and reads it back through the same node.
    [Fact]
    public void NewGamePlusIsSetAndReadThroughTheGamesData()
    {
        var graph = Puzzle(out var start);
        var newGamePlus = Add<FlowDirector.Nodes.Gameplay.Scene.SetNewGamePlus>(graph, n => n.setValue = true);
        Wire(start, "OnSceneSetupEvent", newGamePlus, "FlowInput");
        Fork readBack = If(start, newGamePlus, "getState");
        EnterRoom();

        Assert.True(UserData.GetNewGamePlus());
        Assert.Equal("T", readBack.Fired);
    }
}
