/*
 * Flow-graph node that relays gameplay menu packets into the graph, firing OnUserTriggerExit when
 * the user triggers a menu exit while listening is on.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [NodeTint("#a1cbff")]
    public class MenuEvents : FD_BaseNode
    {
        [Input] public DataValue ListeningStatus;
        [Output] public FlowPort OnUserTriggerExit;

        protected override void Init()
        {
            base.Init();
        }

        public override void EventReceivedFromGame(object o)
        {
            // With inputs disabled every payload is dropped here, before its type or
            // ListeningStatus is looked at, so a disabled node never fires.
            if (!enabledInputs)
            {
                return;
            }

            // Payloads of any other type fall through with no effect.
            if (o is GameplayMenuManager.MenuManagerActionPacket packet)
            {
                // An unconnected ListeningStatus counts as listening. Only OnUserTriggerExitMenu actions
                // fire OnUserTriggerExit.
                bool isListening = true;
                DataValue data = GetInputValue<DataValue>("ListeningStatus");
                if (data != null)
                {
                    isListening = data.Get<bool>();
                }

                if (isListening && packet.actionType == GameplayMenuManager.MenuManagerActionPacket.ActionTypes.OnUserTriggerExitMenu)
                {
                    SendEventToNodePort("OnUserTriggerExit");
                }
            }
        }
    }
}
