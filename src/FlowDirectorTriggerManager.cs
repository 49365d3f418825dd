/*
 * Keeps an ordered list of the puzzle triggers the player is currently inside, built from trigger
 * payloads that scene actors send. On an enter event, the actor is resolved into a puzzle
 * reference, either a FlowDirector puzzle found by a data query or a loaded flow-graph instance,
 * and appended to the list. Exit events and disable events from the current trigger remove it
 * again. The UI methods treat the first entry as the active trigger and send visual packets back
 * to its actor through the manager.
 */
using FlowDirector.Graph;
using System.Collections.Generic;
using UnityEngine;

public class FlowDirectorTriggerManager
{
    public FlowDirectorManager directorManager;
    public List<FlowDirectorManager.PuzzleReference> CurrentTriggers = new List<FlowDirectorManager.PuzzleReference>();

    public void FlowTriggerEventFromScene(string sceneID, string actorID, ActorEvent_TriggerFlow.FlowTriggerPayload payload, bool isFlowGraph)
    {
        // Enter and exit both look up the existing reference first, so each actor is listed at
        // most once.
        if (payload is ActorEvent_TriggerFlow.PlayerEnterExit playerEvent)
        {
            //verify is actor reference is on plist
            var trigger = FindSubscribedTrigger(sceneID, actorID, isFlowGraph);

            // A repeated enter for an actor already listed is logged and ignored.
            if (playerEvent.triggerOn)
            {
                if (trigger != null)
                {
                    Debug.LogError("Actor already subscribed it's resubscribing");
                    return;
                }

                trigger = LoadDataForTrigger(sceneID, actorID, isFlowGraph);

                if (trigger == null)
                {
                    Debug.LogError("cant locate puzzle on trigger");
                    return;
                }

                CurrentTriggers.Add(trigger);

                // A forced trigger is flagged on the reference and immediately asks the manager to
                // trigger the user action.
                if (playerEvent.forcePuzzleTrigger)
                {
                    trigger.IsForcedPuzzle = true;
                    directorManager.ForceTriggerUserAction();
                }
            }
            else
            {
                // An exit for an actor that was never listed is logged and ignored.
                if (trigger == null)
                {
                    Debug.LogError("trigger not subscribed");
                    return;
                }
                CurrentTriggers.Remove(trigger);
            }
        }
        else if (payload is ActorEvent_TriggerFlow.ActorEnableDisable actorEvent)
        {
            var trigger = FindSubscribedTrigger(sceneID, actorID, isFlowGraph);
            //is current active?
            if (CurrentTriggers.Count >= 1 && trigger == CurrentTriggers[0])
            {
                CurrentTriggers.Remove(trigger);
            }
        }
    }

    /// <summary>
    /// The FlowDirector path resolves the actor to a puzzle guid through a data query and reads the
    /// graph from m_puzzleDict. The flow-graph path looks up the loaded instance under whatever
    /// SetTrigger stored in flowGraphInstanceUID. Both return null after logging when nothing is
    /// found.
    /// </summary>
    private FlowDirectorManager.PuzzleReference LoadDataForTrigger(string sceneId, string actorId, bool isFlowGraph)
    {
        if (!isFlowGraph)
        {
            FlowDirectorManager.PuzzleReferenceGraphDirector puzzleReferenceGD = new FlowDirectorManager.PuzzleReferenceGraphDirector();
            puzzleReferenceGD.SetTrigger(actorId);

            //search id puzzle on db
            string guid = (string)directorManager.m_dataQueryManager.RunQuery(DataQueryManager.QueryType.Puzzle_TriggerByActorID, actorId);
            if (string.IsNullOrEmpty(guid))
            {
                Debug.LogError("No puzzle triggered by actor with id: " + actorId);
                return null;
            }

            //search puzzle.
            FD_Graph_BaseGraph graph = directorManager.m_puzzleDict[guid];
            if (graph == null)
            {
                Debug.LogError("graph not found");
                return null;
            }

            puzzleReferenceGD.SetData(graph);
            return puzzleReferenceGD;
        }
        else
        {
            FlowDirectorManager.PuzzleReferenceFlowGraph puzzleReferenceFG = new FlowDirectorManager.PuzzleReferenceFlowGraph();
            puzzleReferenceFG.SetTrigger(sceneId, actorId);

            //Search on flowgraphs instances
            if (!directorManager.m_flowGraphs.ContainsKey(puzzleReferenceFG.flowGraphInstanceUID))
            {
                Debug.LogError("GraphUID Not found in loaded graphs. uid: " + puzzleReferenceFG.flowGraphInstanceUID);
                return null;
            }

            var graph = directorManager.m_flowGraphs[puzzleReferenceFG.flowGraphInstanceUID];

            puzzleReferenceFG.SetData(graph);
            return puzzleReferenceFG;
        }
    }

