using FlowDirector.Data;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Basic;
using FlowDirector.Nodes.Gameplay.Menu;
using FlowDirector.Nodes.Gameplay.Save;
using UnityEngine;

// Hall: the save point behind the entrance (J4). Its trigger zone makes it available; Action starts it:
// the save screen opens (MenuSaveSlots), the chosen slot becomes the selected one, then SaveGame writes
// the game to it and the puzzle exits; Back on the save screen exits too.
public static partial class Rooms
{
    public const string HallSavePuzzle = "PZ_HallRecorder";
    public const string HallSaveActor = "ACT_HallRecorder";

    static void AddSavePoint(FlowDirectorUnityDB fd)
    {
        fd.table_sceneActors.Add(Serialized(new FlowDirectorUnityDB.TableData_SceneActor { uid = HallSaveActor, name = "Recorder", ref_uid_scene = FDHallScene }));
        fd.table_puzzles.Add(Serialized(new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = HallSavePuzzle,
            name = "HallRecorder",
            ref_uid_scene = FDHallScene,
            ref_triggerActor = HallSaveActor,
            isFlowGraph = false,
            puzzleObject = SavePointGraph(),
            ref_auxtrigger = new System.Collections.Generic.List<string>(),
        }));
    }

    static FD_Graph_BaseGraph SavePointGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("HallRecorder");
        graph.connector.PuzzleSetData(HallSavePuzzle, FDHallScene, "HallRecorder");

        ActorSelection trigger = Actor(graph, HallSaveActor);
        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(trigger, "ActorSelected", activate, "triggerActor");
        MenuSaveSlots slots = AddNode<MenuSaveSlots>(graph);
        Connect(activate, "OnPuzzleActivate", slots, "FlowShowSaveSlots");
        SaveGame save = AddNode<SaveGame>(graph);
        Connect(slots, "OnUserSaveAccepted", save, "TriggerFlow");
        PuzzleExitEvent exit = AddNode<PuzzleExitEvent>(graph);
        Connect(save, "OnSaveReady", exit, "TriggerPuzzleExit");
        Connect(save, "OnSaveFailed", exit, "TriggerPuzzleExit");
        Connect(slots, "OnUserSaveCancel", exit, "TriggerPuzzleExit");
        return graph;
    }

    static void SavePointActor(SceneFlowDirector director)
    {
        GameObject go = TriggerZone("RecorderTrigger", null, new Vector3(0f, 0f, -6f), out ActorEvent_TriggerFlow triggerFlow);
        director.m_sceneActors.Add(HallSaveActor, FlowActor(go, HallSaveActor, triggerFlow));
    }
}
