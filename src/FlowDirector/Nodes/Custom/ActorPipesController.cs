/*
 * Flow-graph node that drives a pipes-and-valves puzzle actor. OnSetup sends the valve positions
 * string and the state of each of seven plugs. Each PlugNClick sends that plug's state. The actor
 * replies with its current valve string and a completed flag. Replies carrying this node's uid are
 * stored in two DataValues, exposed through AllPositionsCorrect and ValvesPositionsUpdated, and
 * then OnPositionsUpdated fires.
 */
using System;
using FlowDirector;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
{
	// Scriptable object node 
	[NodeTint("#000000")]
	public class ActorPipesController : FD_BaseNode
	{
	    #region Ports

	        // val ports
	        [Input] public ActorPort PipesController;

		[Input] public FlowPort OnSetup;
		[Input] public FlowPort OnPuzzleStart;

		[Input] public FlowPort Plug0Click;
		/// <summary>
		/// Read as a bool: true maps to Blocking, false to Idle.
		/// </summary>
		[Input] public DataValue Plug0InSlot;

		[Input] public FlowPort Plug1Click;
		[Input] public DataValue Plug1InSlot;

		[Input] public FlowPort Plug2Click;
		[Input] public DataValue Plug2InSlot;

		[Input] public FlowPort Plug3Click;
		[Input] public DataValue Plug3InSlot;

		[Input] public FlowPort Plug4Click;
		[Input] public DataValue Plug4InSlot;

		[Input] public FlowPort Plug5Click;
		[Input] public DataValue Plug5InSlot;

		[Input] public FlowPort Plug6Click;
		[Input] public DataValue Plug6InSlot;

		/// <summary>
		/// One character per valve; the actor reads '0' as horizontal and any other character as
		/// vertical.
		/// </summary>
		[Input] public DataValue ValvesPositions;

		// event ports
		[Output] public FlowPort OnPositionsUpdated;
		[Output] public DataValue AllPositionsCorrect;
		[Output] public DataValue ValvesPositionsUpdated;
	   
		[Output] public FlowPort OnPlugInSlot;
		

		#endregion

		protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Both reply values are kept out of serialization and stay null until the actor first
        /// answers.
        /// </summary>
        [NonSerialized]
        DataValue correctPositions;

        [NonSerialized]
        DataValue valvesPositionsUpdated;


        #region Methods

        protected override void EventOnPortReceived(string nodePortName)
        {
	        Packet packet = new Packet();

	        var selectedActor = GetInputValue<ActorPort>("PipesController");
	        if (selectedActor == null)
	        {
		        UnityEngine.Debug.LogWarning("Actor not added!, please make sure an actor selection node is attached");
		        return;
	        }
	        // Stamped before any branch so every packet, the setup one included, can be matched
	        // when the actor replies.
	        packet.nodeID = uid; 

			if (string.Equals(nodePortName, "OnSetup"))
			{
				packet.setupPacket = true;
				packet.valvesPositions = GetValvesPositions("ValvesPositions");

				// Each pass overwrites plugIndex and newState on the same packet and sends it, so
				// the actor receives seven setup packets. It applies each plug state at normalized
				// time 1, and it only lays out the valves on the first one.
				for (int i = 0; i < 7; i++)
				{
					var paramName = "Plug" + i.ToString() + "InSlot";
					ManageClickonPlugListener(packet, i, paramName);
					SendEventToExternalActor(selectedActor.actorID, packet);
				}
				
				return;
			}

			// Only logs; control falls through to the send at the end with plugIndex still -1,
			// which the actor skips for plugs but still answers.
			if (string.Equals(nodePortName, "OnPuzzleStart"))
			{
				Debug.Log("sending combination to pipeline machine actor");
			}

			// Only one of these names can match, so at most one plug is described per event.
			if (string.Equals(nodePortName, "Plug0Click"))
			{
				ManageClickonPlugListener(packet, 0, "Plug0InSlot");
			}
			if (string.Equals(nodePortName, "Plug1Click"))
			{
				ManageClickonPlugListener(packet, 1, "Plug1InSlot");
			}
			if (string.Equals(nodePortName, "Plug2Click"))
			{
				ManageClickonPlugListener(packet, 2, "Plug2InSlot");
			}
			if (string.Equals(nodePortName, "Plug3Click"))
			{
				ManageClickonPlugListener(packet, 3, "Plug3InSlot");
			}

			if (string.Equals(nodePortName, "Plug4Click"))
			{
				ManageClickonPlugListener(packet, 4, "Plug4InSlot");
			}
			if (string.Equals(nodePortName, "Plug5Click"))
			{
				ManageClickonPlugListener(packet, 5, "Plug5InSlot");
			}
			if (string.Equals(nodePortName, "Plug6Click"))
			{
				ManageClickonPlugListener(packet, 6, "Plug6InSlot");
			}
			Debug.Log("sending event with plug index: "+packet.plugIndex.ToString());
			SendEventToExternalActor(selectedActor.actorID, packet);
        }

        /// <summary>
        /// Fills one plug's index and state into the packet and, outside setup, fires OnPlugInSlot
        /// when the slot input reads false.
        /// </summary>
        private void ManageClickonPlugListener(Packet packet, int plugIndex, string plugSlotVariableName)
		{
	        var plugInSlot = GetPlugStateFromDataValue(plugSlotVariableName);
			if(!plugInSlot && !packet.setupPacket)
				SendEventToNodePort(nameof(OnPlugInSlot));
			packet.newState = GetPlugState(plugInSlot);
			packet.plugIndex = plugIndex;
        }

        private bool GetPlugStateFromDataValue(string boolName)
		{
			return GetInputValue<DataValue>(boolName).Get<bool>();
        }

		private string GetValvesPositions(string stringName)
		{
			return GetInputValue<DataValue>(stringName).Get<string>();
		}

		private PipePlug.PlugState GetPlugState(bool plugInSlot)
		{
			if (plugInSlot)
				return PipePlug.PlugState.Blocking;
			return PipePlug.PlugState.Idle;
		}

        //CLICK EVENT FROM EXTERNAL ACTOR
        public override void OnExternalActorEvent(string actorId, object o)
         {
             base.OnExternalActorEvent(actorId, o);
 
             Packet packet = o as Packet;
             
             // The uid check keeps replies meant for other nodes sharing this actor from
             // overwriting these values.
             if (o is Packet && string.Equals(uid, packet.nodeID))
             {
				correctPositions = new DataValue();
				correctPositions.type = DataType.BOOL;
				correctPositions.Set<bool>(packet.completed);

				valvesPositionsUpdated = new DataValue();
				valvesPositionsUpdated.type = DataType.STRING;
				valvesPositionsUpdated.Set<string>(packet.valvesPositions);

				SendEventToNodePort("OnPositionsUpdated");
             }
         }

        public override object GetValue(NodePort port)
        {
	        switch (port.fieldName)
	        {
		        // Returns the values stored by the last matching reply, or null before any has
		        // arrived.
		        case nameof(AllPositionsCorrect): return correctPositions;
		        case nameof(ValvesPositionsUpdated): return valvesPositionsUpdated;
                default:
			        return null;
	        }
        }
        #endregion

        #region Packages

        public class Packet
        {
	        public string nodeID;
	        public bool setupPacket;
	        public bool completed;
	        public PipePlug.PlugState newState;
	        /// <summary>
	        /// -1 marks no plug; the actor changes a plug only for indices above -1.
	        /// </summary>
	        public int plugIndex = -1;
	        /// <summary>
	        /// Default valve string of eight zeros; setup packets replace it with the
	        /// ValvesPositions input.
	        /// </summary>
	        public string valvesPositions = "00000000";
        }


        #endregion
    }
}
