/*
 * Flow graph node that opens or closes a gameplay menu. A signal on OpenMenuEvent or
 * CloseMenuEvent sends the game a Packet holding menuToOpen, with Open set to true or false. When
 * the game answers this node with any Packet, OnMenuReady fires.
 */
using FlowDirector.Nodes.Gameplay;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [NodeTint("#a1cbff")]
    public class OpenMenu : FD_BaseNode
    {
        /// <summary>
        /// Message passed to the game. menuState picks the menu and Open says whether to show or
        /// hide it.
        /// </summary>
        public class Packet
        {
            public GameplayMenuManager.GameplayMenuState menuState;
            public bool Open = false;


        }

        public GameplayMenuManager.GameplayMenuState menuToOpen;

         [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort OpenMenuEvent;
         [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort CloseMenuEvent;

        [Output] public FlowPort OnMenuReady;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            OpenMenu.Packet packet = new OpenMenu.Packet();
            packet.menuState = menuToOpen;
            
            // Port names other than the two inputs send nothing.
            switch(nodePortName)
            {
                case nameof(OpenMenuEvent):
                    packet.Open = true;

                    SendEventToGame(packet);
                    break;
                
                case nameof(CloseMenuEvent):
                    packet.Open = false;

                    SendEventToGame(packet);
                    break;
            }
                      
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            // The is-check also matches derived packets such as
            // ActorConversation.ConversationPacket.
            if(o is Packet)
            {
                SendEventToNodePort(nameof(OnMenuReady));
            }
        }
    }
}
