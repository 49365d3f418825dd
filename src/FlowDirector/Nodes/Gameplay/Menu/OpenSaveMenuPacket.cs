/*
 * Extends OpenMenu.Packet with flags recording the user's save response and callbacks for an
 * accepted or cancelled save.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using TS.Gameplay.Menu;

namespace FlowDirector.Nodes.Gameplay.Menu
{
    public class OpenSaveMenuPacket : OpenMenu.Packet
    {
        public bool responseUserCancel = false;
        public bool responseUserAccept = false;

        public Action OnUserSaveOK;
        public Action OnUserSaveCancel;
    }
}
