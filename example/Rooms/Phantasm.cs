using System.Collections.Generic;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Gameplay.Enemies;
using FlowDirector.Nodes.Gameplay.Scene;
using UnityEngine;

// The office's mirror: Action at it wakes the roaming phantasm (its state on from now on) and
// calls it to the office's door, from where it comes for the player, grabs and bites her until she
// breaks free (Action, again and again) or dies.
public static partial class Rooms
{
    public const string OfficeMirrorPuzzle = "PZ_OfficeMirror";
    public const string OfficeMirrorActor = "ACT_OfficeMirror";
    public const string OfficeGhostSpotActor = "ACT_OfficeGhostSpot";

    // Added to the flow director's tables after the puzzle database is built (AddPuzzleDatabase).
    static void AddPhantasmPuzzle()
    {
        FlowDirectorUnityDB fd = s_flowDB.FlowDirectorDB;
        fd.table_sceneActors.Add(Serialized(new FlowDirectorUnityDB.TableData_SceneActor { uid = OfficeMirrorActor, name = "Mirror", ref_uid_scene = FDOfficeScene }));
        fd.table_sceneActors.Add(Serialized(new FlowDirectorUnityDB.TableData_SceneActor { uid = OfficeGhostSpotActor, name = "GhostSpot", ref_uid_scene = FDOfficeScene }));
        fd.table_puzzles.Add(Serialized(new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = OfficeMirrorPuzzle,
            name = "OfficeMirror",
            ref_uid_scene = FDOfficeScene,
            ref_triggerActor = OfficeMirrorActor,
            isFlowGraph = false,
            puzzleObject = MirrorGraph(),
            ref_auxtrigger = new List<string>(),
        }));
    }

    static FD_Graph_BaseGraph MirrorGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("OfficeMirror");
        graph.connector.PuzzleSetData(OfficeMirrorPuzzle, FDOfficeScene, "OfficeMirror");

        ActorSelection mirror = Actor(graph, OfficeMirrorActor);
        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(mirror, "ActorSelected", activate, "triggerActor");
        SetPhantasmState wake = AddNode<SetPhantasmState>(graph);
        wake.setValue = true;
        Connect(activate, "OnPuzzleActivate", wake, "FlowInput");
        GhostController ghost = AddNode<GhostController>(graph);
        Connect(Actor(graph, OfficeGhostSpotActor), "ActorSelected", ghost, "PositionToGhost");
        Connect(activate, "OnPuzzleActivate", ghost, "TurnOnGhost");
        PuzzleExitEvent exit = AddNode<PuzzleExitEvent>(graph);
        Connect(ghost, "OnGhostReady", exit, "TriggerPuzzleExit");
        return graph;
    }

    // The scene side: the mirror's trigger zone on the left wall and the spot by the door.
    static void MirrorActors(SceneFlowDirector director)
    {
        GameObject mirror = TriggerZone("MirrorTrigger", null, new Vector3(-4f, 0f, 0f), out ActorEvent_TriggerFlow triggerFlow);
        director.m_sceneActors.Add(OfficeMirrorActor, FlowActor(mirror, OfficeMirrorActor, triggerFlow));
        GameObject spot = Build.Go("GhostSpot");
        spot.transform.position = new Vector3(1f, 0f, -5f);
        director.m_sceneActors.Add(OfficeGhostSpotActor, FlowActor(spot, OfficeGhostSpotActor));
    }
}
