/*
 * Turns a pulse on TriggerPuzzleExit into a call to the inherited TriggerPuzzleExit; the node has
 * no outputs.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    [NodeTint("#ff0000")]
    public class PuzzleExitEvent : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort TriggerPuzzleExit;

        protected override void Init()
        {
            base.Init();
        }
        public override object GetValue(NodePort port)
        {
            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            // Only a pulse on this exact input triggers the exit; any other port name does
            // nothing.
            if (string.Equals(nameof(TriggerPuzzleExit), nodePortName))
            {
                TriggerPuzzleExit();
            }
        }
    }
}
