/*
 * Provides a node that, on SetPuzzleInput, sends a Packet with the ToSet and BlockGlobalInputs
 * settings to the game and then fires OnValueSet. Because of that order, nodes after OnValueSet
 * run only after SendEventToGame has returned.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Time;
using FlowDirector.Ports;
using XNode;

namespace FlowDirector.Nodes.Internal
{
    public class SetInputs : FD_BaseNode
    {
        [Input] public FlowPort SetPuzzleInput;
        public bool ToSet = true;
        public bool BlockGlobalInputs;
        [Output] public FlowPort OnValueSet;
        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case nameof(SetPuzzleInput):
                    var packet = new Packet
                    {
                        toSet = ToSet,
                        BlockGlobalInputs = BlockGlobalInputs
                    };

                    SendEventToGame(packet);
                    SendEventToNodePort("OnValueSet");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A plain carrier for the two settings, created fresh for each event.
        /// </summary>
        public class Packet
        {
            public bool toSet;
            public bool BlockGlobalInputs;
        }
    }
}
