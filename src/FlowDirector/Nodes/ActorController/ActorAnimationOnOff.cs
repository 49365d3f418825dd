/*
 * Flow-graph node that sends an on/off state to a selected scene actor. When a flow event reaches
 * FlowChangeState, it reads InputValue as a bool, fires OnStateChange downstream and sends a
 * Packet carrying that bool to the actor. AnimationState hands back the same input, read fresh on
 * each request.
 */
using FlowDirector;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{
	// Scriptable object node 
	public class ActorAnimationOnOff : FD_BaseNode
	{

	    #region Ports

	        // val ports
	        [Input] public ActorPort ActorSelected;
	        [Input] public FlowPort FlowChangeState;
	        [Input] public DataValue InputValue;
	        
	        // event ports
	        [Output] public FlowPort OnStateChange;
	        
	        // return ports
	        [Output] public bool AnimationState;

		#endregion

        protected override void Init()
        {
            base.Init();
            
        }

        #region Methods
        
	        public override object GetValue(NodePort port)
	        {
		        switch (port.fieldName)
		        {
			        
			        // Nothing is cached, so a value read between flow events reflects the current
			        // input and not the last state sent.
			        case "AnimationState": return GetInputValue<DataValue>(nameof(InputValue)).Get<bool>();

			        default: return null;
		        }
	        }

	        protected override void EventOnPortReceived(string nodePortName)
	        {
		        Packet packet = new Packet();

		        // With no actor wired in, the event is dropped and OnStateChange does not fire.
		        var selectedActor = GetInputValue<ActorPort>("ActorSelected");
		        if (selectedActor == null)
			        return;
		        switch (nodePortName)
		        {
			        case "FlowChangeState":
				        bool stateChange = GetInputValue<DataValue>(nameof(InputValue)).Get<bool>();
				        
				        packet.state = stateChange;
						// Downstream nodes run before the actor gets the packet.
						SendEventToNodePort(nameof(OnStateChange));
				        SendEventToExternalActor(selectedActor.actorID,packet);
				        break;

		        }
	        }
        #endregion
        
        #region Packages

        /// <summary>
        /// The actor side reads only state; true picks its on look and false its off look.
        /// </summary>
        public class Packet
        {
	        public bool forceState;
	        public bool state;
        }

        #endregion

    }
}
