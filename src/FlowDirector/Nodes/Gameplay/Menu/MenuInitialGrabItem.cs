/*
 * Opens the gameplay menu in initial-grab mode for an item id typed on the node, and resumes the
 * flow when the player takes the item. The packet carries its own OnUserGetItem callback, which
 * feeds that same packet back into OnExternalActorEvent; that handler restores input and fires
 * OnGrabItemEnd.
 */
using FlowDirector.Nodes.Internal;
using System;
using TMPro;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [Node.NodeTint("#a1cbff")]
    public class MenuInitialGrabItem : FD_BaseNode
    {
        [Node.Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple, Node.TypeConstraint.None, false)] public XNode.FlowPort FlowChangeState;
        [Node.Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple, Node.TypeConstraint.None, false)] public string ItemID; 
        [Node.Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple, false)] public XNode.FlowPort OnGrabItemEnd;

        /// <summary>
        /// This field is private and has no SerializeField, so Unity does not serialize it, and
        /// every packet from this node asks for the item to be added automatically.
        /// </summary>
        bool AutoSaveItem = true;
        /// <summary>
        /// It starts as true, so the end handler turns input back on even when this node never
        /// turned it off.
        /// </summary>
        bool m_inputsDisabledByNode = true;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (string.Equals(nodePortName, "FlowChangeState"))
            {
                Packet packet = new Packet();
                packet.itemID = ItemID;
                packet.autoAddItem = AutoSaveItem;
                // The lambda captures the packet, so any code that invokes OnUserGetItem ends this
                // node's grab without holding a reference to the node; actorId is passed as null.
                packet.OnUserGetItem = () =>
                {
                    OnExternalActorEvent(null, packet);
                };
                packet.menuState = GameplayMenuManager.GameplayMenuState.GrabInitialObject;
                packet.Open = true;

                if (enabledInputs)
                {
                    m_inputsDisabledByNode = true;
                    SetInputs.Packet packetSetInput = new SetInputs.Packet();
                    packetSetInput.toSet = false;
                    SendEventToGame(packetSetInput);
                }

                SendEventToGame(packet);

            }
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {

            base.OnExternalActorEvent(actorId, o);
            if (o is Packet)
            {
                if (m_inputsDisabledByNode)
                {
                    SetInputs.Packet packetSetInput = new SetInputs.Packet();
                    packetSetInput.toSet = true;
                    SendEventToGame(packetSetInput);
                }
                SendEventToNodePort("OnGrabItemEnd");

            }

        }
        public class Packet : OpenMenu.Packet
        {
            public string itemID;
            public Action OnUserGetItem;
            public bool autoAddItem;

        }


    }
}
