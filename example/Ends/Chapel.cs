using System.Collections.Generic;
using FlowDirector.Nodes.ActorController;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Gameplay.Entrance;
using FlowDirector.Nodes.Gameplay.Menu;
using FlowDirector.Nodes.Gameplay.Story;
using FlowDirector.Nodes.Trophy;
using UnityEngine;
using UnityEngine.Playables;

// "Chapel", the last room, built with the rooms' shell. On the first entry its video plays (the
// data marks it as the scene's entry video, 3 s; Confirm shows its exit, a second Confirm skips
// it). Its lamp lights the altar's half: a few steps back from the start the player is in darkness
// and dies there after a while (the shadows scene, then the lose menu). Ahead of the start, three
// trigger zones where Action starts a puzzle: the window (1.5 m ahead) plays the window's
// cinematic (curtains, black bars, the choir; a press then a second press skips it); the altar
// (4 m) ends the game: its puzzle sends the ending's trophies, sets the good ending and sends the
// player to the credits (then the results and the main menu); the lectern (6.5 m) types out its
// description text.
public static partial class Rooms
{
    public const string ChapelBuild = "Chapel";
    public const string ChapelId = "Room_Chapel";
    public const string FDChapelScene = "FD_" + ChapelId;
    public const string ChapelPuzzle = "PZ_ChapelEnding";
    public const string ChapelAltarActor = "ACT_ChapelAltar";
    public const int ChapelEnding = 1;
    public const string ChapelVideo = "VID_ChapelEntry";
    public const string ChapelCinematic = "CIN_ChapelWindow";
    public const string ChapelCinematicSound = "Chapel_Choir";
    public const string ChapelWindowPuzzle = "PZ_ChapelWindow";
    public const string ChapelWindowActor = "ACT_ChapelWindow";
    public const string ChapelLecternPuzzle = "PZ_ChapelLectern";
    public const string ChapelLecternActor = "ACT_ChapelLectern";
    public const string ChapelLecternText = "Chapel_Lectern";

    // The trophies the ending's puzzle sends: the journey's end, and the three the trophy manager
    // grants only from the run's counts (time under 4 h, no save made, no medicine used).
    public static readonly TrophiesSO.TrophyDefinition[] ChapelEndingTrophies =
    {
        TrophiesSO.TrophyDefinition.JOURNEY_TROPHY,
        TrophiesSO.TrophyDefinition.ANXIETY_TROPHY,
        TrophiesSO.TrophyDefinition.AMNESIA_TROPHY,
        TrophiesSO.TrophyDefinition.UNTOUCHABLE_TROPHY,
    };

    public static void BuildChapel()
    {
        RoomParts room = BuildRoom(ChapelBuild, new Vector3(0f, 0f, -3f));
        Door(room, ChapelDoor, new Vector3(0f, 0f, 7f));
        BoxCollider lightZone = room.required.SceneLights.lights.GetComponentInChildren<BoxCollider>();
        lightZone.center = new Vector3(0f, 0f, 1f);
        lightZone.size = new Vector3(12f, 8f, 10f);

        SceneFlowDirector director = Build.Add<SceneFlowDirector>("SceneFlowDirector");
        GameObject altar = TriggerZone("AltarTrigger", null, new Vector3(0f, 0f, 1f), out ActorEvent_TriggerFlow triggerFlow);
        director.m_sceneActors.Add(ChapelAltarActor, FlowActor(altar, ChapelAltarActor, triggerFlow));
        GameObject window = TriggerZone("WindowTrigger", null, new Vector3(0f, 0f, -1.5f), out ActorEvent_TriggerFlow windowFlow);
        director.m_sceneActors.Add(ChapelWindowActor, FlowActor(window, ChapelWindowActor, windowFlow));
        GameObject lectern = TriggerZone("LecternTrigger", null, new Vector3(0f, 0f, 3.5f), out ActorEvent_TriggerFlow lecternFlow);
        director.m_sceneActors.Add(ChapelLecternActor, FlowActor(lectern, ChapelLecternActor, lecternFlow));
        room.required.SceneFlowDirector = director;

        // The window's timeline: 10 s, behind curtains at both ends, with black bars and the
        // choir; the player is hidden during it and stands at its end point after.
        SceneCinematicData cinematic = Build.Add<SceneCinematicData>("Cinematic_" + ChapelCinematic);
        cinematic.CinematicIDName = ChapelCinematic;
        cinematic.Director = cinematic.gameObject.AddComponent<PlayableDirector>();
        cinematic.Director.playableAsset = EngineHost.CreatePlayableAsset("Timeline_ChapelWindow", 10.0);
        cinematic.EndPoint = Build.Go("CinematicEnd", cinematic.transform).transform;
        cinematic.EndPoint.position = new Vector3(1f, 0f, -1f);
        cinematic.typeOfCurtain = SceneCinematicData.TypeOfCurtain.Both;
        cinematic.UseBlackBars = true;
        cinematic.CinematicSFXID = ChapelCinematicSound;
        cinematic.CurtainFadeTime = 0.5f;
        cinematic.CurtainBlackTime = 0.5f;
        room.required.SceneCinematicRefs.sceneCinematics = new[] { cinematic };
    }

