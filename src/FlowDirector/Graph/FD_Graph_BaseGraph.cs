using System;
using System.Collections.Generic;
using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

/// <summary>
/// Graph of a puzzle or of a reusable flow graph. Every node added, removed or copied is
/// registered on the graph's connector, which carries all traffic between the nodes and the scene.
/// </summary>
public class FD_Graph_BaseGraph : NodeGraph
{
    public GraphConnector connector = new GraphConnector();

    #region Nodes
    public override Node AddNode(Type type)
    {
        Node node = base.AddNode(type);
        connector.AddNode(node.uid, node);
        return node;
    }

    /// <summary>
    /// The node is told and disconnected while the connector still knows it, then unregistered.
    /// </summary>
    public override void RemoveNode(Node node)
    {
        string nodeUid = node.uid;
        base.RemoveNode(node);
        connector.RemoveNode(nodeUid);
    }

    /// <summary>
    /// The copy gets a new uid; it is registered before it is told it is ready, so it can register
    /// its own selections under that uid.
    /// </summary>
    public override Node CopyNode(Node original)
    {
        Node node = base.CopyNode(original);
        connector.CopyNode(original.uid, node.uid, node);
        node.OnCloneNodeReady();
        return node;
    }
    #endregion

    #region Play
    /// <summary>
    /// Setup of a scene puzzle when the scene starts.
    /// </summary>
    public void OnPlayStartSetup(FlowDirectorManager flowDirectorManager)
    {
        connector.OnPlayStartSetup(flowDirectorManager);
        StartNodes();
    }

    /// <summary>
    /// Setup of a flow graph instance (a clone) with the data of its scene connection.
    /// </summary>
    public void OnStart(FlowDirectorManager flowDirectorManager, FlowDirectorUnityDB.FgConnectionConsolidated flowGraphData)
    {
        connector.OnPlayStartSetup(flowDirectorManager, flowGraphData);
        StartNodes();
    }

    private void StartNodes()
    {
        foreach (Node node in nodes)
        {
            (node as FD_BaseNode)?.OnStart();
        }
    }

    /// <summary>
    /// A copy of the graph for one flow graph instance. Nodes keep their uids, so the connector's
    /// maps, all keyed by node uid, stay valid for the copy.
    /// </summary>
    public FD_Graph_BaseGraph Clone()
    {
        FD_Graph_BaseGraph clone = (FD_Graph_BaseGraph)Copy();
        clone.connector = connector.Clone(clone.nodes);
        if (clone.connector == null)
        {
            return null;
        }

        // The nodes read the connector in Init, so they look again now that the clone has its own.
        clone.StartNodes();
        foreach (Node node in clone.nodes)
        {
            node.OnCloneNodeReady();
        }
        return clone;
    }

    /// <summary>
    /// An actor of the scene sent an event. In a flow graph the scene's actor id is first
    /// translated to the id the graph uses; an actor with no translation is dropped.
    /// </summary>
    public void TriggerActorEvent(string actorId, object payload)
    {
        if (connector.isFlowGraph)
        {
            if (connector.flowGraphActorTranslation == null || string.IsNullOrEmpty(actorId) || !connector.flowGraphActorTranslation.ContainsKey(actorId))
            {
                Debug.LogError("Not found translation for actor uid: " + actorId + " on graph " + name);
                return;
            }
            actorId = connector.flowGraphActorTranslation[actorId];
        }
        connector.TriggerActorEvent(actorId, payload);
    }

    public void TriggerUpdateEvent()
    {
        connector.TriggerUpdate();
    }

    public bool ValidateGraph()
    {
        return connector.ValidateGraph();
    }
    #endregion
}
