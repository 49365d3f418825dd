/*
 * Flow-graph node that asks the game to set the model state: a pulse on FlowInput sends a Packet
 * carrying valueToSet, and when a Packet comes back from an actor the node fires
 * FlowOutputOnReady.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Player
{
    [NodeTint("#ffa3ad")]
    public class Gameplay_Player_EnableModel : FD_BaseNode
    {
        [Input] public bool valueToSet;
        [Input] public FlowPort FlowInput;
        [Output] public FlowPort FlowOutputOnReady;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Packet p = new Packet();
            // Uses the connected input's value, falling back to the valueToSet field when nothing
            // is connected.
            p.modelStateToSet = GetInputValue("valueToSet", valueToSet);
            
            switch (nodePortName)
            {
                case "FlowInput":
                    SendEventToGame(p);
                    break;
            }
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            switch (o)
            {
                // The actor ID is not checked, so a Packet from any actor continues the flow.
                case Packet a:
                    SendEventToNodePort("FlowOutputOnReady");
                    break;
            }
        }

        public class Packet
        {
            public bool modelStateToSet;
        }
    }
}
