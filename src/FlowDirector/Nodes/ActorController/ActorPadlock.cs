/*
 * Flow-graph node that sets a padlock actor's combination and reports changes back. A flow event
 * on SetPadlockCombination sends the Combination string, the padlockActive flag and this node's
 * uid to the actor. Replies carrying the same uid are stored as a string DataValue that
 * ReturnedCombination exposes, and then OnCombinationChanged fires.
 */
using System;
using FlowDirector;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{
	// Scriptable object node 
	[NodeTint("#000000")]
	public class ActorPadlock : FD_BaseNode
	{
	    #region Ports

	        // val ports
	        [Input] public ActorPort Padlock;
		[Input] public FlowPort SetPadlockCombination;
		[Input] public DataValue Combination;
                [Output] public DataValue ReturnedCombination;

		// event ports
                [Output] public FlowPort OnCombinationChanged;
		
		[Input] public FlowPort SetPadlockState;
		/// <summary>
		/// Sent as PadLockActive; the actor locks its drums when this is false.
		/// </summary>
		public bool padlockActive;

		#endregion

		protected override void Init()
        {
            base.Init();
        }

        #region Methods

		/// <summary>
		/// Kept out of serialization, so it holds only the latest reply during a run.
		/// </summary>
		[NonSerialized]
		DataValue newDataValue;

		protected override void EventOnPortReceived(string nodePortName)
        {
	        Packet packet = new Packet();

	        var selectedActor = GetInputValue<ActorPort>("Padlock");
	        if (selectedActor == null)
	        {
		        UnityEngine.Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
		        return;
	        }

	        if (string.Equals(nodePortName, "SetPadlockCombination"))
	        {
		        // The uid travels with the packet so the reply can be matched in
		        // OnExternalActorEvent.
		        packet.nodeID = uid;
		        // Each character is read by the actor as one drum digit, so "0421" sets four drums
		        // to 0, 4, 2 and 1.
		        packet.Combination = GetInputValue<DataValue>("Combination").Get<string>();
		        packet.PadLockActive = padlockActive;
		        SendEventToExternalActor(selectedActor.actorID, packet);
	        }
        }


        public override void OnExternalActorEvent(string actorId, object o)
        {
	        base.OnExternalActorEvent(actorId, o);

	        Packet packet = o as Packet;
	        
	        // Replies from other nodes talking to the same actor carry a different nodeID and are
	        // ignored.
	        if (o is Packet && string.Equals(uid, packet.nodeID))
	        {
		        newDataValue = new DataValue();
		        newDataValue.type = DataType.STRING;
		        newDataValue.Set<string>(packet.Combination);

                SendEventToNodePort("OnCombinationChanged");
	        }
        }


        public override object GetValue(NodePort port)
        {
	        switch (port.fieldName)
	        {
		        // Null until the first matching reply arrives.
		        case "ReturnedCombination": return newDataValue;
                default:
			        return null;
	        }
        }
        #endregion

        #region Packages

        public class Packet
        {
	        public string nodeID;
	        public string Combination;
	        public bool PadLockActive;
        }

        #endregion
    }
}
