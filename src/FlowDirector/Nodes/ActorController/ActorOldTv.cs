/*
 * Graph node that sends dial, power and setup commands to an old TV actor and stores the actor's
 * replies in puzzle data. Each flow event reads the saved channel and power state from the
 * LastChannel and IsTvOn puzzle data and sends them with the instruction. Each reply writes the
 * reported channel and power state back into the same puzzle data, then fires OnCombinationCracked
 * or OnChannelChanged. Setup later restores the TV from the stored values.
 */
using System;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{
    [NodeTint("#000000")]
    public class ActorOldTv : FD_BaseNode
    {
        [Input] public ActorPort OldTv;
        [Input] public PuzzleDataPort IsTvOn;
        [Input] public PuzzleDataPort LastChannel;
        [Input] public PuzzleDataPort CombinationCracked;
        [Input] public FlowPort Setup;
        [Input] public FlowPort LeftClick;
        [Input] public FlowPort RightClick;
        [Input] public FlowPort TurnOnOff;
        [Output] public FlowPort OnCombinationCracked;
        [Output] public FlowPort OnChannelChanged;


        protected override void EventOnPortReceived(string nodePortName)
        {
            var csData = new Packet();
            ActorPort actorPort = GetInputValue<ActorPort>("OldTv");
            if (actorPort == null)
            {
                Debug.LogWarning(
                    $"Actor not added!, please make sure an actor selection node is attached");
                return;
            }

            csData.nodeID = uid;
            PuzzleDataPort lastChannelData = GetInputValue<PuzzleDataPort>("LastChannel");
            PuzzleDataPort isTvOn = GetInputValue<PuzzleDataPort>("IsTvOn");
            PuzzleDataPort cracked = GetInputValue<PuzzleDataPort>("CombinationCracked");

            // Both ports must be connected. Otherwise the packet carries channel 0 and power off.
            if (lastChannelData != null && isTvOn != null)
            {
                csData.lastChannel = PuzzleDataGet(lastChannelData.dataUID).Get<float>();
                csData.tvOn = PuzzleDataGet(isTvOn.dataUID).Get<bool>();
            }

            // Setup picks the broken or normal restore from the saved cracked flag. If
            // CombinationCracked is not connected, TvInstruction keeps its default LeftDial, the
            // enum's first member.
            if (string.Equals(nodePortName, "Setup") && cracked != null)
            {
                if (PuzzleDataGet(cracked.dataUID).Get<bool>())
                {
                    csData.TvInstruction = ActorEvent_OldTv.TvInstruction.SetupBroken;
                }
                else
                {
                    csData.TvInstruction = ActorEvent_OldTv.TvInstruction.SetupNormal;
                }
            }

            if (string.Equals(nodePortName, "TurnOnOff"))
            {
                csData.TvInstruction = ActorEvent_OldTv.TvInstruction.TurnOnOff;
            }
            if (string.Equals(nodePortName, "LeftClick"))
            {
                csData.TvInstruction = ActorEvent_OldTv.TvInstruction.LeftDial;
            }
            if (string.Equals(nodePortName, "RightClick"))
            {
                csData.TvInstruction = ActorEvent_OldTv.TvInstruction.RightDial;
            }
            SendEventToExternalActor(actorPort.actorID, csData);
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            base.OnExternalActorEvent(actorId, o);
            var data = o as Packet;
            if (o is Packet packet && string.Equals(uid, data.nodeID))
            {
                PuzzleDataPort lastChannelData = GetInputValue<PuzzleDataPort>("LastChannel");
                PuzzleDataPort isTvOn = GetInputValue<PuzzleDataPort>("IsTvOn");
                // Writing the state back lets a later Setup event restore the same channel and
                // power state.
                if (lastChannelData != null && isTvOn != null)
                {
                    DataValue channelDv = new DataValue(data.lastChannel);
                    DataValue tvDv = new DataValue(data.tvOn);
                    PuzzleDataSet(lastChannelData.dataUID, channelDv);
                    PuzzleDataSet(isTvOn.dataUID, tvDv);
                }

                // A cracked reply fires only OnCombinationCracked. All other replies fire
                // OnChannelChanged, including those from power toggles.
                if (data.combinationCracked)
                {
                    SendEventToNodePort("OnCombinationCracked");
                }
                else
                {
                    SendEventToNodePort("OnChannelChanged");
                }
            }
        }

        public class Packet
        {
            public string nodeID;
            public float lastChannel;
            public bool tvOn;
            public bool combinationCracked;
            public ActorEvent_OldTv.TvInstruction TvInstruction;
        }
    }
}
