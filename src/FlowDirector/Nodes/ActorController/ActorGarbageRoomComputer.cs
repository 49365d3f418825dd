/*
 * Graph node that drives the garbage room computer actor from disk events and turns its results
 * into flow and data. DiskInserted sends the DiskLocked input with the WriteNewCode state, and
 * DiskEjected sends InsertDisk, each stamped with this node's uid. A reply carrying this uid with
 * state Done stores the typed text as a string DataValue and fires WriteDone, while Error fires
 * DiskError. GetValue serves that stored value to data reads.
 */
using UnityEngine;
using XNode;
using FlowDirector.Nodes;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;


namespace FlowDirector.Nodes.ActorController
{
  [NodeTint("#000000")]
  public class ActorGarbageRoomComputer : FlowDirector.Nodes.Internal.FD_BaseNode
  {
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public ActorPort Computer;
    //nodes received
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort DiskInserted;
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort DiskEjected;
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue DiskLocked;
    [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue CurrentState;

    //data values
    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public DataValue newState;
    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public DataValue DiskData;

    //output flows
    
    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort SetNewState; 
    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort WriteDone; 
    [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort DiskError;

    /// <summary>
    /// Holds the last written disk text; null until the first Done reply, and not saved with the
    /// graph.
    /// </summary>
    [System.NonSerialized] private DataValue newDiskDataValue;

    protected override void EventOnPortReceived(string nodePortName)
    {
      var p = new Packet();
      var computer = GetInputValue<ActorPort>("Computer");

      if(computer == null)
      {
        Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
        return;
      }
    
      p.nodeID = uid;
      p.DiskData = "";

      if(string.Equals(nodePortName, "DiskInserted"))
      {
        
        // The lock state is read at insertion time and sent with the packet.
        p.diskLocked = GetInputValue<DataValue>("DiskLocked").Get<bool>();
        p.currentState = "WriteNewCode";
        
        
      }
      if(string.Equals(nodePortName, "DiskEjected"))
      {
        p.currentState = "InsertDisk";  
      }
      
      // A packet from any other port carries a null currentState, which matches no case in the
      // actor's SetState.
      SendEventToExternalActor(computer.actorID, p);
    }

    public override void OnExternalActorEvent(string actorId, object o)
    {
      base.OnExternalActorEvent(actorId, o);

      var newPayload = o as Packet;
      if ((o is Packet) && string.Equals(uid, newPayload.nodeID) )
      {
        
        if(newPayload.currentState == "Done")
        {
          // Stored before WriteDone fires, so nodes reading DiskData in that flow see the new
          // text.
          newDiskDataValue = new DataValue();
          newDiskDataValue.type = DataType.STRING;
          newDiskDataValue.Set<string>(newPayload.DiskData);
          SendEventToNodePort("WriteDone");
        }
        if(newPayload.currentState == "Error")
        {
          SendEventToNodePort("DiskError");
        }
        
      }
    }
    public class Packet
    {
      public string nodeID;
      public bool diskInserted;
      public bool diskLocked;
      public string DiskData;
      public string currentState;
       
    }

    public override object GetValue(NodePort port)
    {
      if(string.Equals(port.fieldName, "DiskData"))
        {
          return newDiskDataValue;
        }

        // Both output data ports return the same stored disk text.
        if(string.Equals(port.fieldName, "newState"))
        {
          return newDiskDataValue;
        }
      return null;
    }
  }
}
