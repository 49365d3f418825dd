using System.Collections.Generic;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Gameplay.Entrance;
using FlowDirector.Nodes.Gameplay.Story;
using UnityEngine;

// "Chapel", the last room, built with the rooms' shell. Its lamp lights the altar's half: a few steps
// back from the start the player is in darkness and dies there after a while (the shadows scene,
// then the lose menu). At the altar, a few steps ahead, Action ends the game: the ending's puzzle
// sets the good ending and sends the player to the credits (then the results and the main menu).
public static partial class Rooms
{
    public const string ChapelBuild = "Chapel";
    public const string ChapelId = "Room_Chapel";
    public const string FDChapelScene = "FD_" + ChapelId;
    public const string ChapelPuzzle = "PZ_ChapelEnding";
    public const string ChapelAltarActor = "ACT_ChapelAltar";
    public const int ChapelEnding = 1;

    public static void BuildChapel()
    {
        RoomParts room = BuildRoom(ChapelBuild, new Vector3(0f, 0f, -3f), new Vector3(0f, 0f, 6f));
        BoxCollider lightZone = room.required.SceneLights.lights.GetComponentInChildren<BoxCollider>();
        lightZone.center = new Vector3(0f, 0f, 1f);
        lightZone.size = new Vector3(12f, 8f, 10f);

        SceneFlowDirector director = Build.Add<SceneFlowDirector>("SceneFlowDirector");
        GameObject altar = TriggerZone("AltarTrigger", null, new Vector3(0f, 0f, 1f), out ActorEvent_TriggerFlow triggerFlow);
        director.m_sceneActors.Add(ChapelAltarActor, FlowActor(altar, ChapelAltarActor, triggerFlow));
        room.required.SceneFlowDirector = director;
    }

    // The chapel's rows in the flow director's database, and its ending graph.
    public static void AddChapelPuzzle()
    {
        FlowDirectorUnityDB fd = s_flowDB.FlowDirectorDB;
        fd.table_scenes.Add(new FlowDirectorUnityDB.TableData_Scene { uid = FDChapelScene, name = ChapelId, sceneFileName = ChapelBuild });
        fd.table_sceneActors.Add(new FlowDirectorUnityDB.TableData_SceneActor { uid = ChapelAltarActor, name = "AltarTrigger", ref_uid_scene = FDChapelScene });
        fd.table_puzzles.Add(new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = ChapelPuzzle,
            name = "ChapelEnding",
            ref_uid_scene = FDChapelScene,
            ref_triggerActor = ChapelAltarActor,
            isFlowGraph = false,
            puzzleObject = ChapelEndingGraph(),
            ref_auxtrigger = new List<string>(),
        });
    }

    static FD_Graph_BaseGraph ChapelEndingGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("ChapelEnding");
        graph.connector.PuzzleSetData(ChapelPuzzle, FDChapelScene, "ChapelEnding");

        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(Actor(graph, ChapelAltarActor), "ActorSelected", activate, "triggerActor");
        EndingType ending = AddNode<EndingType>(graph);
        ending.setValue = ChapelEnding;
        Connect(activate, "OnPuzzleActivate", ending, "FlowInput");
        DoorTrigger toCredits = AddNode<DoorTrigger>(graph);
        toCredits.typeOfDoor = GameplayEntranceManager.Packet.TypeOfDoor.CreditsMenu;
        Connect(activate, "OnPuzzleActivate", toCredits, "TriggerDoorChange");
        return graph;
    }
}
