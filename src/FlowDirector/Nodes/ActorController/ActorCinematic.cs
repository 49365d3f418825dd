/*
 * Flow graph node that asks the game to play a cinematic and continues the flow once the game
 * reports that the cinematic has ended. A signal on OnCinematicStart sends the game a Packet with
 * this node's uid, the cinematic id and the end-frame flag. The game later passes an object back
 * through OnExternalActorEvent, and only a Packet carrying this uid fires OnCinematicEnd.
 */
using System;
using XNode;
using FlowDirector.Nodes.Internal;

namespace FlowDirector.Nodes.ActorController
{
    public class ActorCinematic : FD_BaseNode
    {
        #region PORTS
        [Node.Input(Node.ShowBackingValue.Unconnected, Node.ConnectionType.Multiple, Node.TypeConstraint.None, false)] public FlowPort OnCinematicStart;
        public string CinematicId;
        public bool ForceEndFrame;

        [Node.Output(Node.ShowBackingValue.Never, Node.ConnectionType.Multiple, false)] public FlowPort OnCinematicEnd;
        #endregion

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            Packet pack = new Packet();

            // The port is matched by its literal name, so renaming the OnCinematicStart field
            // without changing this string means the cinematic is never requested.
            if (string.Equals(nodePortName, "OnCinematicStart"))
            {
                pack.nodeID = this.uid;
                pack.cinematicId = this.CinematicId;
                pack.forceEndFrame = this.ForceEndFrame;

                SendEventToGame(pack);
            }
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);

            Packet pack = o as Packet;

            // The uid comparison keeps this node from reacting to packets meant for another
            // cinematic node. The type test short-circuits the && first, so a null pack is never
            // read.
            if ((o is Packet) && string.Equals(this.uid, pack.nodeID))
            {
                SendEventToNodePort("OnCinematicEnd");
            }

        }

        public class Packet
        {
            public string nodeID;
            public string cinematicId;
            public bool forceEndFrame;

            public Action OnCinematicEnd;
        }
    }
}
