using System.Collections.Generic;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Gameplay.Player;
using UnityEngine;

// The hall's lantern, on a shelf in the far right corner: Action there gives Caroline the lantern
// and lights it (a puzzle whose graph sends the lantern's packets); she keeps it, lit, from room
// to room.
public static partial class Rooms
{
    public const string HallLanternPuzzle = "PZ_HallLantern";
    public const string HallLanternActor = "ACT_HallLantern";

    // Added to the flow director's tables after the puzzle database is built (AddPuzzleDatabase).
    static void AddLanternPuzzle()
    {
        FlowDirectorUnityDB fd = s_flowDB.FlowDirectorDB;
        fd.table_sceneActors.Add(Serialized(new FlowDirectorUnityDB.TableData_SceneActor { uid = HallLanternActor, name = "Lantern", ref_uid_scene = FDHallScene }));
        fd.table_puzzles.Add(Serialized(new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = HallLanternPuzzle,
            name = "HallLantern",
            ref_uid_scene = FDHallScene,
            ref_triggerActor = HallLanternActor,
            isFlowGraph = false,
            puzzleObject = LanternGraph(),
            ref_auxtrigger = new List<string>(),
        }));
    }

    static FD_Graph_BaseGraph LanternGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("HallLantern");
        graph.connector.PuzzleSetData(HallLanternPuzzle, FDHallScene, "HallLantern");

        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(Actor(graph, HallLanternActor), "ActorSelected", activate, "triggerActor");
        ObtainLanternNode obtain = AddNode<ObtainLanternNode>(graph);
        obtain.type = PlayerMovementManager.LanternPacket.OperationName.OBTAIN;
        obtain.valueToSet = true;
        Connect(activate, "OnPuzzleActivate", obtain, "FlowInput");
        ObtainLanternNode light = AddNode<ObtainLanternNode>(graph);
        light.type = PlayerMovementManager.LanternPacket.OperationName.SETSTATE;
        light.valueToSet = true;
        Connect(obtain, "FlowOutputOnReady", light, "FlowInput");
        PuzzleExitEvent exit = AddNode<PuzzleExitEvent>(graph);
        Connect(light, "FlowOutputOnReady", exit, "TriggerPuzzleExit");
        return graph;
    }

    // The scene side: the shelf's trigger zone.
    static void LanternActor(SceneFlowDirector director)
    {
        GameObject shelf = TriggerZone("LanternTrigger", null, new Vector3(4f, 0f, 4f), out ActorEvent_TriggerFlow triggerFlow);
        director.m_sceneActors.Add(HallLanternActor, FlowActor(shelf, HallLanternActor, triggerFlow));
    }
}
