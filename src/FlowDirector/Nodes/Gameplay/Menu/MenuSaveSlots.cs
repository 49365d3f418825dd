/*
 * Flow node that opens the game's save menu and branches on the player's answer. FlowShowSaveSlots
 * sends an OpenSaveMenuPacket asking for the SaveMenu state to open. When the game returns that
 * packet type, its response flags choose between OnUserSaveAccepted and OnUserSaveCancel.
 */
using XNode;
using UnityEngine;
using FlowDirector.Nodes.Internal;
using FlowDirector.Data;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [NodeTint("#a1cbff")]
    public class MenuSaveSlots : FD_BaseNode
    {
        #region Ports

        /// <summary> Port that triggers whenever it receives a flow data event. Data received is executed and the flow continues </summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort FlowShowSaveSlots;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnUserSaveAccepted;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnUserSaveCancel;

        #endregion // Ports

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case string _ when nodePortName == nameof(FlowShowSaveSlots):
                    {
                        // The request sets the menu state to SaveMenu and Open to true.
                        OpenSaveMenuPacket p = new OpenSaveMenuPacket();
                        p.menuState = GameplayMenuManager.GameplayMenuState.SaveMenu;
                        p.Open = true;
                        SendEventToGame(p);
                    }
                    break;
            }
        }

        public override void EventReceivedFromGame(object o)
        {
            switch (o)
            {
                case OpenSaveMenuPacket p:
                    // Accept is checked first, so if both flags are set only OnUserSaveAccepted
                    // fires. If neither flag is set, nothing fires.
                    if (p.responseUserAccept)
                    {
                        SendEventToNodePort(nameof(OnUserSaveAccepted));
                    }
                    else if (p.responseUserCancel)
                    {
                        SendEventToNodePort(nameof(OnUserSaveCancel));
                    }
                    break;

                // Objects of any other type from the game are ignored.
                default:
                    break;
            }

        }

        protected override void Init()
        {
            base.Init();
        }
    }
}
