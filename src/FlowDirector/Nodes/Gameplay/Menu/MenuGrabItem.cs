/*
 * Turns an incoming flow signal into a request that opens the gameplay menu in grab-object mode
 * for one item, then resumes the flow once the game reports that the grab is done.
 * EventOnPortReceived builds a GrabItemPacket, and when inputs are enabled it first sends a packet
 * that switches player input off. OnExternalActorEvent waits for a GrabItemPacket to come back,
 * switches input on again if this node switched it off, and fires OnGrabItemEnd. The flag
 * m_inputsDisabledByNode is the only state the two calls share.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using System;
using TMPro;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [Node.NodeTint("#a1cbff")]
    public class MenuGrabItem : FD_BaseNode
    {
        [Node.Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple, Node.TypeConstraint.None, false)] public XNode.FlowPort FlowChangeState;
        [Node.Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple, Node.TypeConstraint.None, false)] public DataValue ItemID;
        [Node.Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple, false)] public XNode.FlowPort OnGrabItemEnd;

        /// <summary>
        /// Decides which packet field gets the item id: itemOnSceneID when true, itemID when false,
        /// and the other field stays unset.
        /// </summary>
        public bool IsLinkedSceneItem;
        public bool AutoSaveItem;
        bool m_inputsDisabledByNode = false;
        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (string.Equals(nodePortName, "FlowChangeState"))
            {
                GrabItemPacket packet = new GrabItemPacket();

                // If the fetched DataValue is null, the null-conditional gives a null id instead
                // of throwing.
                string itemId = this.GetInputValue<DataValue>("ItemID", this.ItemID)?.Get<string>();
                if (IsLinkedSceneItem)
                {
                    packet.itemOnSceneID = itemId;
                }
                else
                {
                    packet.itemID = itemId;
                }

                packet.autoAddItem = this.AutoSaveItem;
                packet.menuState = GameplayMenuManager.GameplayMenuState.GrabObject;
                packet.Open = true;

                // Input is switched off before the menu packet is sent, and the flag records it so
                // that the reply handler only turns back on what this node turned off.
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
            // Any GrabItemPacket that comes back counts as the end of the grab; other event
            // objects only reach the base handler.
            if (o is GrabItemPacket)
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

        public class GrabItemPacket : OpenMenu.Packet
        {
            public string itemID;
            public string itemOnSceneID;
            public Action OnUserGetItem;
            public bool autoAddItem;
            public bool forceOpenGrabbedItemOnInventory;

        }


    }
}
