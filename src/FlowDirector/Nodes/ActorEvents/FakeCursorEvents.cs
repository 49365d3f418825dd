/*
 * A flow node that reacts to fake-cursor packets from one selected actor. While inputs are
 * enabled, a click stores the grabbed item ID as ClickData and keeps the mouse data for
 * LastMouseUsedData, then fires OnActorPressed. Enter and exit send an in or out pointer-helper
 * packet with helperPointerType to the game, but only when pointerHelperEnabled is set. GetValue
 * hands the stored click values to connected nodes. Events are ignored unless currentIsMainPuzzle
 * is true.
 */
using System;
using FlowDirector.Data;
using FlowDirector.Nodes.Gameplay.Menu;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    [Node.NodeTint("#9c51cf")]
    public class FakeCursorEvents : Internal.FD_BaseNode
    {
        public class Packet
        {
            public enum EventType
            {
                None,
                OnClickDown,
                OnMouseEnter,
                OnMouseExit
            }

            public EventType eventTriggered;
            public MouseData data;
        }

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public Ports.ActorPort Actor;

        [Node.OutputAttribute(ShowBackingValue.Never, ConnectionType.Multiple)]
        public XNode.FlowPort OnActorPressed;
        
        [Node.Output] public DataValue ClickData;
        [Node.Output] public MenuMouseData LastMouseUsedData;

        /// <summary>
        /// The stored click values exist only at runtime and are not serialized with the graph.
        /// </summary>
        [NonSerialized]
        private DataValue lastClickData;

        [NonSerialized]
        private MouseData lastMouseData;

        public GameplayMenuFakeCursor.PointerType helperPointerType = GameplayMenuFakeCursor.PointerType.Magnify;
        public bool pointerHelperEnabled = true;

        protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// LastMouseUsedData is wrapped in a new MenuMouseData on each read. Before any click, both
        /// outputs return null, as does any other port.
        /// </summary>
        public override object GetValue(NodePort port)
        {
            switch (port.fieldName)
            {
                case nameof(LastMouseUsedData):
                    if (lastMouseData != null)
                        return new MenuMouseData(lastMouseData);
                    break;
                case nameof(ClickData):
                    return lastClickData;
            }

            return null;
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            // When this graph is not the main puzzle, events of every type are dropped, including
            // hover packets.
            if (!currentIsMainPuzzle)
                return;

            Ports.ActorPort currentPort = GetInputValue<Ports.ActorPort>(nameof(Actor));
            // Actors are matched by comparing actorID strings. Packets from other actors, and all
            // packets when no actor is connected, are ignored.
            if (currentPort != null && string.Equals(actorId, currentPort.actorID))
            {
                if (o is Packet packet)
                {
                    switch (packet.eventTriggered)
                    {
                        case Packet.EventType.OnClickDown:
                        {
                            // Clicks while inputs are disabled are dropped rather than queued.
                            if (enabledInputs)
                            {
                                // A null item ID is replaced with an empty string. The change is
                                // written into the packet's own data object.
                                if (packet.data.grabbedItemID == null)
                                    packet.data.grabbedItemID = "";

                                lastClickData = new DataValue(packet.data.grabbedItemID);
                                // This keeps a reference to the packet's MouseData object, so it
                                // includes the item ID change made above.
                                lastMouseData = packet.data;

                                SendEventToNodePort("OnActorPressed");
                            }
                            break;
                        }
                        case Packet.EventType.OnMouseEnter:
                        {
                            // Returning here has the same effect as breaking, because nothing
                            // follows the switch.
                            if(!pointerHelperEnabled)
                                return;
                            
                            var inPacket =
                                new GameplayMenuManager.MouseOverInOutPacket(
                                    GameplayMenuManager.MouseOverInOutPacket.MouseState.In, helperPointerType);
                            SendEventToGame(inPacket);
                            break;
                        }
                        case Packet.EventType.OnMouseExit:
                        {
                            if(!pointerHelperEnabled)
                                return;
                            
                            var outPacket =
                                new GameplayMenuManager.MouseOverInOutPacket(
                                    GameplayMenuManager.MouseOverInOutPacket.MouseState.Out, helperPointerType);
                            SendEventToGame(outPacket);
                            break;
                        }
                    }
                }
            }
        }
    }
}
