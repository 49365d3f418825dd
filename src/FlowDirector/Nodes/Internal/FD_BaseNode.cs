/*
 * Base class for flow graph nodes; it links each node to the connector of its owning graph and
 * forwards game, actor and puzzle-data calls to it. Init casts the node's graph to
 * FD_Graph_BaseGraph and caches its connector. Every property and helper then reads through that
 * connector, so Init, run directly or via OnStart, must happen before any of them. The
 * Update...UsedByNode helpers record which node uses which actor or data, defaulting to this
 * node's own uid. Subclasses override the virtual hooks to react to external events.
 */
using UnityEngine;
using XNode;
using FlowDirector.Ports;
using FlowDirector.Data;
using FlowDirector.Graph;
using System;

namespace FlowDirector.Nodes.Internal{
  public class FD_BaseNode : XNode.Node
  {
    
    protected FD_Graph_BaseGraph baseGraph;
    private GraphConnector graphConnector;

    public bool currentIsMainPuzzle{
      get{
        return graphConnector.isMainPuzzle;
      }
    }

    public bool enabledInputs
    {
      get{
        return graphConnector.enabledInputs;
      }
    }
    
    public GameObject gameObject{
      get{
       return graphConnector.m_connectedFlowDirector.gameObject;
      }
    }
    
    protected override void Init()
    {
      base.Init();
      // The graph must be an FD_Graph_BaseGraph; otherwise the cast yields null and reading its
      // connector throws.
      baseGraph = graph as FD_Graph_BaseGraph;
      graphConnector = baseGraph.connector;
    }

    
    public void OnStart()
    {
      // Lets code outside the class run the protected Init, which caches the graph and connector.
      Init();
    }


    public virtual void OnExternalActorEvent(string actorId ,System.Object o){
    }


    public virtual void EventReceivedFromGame(System.Object o)
    {
    }

    public virtual void OnPuzzleDataChangeEvent(string dataUID,DataValue data){
      
    }


    protected void SendEventToExternalActor(string actorID,System.Object payload){
      graphConnector.SendEventToExternalActor(actorID,payload);
    }

    /// <summary>
    /// The node's own uid is passed along with the packet, and the connector's reply is returned to
    /// the caller.
    /// </summary>
    protected SceneActorPacketSync SendEventToSceneActorSync(SceneActorPacketSync actorPacketSync){
      return graphConnector.SendEnventToSceneActorSync(actorPacketSync,uid);
    }
    
    public void SendEventToGame(object payload)
    {
      graphConnector.SendEventToGame(uid,payload);
    }

    public void UpdateActorUsedOnNode(string actorUID, string nodeUIDUsingActor =null)
    {
      // A null or empty node uid means the caller is recording usage for this node itself.
      if (String.IsNullOrEmpty(nodeUIDUsingActor))
      {
        nodeUIDUsingActor = uid;
      }      
      graphConnector.UpdateActorUsedOnNode(nodeUIDUsingActor,actorUID);
    }
    
    
    public void UpdateExternalPuzzleDataUsedByNode(string dataUID, string nodeUsingDataUID =null)
    {
      if (String.IsNullOrEmpty(nodeUsingDataUID))
      {
        nodeUsingDataUID = uid;
      }      
      graphConnector.UpdateExternalPuzzleDataUsedByNode(nodeUsingDataUID,dataUID);
    }
    
    public void UpdatePuzzleDataUsedByNode(string dataUID, string nodeUsingDataUID =null)
    {
      if (String.IsNullOrEmpty(nodeUsingDataUID))
      {
        nodeUsingDataUID = uid;
      }      
      graphConnector.UpdatePuzzleDataUsedByNode(nodeUsingDataUID,dataUID);
    }

    public void TriggerPuzzleExit()
    {
      graphConnector.PuzzleExitEvent();
    }

    public DataValue PuzzleDataGet(string dataUID)
    {
      return graphConnector.PuzzleDataGet( dataUID);
    }
    
    public void PuzzleDataSet(string dataUID,DataValue dataToSet)
    {
      graphConnector.PuzzleDataSet( dataUID,dataToSet);
    }

    public override void OnCloneNodeReady()
    {
      base.OnCloneNodeReady();
    }
    
    protected object SendQueryToGame(object pk)
    {
        return graphConnector.SendQueryToGame(pk);
    }


    /// <summary>
    /// Only for actors triggers , when the actor has produced an event that should trigger this node
    /// </summary>
    /// <param name="actorId"></param>
    public virtual void OnActivateEvent(string actorId)
    {
    }
  }
}
