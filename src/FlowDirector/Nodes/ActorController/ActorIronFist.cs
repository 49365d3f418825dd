/*
 * Graph node that forwards each KnockReceived flow to the iron fist actor and branches on its
 * answer. The packet carries this node's uid, and the actor replies with the same id and
 * SequenceCorrect set. Only replies whose nodeID matches the uid are handled, firing
 * CombinationCorrect when true and CombinationIncorrect otherwise.
 */
using XNode;
using UnityEngine;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;



namespace FlowDirector.Nodes.ActorController
{
  [NodeTint("#000000")]
  public class ActorIronFist : FlowDirector.Nodes.Internal.FD_BaseNode
  {
    //actors
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public ActorPort ActorSelected;
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort KnockReceived;

    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort CombinationCorrect; 
    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort CombinationIncorrect; 

    protected override void EventOnPortReceived(string nodePortName)
    {
      var p = new Packet();
      var actor = GetInputValue<ActorPort>("ActorSelected");

      if(actor == null)
      {
        Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
        return;
      }
    
      if(string.Equals(nodePortName, "KnockReceived"))
      {
        p.nodeID = uid;
        // The actor does not read this value; it builds a new packet for its reply.
        p.SequenceCorrect = false;
        SendEventToExternalActor(actor.actorID, p);
      }
    }

    public override void OnExternalActorEvent(string actorId, object o)
    {
      base.OnExternalActorEvent(actorId, o);

      var newPayload = o as Packet;
      if ((o is Packet) && string.Equals(uid, newPayload.nodeID) )
      {
        Debug.Log("Node| receiving packet from iron fist actor string comp: " + string.Equals(uid, newPayload.nodeID) );
        if(newPayload.SequenceCorrect)
        {
          SendEventToNodePort("CombinationCorrect");
        }
        else
        {
          SendEventToNodePort("CombinationIncorrect");
        }
      }
    }

    public class Packet
    {
      public string nodeID;
      public bool SequenceCorrect;

    }

    public interface INodePacket_SetDirectorInput
    {
      bool? InputEnabled();
    }

  }
}
