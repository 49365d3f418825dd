/*
 * Flow graph node that starts a conversation. A signal on FlowChangeState sends the game a
 * ConversationPacket with conversationId, which asks for the Commentary menu state to open. When
 * the game later reports a ConversationPacket back to this node, the node fires
 * OnConversationFinished.
 */
using UnityEngine;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [XNode.Node.NodeTint("#a1cbff")]
    public class ActorConversation : FlowDirector.Nodes.Internal.FD_BaseNode
    {
        [XNode.Node.Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public XNode.FlowPort FlowChangeState;

        [XNode.Node.Output] public XNode.FlowPort OnConversationFinished;

        /// <summary>
        /// Derives from OpenMenu.Packet, so it carries menuState and Open along with the
        /// conversation id.
        /// </summary>
        public class ConversationPacket : OpenMenu.Packet
        {
            public string ConversationId;
            public System.Action OnConversationDone;

        }

        public string conversationId;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            ConversationPacket packet = new ConversationPacket();
            
            // Signals on any other port name are ignored.
            if (string.Equals(nodePortName, nameof(FlowChangeState)))
            {
                packet.ConversationId = conversationId;
                packet.menuState = GameplayMenuManager.GameplayMenuState.Commentary;
                packet.Open = true;

                SendEventToGame(packet);
            }
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);
            // Only a ConversationPacket, including a derived type, triggers the finished output;
            // other payloads only reach the base handler.
            if(o is ConversationPacket)
            {
                SendEventToNodePort(nameof(OnConversationFinished));
            }
        }
    }
}