    // The chapel's rows in the flow director's database, and its graphs.
    public static void AddChapelPuzzle()
    {
        FlowDirectorUnityDB fd = s_flowDB.FlowDirectorDB;
        fd.table_scenes.Add(new FlowDirectorUnityDB.TableData_Scene { uid = FDChapelScene, name = ChapelId, sceneFileName = ChapelBuild });
        fd.table_sceneActors.Add(new FlowDirectorUnityDB.TableData_SceneActor { uid = ChapelAltarActor, name = "AltarTrigger", ref_uid_scene = FDChapelScene });
        fd.table_sceneActors.Add(new FlowDirectorUnityDB.TableData_SceneActor { uid = ChapelWindowActor, name = "WindowTrigger", ref_uid_scene = FDChapelScene });
        fd.table_sceneActors.Add(new FlowDirectorUnityDB.TableData_SceneActor { uid = ChapelLecternActor, name = "LecternTrigger", ref_uid_scene = FDChapelScene });
        fd.table_puzzles.Add(ChapelPuzzleRow(ChapelPuzzle, "ChapelEnding", ChapelAltarActor, ChapelEndingGraph()));
        fd.table_puzzles.Add(ChapelPuzzleRow(ChapelWindowPuzzle, "ChapelWindow", ChapelWindowActor, ChapelWindowGraph()));
        fd.table_puzzles.Add(ChapelPuzzleRow(ChapelLecternPuzzle, "ChapelLectern", ChapelLecternActor, ChapelLecternGraph()));
    }

    static FlowDirectorUnityDB.TableData_Puzzle ChapelPuzzleRow(string uid, string name, string trigger, FD_Graph_BaseGraph graph)
    {
        return new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = uid,
            name = name,
            ref_uid_scene = FDChapelScene,
            ref_triggerActor = trigger,
            isFlowGraph = false,
            puzzleObject = graph,
            ref_auxtrigger = new List<string>(),
        };
    }

    static FD_Graph_BaseGraph ChapelEndingGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("ChapelEnding");
        graph.connector.PuzzleSetData(ChapelPuzzle, FDChapelScene, "ChapelEnding");

        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(Actor(graph, ChapelAltarActor), "ActorSelected", activate, "triggerActor");
        XNode.Node last = activate;
        string lastPort = "OnPuzzleActivate";
        foreach (TrophiesSO.TrophyDefinition trophy in ChapelEndingTrophies)
        {
            TrophyTrigger unlock = AddNode<TrophyTrigger>(graph);
            unlock.trophy = trophy;
            Connect(last, lastPort, unlock, "UnlockTrophy");
            last = unlock;
            lastPort = "OutputFlow";
        }
        EndingType ending = AddNode<EndingType>(graph);
        ending.setValue = ChapelEnding;
        Connect(last, lastPort, ending, "FlowInput");
        DoorTrigger toCredits = AddNode<DoorTrigger>(graph);
        toCredits.typeOfDoor = GameplayEntranceManager.Packet.TypeOfDoor.CreditsMenu;
        Connect(last, lastPort, toCredits, "TriggerDoorChange");
        return graph;
    }

    // The window: its cinematic, then back to free play.
    static FD_Graph_BaseGraph ChapelWindowGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("ChapelWindow");
        graph.connector.PuzzleSetData(ChapelWindowPuzzle, FDChapelScene, "ChapelWindow");

        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(Actor(graph, ChapelWindowActor), "ActorSelected", activate, "triggerActor");
        ActorCinematic cinematic = AddNode<ActorCinematic>(graph);
        cinematic.CinematicId = ChapelCinematic;
        Connect(activate, "OnPuzzleActivate", cinematic, "OnCinematicStart");
        PuzzleExitEvent exit = AddNode<PuzzleExitEvent>(graph);
        Connect(cinematic, "OnCinematicEnd", exit, "TriggerPuzzleExit");
        return graph;
    }

    // The lectern: its description text, then back to free play.
    static FD_Graph_BaseGraph ChapelLecternGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("ChapelLectern");
        graph.connector.PuzzleSetData(ChapelLecternPuzzle, FDChapelScene, "ChapelLectern");

        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(Actor(graph, ChapelLecternActor), "ActorSelected", activate, "triggerActor");
        TriggerDescriptionText text = AddNode<TriggerDescriptionText>(graph);
        text.commentaryID = ChapelLecternText;
        text.isGeneralCommentary = true;
        text.align = TextAlignment.Center;
        Connect(activate, "OnPuzzleActivate", text, "FlowChangeState");
        PuzzleExitEvent exit = AddNode<PuzzleExitEvent>(graph);
        Connect(text, "OnTextDisplayed", exit, "TriggerPuzzleExit");
        return graph;
    }
}
