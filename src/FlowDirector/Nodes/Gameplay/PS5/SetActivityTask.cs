/*
 * Declares a node with a taskID field and an inputEvent flow input; an event arriving on that
 * input leads to no further action and no output.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.PS5
{
    [NodeTint("#f3ffcf")]

    public class SetActivityTask : FD_BaseNode
    {
        public string taskID;

        [Node.Input]
        public FlowPort inputEvent;

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "inputEvent":
                    {
                        break;
                    }
            }
        }
    }
}
