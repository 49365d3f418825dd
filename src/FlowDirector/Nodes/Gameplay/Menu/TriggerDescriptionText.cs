/*
 * Flow node that shows a description text in the game menu. On FlowChangeState, it sends a
 * DescriptionTextPacket carrying the node's commentary id, alignment and two flags. It then
 * continues the flow through OnTextDisplayed right away, without waiting for any reply from the
 * game.
 */
using System;
using XNode;
using UnityEngine;
using FlowDirector.Nodes.Internal;
using FlowDirector.Data;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    [NodeTint("#a1cbff")]
    public class TriggerDescriptionText : FD_BaseNode
    {
        #region Ports
        /// <summary> Port that triggers whenever it receives a flow data event. Data received is executed and the flow continues </summary>
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort FlowChangeState;
        #endregion // Ports

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnTextDisplayed;

        /// <summary>
        /// Sent as CommentaryID, and identifies which text the game displays.
        /// </summary>
        public string commentaryID;
        public bool isGeneralCommentary;
        /// <summary>
        /// Copied into the packet as dontCloseOnMenuClose.
        /// </summary>
        public bool dontCloseOnMenuClose;
        public TextAlignment align;

        protected override void EventOnPortReceived(string nodePortName)
        {
            // The packet is built for every incoming port but is sent only for FlowChangeState.
            GameplayMenuManager.DescriptionTextPacket p = new GameplayMenuManager.DescriptionTextPacket();
            if (string.Equals(nodePortName, nameof(FlowChangeState)))
            {
                p.CommentaryID = commentaryID;
                p.isGeneralCommentary = isGeneralCommentary;
                p.Align = align;
                p.dontCloseOnMenuClose = dontCloseOnMenuClose;
                SendEventToGame(p);
                // Fires right after the request is sent. It does not confirm that the game
                // actually shows the text.
                SendEventToNodePort(nameof(OnTextDisplayed));
            }
        }

        protected override void Init()
        {
            base.Init();
        }
    }

}