    /// <summary>
    /// A flow-graph reference must match both the actor id and sceneId against its instance uid,
    /// while a FlowDirector reference matches on the actor id alone. An entry of the other graph
    /// type logs "Wrong case". For example, a list holding one FlowDirector entry searched with
    /// isFlowGraph true logs once and returns null.
    /// </summary>
    private FlowDirectorManager.PuzzleReference FindSubscribedTrigger(string sceneId, string actorId, bool isFlowGraph)
    {
        foreach (var puzzleReference in CurrentTriggers)
        {
            if (isFlowGraph && puzzleReference.graphType == FlowDirectorManager.GraphType.FLOWGRAPH)
            {
                FlowDirectorManager.PuzzleReferenceFlowGraph playerTriggerInside = (FlowDirectorManager.PuzzleReferenceFlowGraph)puzzleReference;
                if (playerTriggerInside.actorID == actorId && playerTriggerInside.flowGraphInstanceUID == sceneId)
                    return playerTriggerInside;
            }
            else if (!isFlowGraph && puzzleReference.graphType == FlowDirectorManager.GraphType.FLOWDIRECTOR)
            {
                FlowDirectorManager.PuzzleReferenceGraphDirector playerTriggerInside = (FlowDirectorManager.PuzzleReferenceGraphDirector)puzzleReference;
                if (playerTriggerInside.actorID == actorId)
                    return playerTriggerInside;
            }
            else
                Debug.LogError("Wrong case");
        }
        return null;
    }

    //UI METHODS
    public FlowDirectorManager.PuzzleReference GetCurrentActiveTrigger()
    {
        // The first entry counts as the active trigger, and null is returned when the list is
        // empty.
        if (CurrentTriggers.Count >= 1)
            return CurrentTriggers[0];
        else
            return null;
    }
    /// <summary>
    /// Does nothing when no trigger is listed; otherwise it sends a ShowVisuals packet to the
    /// active trigger's actor.
    /// </summary>
    public void ShowCurrentTrigger(bool show = true)
    {
        if (CurrentTriggers.Count >= 1)
        {
            ActorEvent_TriggerFlow.ShowVisuals showVisuals = new ActorEvent_TriggerFlow.ShowVisuals();
            showVisuals.turnOn = show;
            SendPacketToActor(CurrentTriggers[0], showVisuals);
        }

    }

    /// <summary>
    /// A FlowDirector actor is addressed by actor id alone, and a flow-graph actor by its instance
    /// uid plus actor id. A reference whose graphType is neither, or that is not a
    /// PuzzleReferenceFlowGraph, sends nothing.
    /// </summary>
    private void SendPacketToActor(FlowDirectorManager.PuzzleReference actor, object triggerpayload)
    {
        if(actor.graphType == FlowDirectorManager.GraphType.FLOWDIRECTOR)
        {
            directorManager.SendActorEventToScene(actor.actorID, triggerpayload);
        }
        else if(actor.graphType == FlowDirectorManager.GraphType.FLOWGRAPH)
        {
            if (!(actor is FlowDirectorManager.PuzzleReferenceFlowGraph))
                return;
            FlowDirectorManager.PuzzleReferenceFlowGraph flowGraphActor = (FlowDirectorManager.PuzzleReferenceFlowGraph)actor;
            directorManager.SendActorEventToScene(flowGraphActor.flowGraphInstanceUID,flowGraphActor.actorID, triggerpayload);
        }
    }
}
