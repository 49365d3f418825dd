/*
 * Turns fake-cursor events from one scene actor into flow outputs that say whether the item held
 * on click is the one a puzzle wants. OnExternalActorEvent first filters by main-puzzle state, the
 * optional shouldActivate gate and the actor ID. On a click it stores the pending output name in
 * nodePortToSendEvent. Wrong outcomes fire at once. A correct item, or an empty hand when no
 * checks are on, first sends UnselectCurrentPointer to the game and waits. EventReceivedFromGame
 * completes the exchange, with an extra AddRemoveItem round trip when removal is on. While a port
 * is pending, new clicks are refused; the last MouseData is kept for the MenuMouseData output, and
 * enter and exit events only send pointer hints.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Gameplay.Menu;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using TS;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    [NodeTint("#9c51cf")]
    [NodeWidth(270)]
    public class CursorWithItemEvent : FD_BaseNode
    {
        /// <summary>
        /// When true, a correct item makes the node send an AddRemoveItem request (AddItem false,
        /// amount 1) and wait for its reply before OnCorrectItem fires.
        /// </summary>
        public bool RemoveItemOnCorrect = true;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort Actor;


        /// <summary>
        /// Turns on the item ID check. A connected, non-empty CorrectItemDV takes precedence over
        /// CorrectItem, as chosen in GetCorrectData.
        /// </summary>
        public bool checkCorrectItem = false;
        public string CorrectItem = null;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue CorrectItemDV = null;

        /// <summary>
        /// Also requires the held item's ItemObsData to match the wanted state. Setting this alone
        /// enables the ID check as well, because the click handler tests either flag.
        /// </summary>
        public bool checkCorrectItemWithState = false;
        public string CorrectItemState = null;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue CorrectItemStateDV = null;

        /// <summary>
        /// Copied into the removal packet's putItemOnWorld when a correct item is removed.
        /// </summary>
        public bool PutItemOnWorld = false;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnCorrectItem;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnWrongItem;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnCorrectItemWrongState;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnWrongItemState;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnWrongItemEmptyHand;

        /// <summary>
        /// Filled from lastMouseData on each read; it reads null until the first accepted click.
        /// </summary>
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public MenuMouseData MenuMouseData;
        /// <summary>
        /// The most recent click's mouse data. It is not serialized, so it is not saved with the
        /// graph asset.
        /// </summary>
        [System.NonSerialized]private MouseData lastMouseData;
        /// <summary>
        /// Name of the output waiting for a game reply. While it holds a value, clicks are refused;
        /// it is cleared when that output fires.
        /// </summary>
        [System.NonSerialized]private string nodePortToSendEvent;

        public GameplayMenuFakeCursor.PointerType helperPointerType = GameplayMenuFakeCursor.PointerType.Magnify;
        public bool pointerHelperEnabled = true;

        /// <summary>
        /// Inverts the shouldActivate gate; it has no effect while the gate is unconnected.
        /// </summary>
        public bool negate;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue shouldActivate;

        protected override void Init()
        {
            base.Init();
        }
        public override object GetValue(NodePort port)
        {
            switch (port.fieldName)
            {
                case nameof(MenuMouseData):
                    if (lastMouseData != null)
                    {
                        // Each read copies the stored MouseData into a new MenuMouseData.
                        return new MenuMouseData(lastMouseData);
                    }
                    break;
            }

            return null;
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            // Every event is dropped while currentIsMainPuzzle is false, hover events included.
            if (!currentIsMainPuzzle) return;
            ActorPort actor = GetInputValue<ActorPort>(nameof(Actor));
            if (actor == null) {
                Debug.LogError("No actor attached");
                return;
            }

            DataValue shouldActivate = GetInputValue<DataValue>(nameof(shouldActivate));
            // An unconnected gate lets every event through. A connected one must read true after
            // the optional inversion; for example, false with negate set becomes true and passes.
            if (shouldActivate != null)
            {
                bool activate = shouldActivate.Get<bool>();


                if (negate)
                {
                    activate = !activate;
                }

                if (!activate)
                {
                    return;
                }
            }

            // Only events from the actor on the Actor input are handled; events from other actors
            // are dropped.
            if (string.Equals(actorId, actor.actorID))
            {
                var packet = o as FakeCursorEvents.Packet;
                if (packet != null)
                {
                    switch (packet.eventTriggered)
                    {
                        case FakeCursorEvents.Packet.EventType.OnClickDown:
                            // This guard runs before lastMouseData is overwritten, so a pending
                            // removal still uses the item from the click that started it.
                            if (!string.IsNullOrEmpty(nodePortToSendEvent)) {
                                Debug.LogError("waiting game response from this node");
                                return;
                            }
                            if(packet.data.grabbedItemID==null)
                            {
                                // Turning null into an empty string lets the IsNullOrEmpty and
                                // string.Equals tests below treat "no item" the same way; this
                                // changes the packet's own data.
                                packet.data.grabbedItemID="";
                            }

                            lastMouseData = packet.data;
                            if (checkCorrectItem || checkCorrectItemWithState)
                            {
                                // correctData is null when neither source is set. Then
                                // string.Equals(null, "key") is false, so any held item goes to
                                // OnWrongItem.
                                string correctData = GetCorrectData();
                                // With a check on, an empty hand goes straight to
                                // OnWrongItemEmptyHand. The no-check path below sends an unselect
                                // first instead.
                                if(string.IsNullOrEmpty(lastMouseData.grabbedItemID))
                                {
                                    nodePortToSendEvent = nameof(OnWrongItemEmptyHand);
                                }
                                else if (!checkCorrectItemWithState)
                                {
                                    if (string.Equals(correctData, lastMouseData.grabbedItemID))
                                    {
                                        nodePortToSendEvent = nameof(OnCorrectItem);
                                    }
                                    else
                                    {
                                        nodePortToSendEvent = nameof(OnWrongItem);
                                    }
                                }
                                else
                                {
                                    if (string.Equals(correctData, lastMouseData.grabbedItemID))
                                    {
                                        string correctDataState = GetCorrectDataState();
                                        // Reached only once the ID matches. For example, a wanted
                                        // state "open" against ItemObsData "closed" leads to
                                        // OnCorrectItemWrongState.
                                        string itemObs = lastMouseData.itemSelected.GetSaveData().ItemObsData;
                                        if (string.Equals(correctDataState, itemObs))
                                        {
                                            nodePortToSendEvent = nameof(OnCorrectItem);
                                        }
                                        else
                                        {
                                            nodePortToSendEvent = nameof(OnCorrectItemWrongState);
                                        }
                                    }
                                    else
                                    {
                                        nodePortToSendEvent = nameof(OnWrongItem);
                                    }
                                }
                            }
                            else
                            {
                                // With no checks turned on, any held item counts as wrong. An
                                // empty hand drops the pointer first, and OnWrongItemEmptyHand
                                // fires once the game answers in EventReceivedFromGame.
                                if (string.IsNullOrEmpty(lastMouseData.grabbedItemID))
                                {
                                    nodePortToSendEvent = nameof(OnWrongItemEmptyHand);
                                    var unselectPacket = new GameplayMenuManager.UnselectCurrentPointer();
                                    SendEventToGame(unselectPacket);
                                    return;
                                }
                                else
                                {
                                    nodePortToSendEvent = nameof(OnWrongItem);
                                }
                            }

                            // A correct item waits for the game's unselect reply. Every other
                            // outcome fires now and clears the pending name so the next click is
                            // accepted.
                            if (string.Equals(nodePortToSendEvent, nameof(OnCorrectItem)))
                            {
                                var unselectPacket = new GameplayMenuManager.UnselectCurrentPointer();
                                unselectPacket.isCorrect = true;
                                SendEventToGame(unselectPacket);
                            }
                            else
                            {
                                if (nodePortToSendEvent == null)
                                {
                                    Debug.Log("Error");
                                }
                                SendEventToNodePort(nodePortToSendEvent);
                                nodePortToSendEvent = null;
                            }
                            break;
                        case FakeCursorEvents.Packet.EventType.OnMouseEnter:
                            // With the helper off, hover events are dropped and no pointer hint is
                            // sent.
                            if (!pointerHelperEnabled) return;

                            // Enter and exit send the same helperPointerType, differing only in
                            // the In or Out state.
                            var inPacket = new GameplayMenuManager.MouseOverInOutPacket(GameplayMenuManager.MouseOverInOutPacket.MouseState.In, helperPointerType);
                            SendEventToGame(inPacket);
                            break;
                        case FakeCursorEvents.Packet.EventType.OnMouseExit:
                            if (!pointerHelperEnabled) return;
                            var outPacket = new GameplayMenuManager.MouseOverInOutPacket(GameplayMenuManager.MouseOverInOutPacket.MouseState.Out, helperPointerType);
                            SendEventToGame(outPacket);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A connected CorrectItemDV with a non-empty string wins; otherwise CorrectItem is used;
        /// null when both are empty. For example, DV "" with field "key" gives "key".
        /// </summary>
        public string GetCorrectData()
        {
            DataValue correctItem = GetInputValue<DataValue>(nameof(CorrectItemDV));
            if (correctItem != null && !string.IsNullOrEmpty(correctItem.Get<string>()))
            {
                return correctItem.Get<string>();
            }
            else if (!string.IsNullOrEmpty(CorrectItem))
            {
                return CorrectItem;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same precedence as GetCorrectData, for the wanted state: CorrectItemStateDV first, then
        /// CorrectItemState.
        /// </summary>
        public string GetCorrectDataState()
        {
            DataValue correctItemState = GetInputValue<DataValue>(nameof(CorrectItemStateDV));
            if (correctItemState != null && !string.IsNullOrEmpty(correctItemState.Get<string>()))
            {
                return correctItemState.Get<string>();
            }else if (!string.IsNullOrEmpty(CorrectItemState))
            {
                return CorrectItemState;
            }
            else
            {
                return null;
            }
        }

        public override void EventReceivedFromGame(object o)
        {
            // This is the reply to the unselect sent for a correct item or an empty hand. With
            // RemoveItemOnCorrect a correct item asks the game to take one of that item away and
            // fires on its reply; otherwise the pending port fires at once.
            if (o is GameplayMenuManager.UnselectCurrentPointer)
            {
                if (RemoveItemOnCorrect && string.Equals(nodePortToSendEvent, nameof(OnCorrectItem)))
                {
                    var packet = new GameplayMenuManager.AddRemoveItem();
                    packet.AddItem = false;
                    packet.itemAmmount = 1;
                    packet.putItemOnWorld = PutItemOnWorld;
                    // The item to remove is identified by the save UID of the item from the click
                    // that set the pending port.
                    packet.itemSavedUID = lastMouseData.itemSelected.UID;
                    SendEventToGame(packet);
                }
                else
                {
                    SendEventToNodePort(nodePortToSendEvent);
                    nodePortToSendEvent = null;
                }
            }else if (o is GameplayMenuManager.AddRemoveItem)
            {
                // The pending name is cleared before firing, and OnCorrectItem fires whatever the
                // reply holds.
                nodePortToSendEvent = null;
                SendEventToNodePort(nameof(OnCorrectItem));
            }
        }
    }
}
