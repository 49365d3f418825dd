/*
 * Graph node that forwards flow to the final boss panel actor and routes its answers back into the
 * flow. A ButtonPressed or ResetPanel input sends a Packet with this node's uid and the matching
 * action to the actor on the Panel port. A reply is accepted only when its nodeID equals this uid;
 * PanelCompleted fires OnPanelDone and WrongTiming fires OnPanelWrong.
 */
using UnityEngine;
using XNode;
using FlowDirector.Ports;
using FlowDirector.Data;



namespace FlowDirector.Nodes.ActorController
{
  [NodeTint("#000000")]
  public class ActorFinalBossPanel : FlowDirector.Nodes.Internal.FD_BaseNode
  {
    
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public ActorPort Panel;
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort ButtonPressed;
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort ResetPanel;

    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnPanelDone; 
    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnPanelWrong; 

    protected override void EventOnPortReceived(string nodePortName)
    {
      Debug.Log("actor panel event por received uuid: " + uid);
      
      var p = new Packet();
      var panel = GetInputValue<ActorPort>("Panel");

      // Without an actor on the Panel input nothing is sent and no output fires.
      if(panel == null)
      {
        Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
        return;
      }
    
      // The actor copies this id into its reply, which lets the reply be matched to this node.
      p.nodeID = uid;
      if(string.Equals(nodePortName, "ButtonPressed"))
      {
        Debug.Log("send package button pressed to actor");
        p.panelAction = Packet.PanelAction.ButtonPressed;
        SendEventToExternalActor(panel.actorID, p);
      }
      if(string.Equals(nodePortName, "ResetPanel"))
      {
        Debug.Log("send package reset panel to actor");
        p.panelAction = Packet.PanelAction.ResetPanel;
        SendEventToExternalActor(panel.actorID, p);
      }
    }

    public override void OnExternalActorEvent(string actorId, object o)
    {
      base.OnExternalActorEvent(actorId, o);

      var newPayload = o as Packet;
      
      // Replies meant for other nodes sharing the actor are ignored.
      if ((o is Packet) && string.Equals(uid, newPayload.nodeID) )
      {
        Debug.Log("combination received: " + newPayload.response);
        if(newPayload.response == Packet.Response.PanelCompleted)
        {
          SendEventToNodePort("OnPanelDone");
        }
        if(newPayload.response == Packet.Response.WrongTiming)
        {
          SendEventToNodePort("OnPanelWrong");
        }
        
      }
    }

    public class Packet
    {
      public string nodeID;
      public PanelAction panelAction;
      public Response response;


      public enum PanelAction
      {
        ButtonPressed,
        ResetPanel
      }

      /// <summary>
      /// ButtonOnTime fires no output in this node.
      /// </summary>
      public enum Response
      {
        ButtonOnTime,
        PanelCompleted,
        WrongTiming
      }
    }
  }
}
