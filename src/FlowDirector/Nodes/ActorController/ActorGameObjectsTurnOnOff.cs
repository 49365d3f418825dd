/*
 * Graph node that, on the FlowChangeState input, sends its active flag to the selected actor,
 * which switches its objects on or off, and then continues the flow through OnItemsTurned.
 */
using UnityEngine;
using XNode;
using FlowDirector.Ports;
using FlowDirector.Data;



namespace FlowDirector.Nodes.ActorController
{
  [NodeTint("#ffa3ad")]
  public class ActorGameObjectsTurnOnOff : FlowDirector.Nodes.Internal.FD_BaseNode
  {
    //the input and output flows

    
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public ActorPort ActorSelected;
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort FlowChangeState;
    public bool active;
    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnItemsTurned; 

    protected override void Init()
    {
      base.Init();
    }

    protected override void EventOnPortReceived(string nodePortName)
    {
      var p = new Packet();
      var actor = GetInputValue<ActorPort>("ActorSelected");

      // A missing actor ends the flow here silently: no packet is sent and OnItemsTurned does not
      // fire.
      if(actor == null)
      {
        return;
      }
    
      if(string.Equals(nodePortName, "FlowChangeState"))
      {
        p.active = active;
        SendEventToExternalActor(actor.actorID, p);
      }

      // Fires on any input port once an actor is connected; nothing comes back from the actor
      // first.
      SendEventToNodePort("OnItemsTurned");

    }

    public class Packet
    {
      public bool active;
    }

    
  }
}
