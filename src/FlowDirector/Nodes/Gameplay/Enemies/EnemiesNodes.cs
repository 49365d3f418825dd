/*
 * Enemy flow nodes that send packets to the game and react to what comes back. GhostController
 * first gets the position of the connected actor through a synchronous scene-actor query, then
 * asks the game to turn the ghost on at that point. OnGhostReady fires at once if the lookup
 * fails, and otherwise later, when a GhostControlPacket arrives as an external actor event.
 * GhostStatus queries the game for the ghost state on every data pull. SetWave forwards its
 * configured wave values to the game and continues straight away.
 */
using UnityEngine;
using XNode;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;

namespace FlowDirector.Nodes.Gameplay.Enemies
{
    public class GhostController : FD_BaseNode
    {
        [Node.Input] public ActorPort PositionToGhost;
        [Node.Input] public FlowPort TurnOnGhost;

        [Node.Output(connectionType = ConnectionType.Multiple)]
        public FlowPort OnGhostReady;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (string.Equals(nodePortName, "TurnOnGhost"))
            {
                 

                // Reads the actor reference from the PositionToGhost connection, falling back to
                // null when the connection supplies nothing.
                ActorPort actorToGhost = GetInputValue("PositionToGhost", (ActorPort)null);

                if (actorToGhost == null)
                {
                    Debug.LogWarning("No actor selected");
                    // The output still fires on failure because no packet is sent, so no ghost
                    // reply could otherwise continue the flow.
                    SendEventToNodePort("OnGhostReady");
                    return;
                }
                   
                
                SceneFlowActor.GetActorPosition s = new SceneFlowActor.GetActorPosition();
                s.actorUID = actorToGhost.actorID;
                // The synchronous call returns an object that is cast back to the same packet type
                // and read for its position; a null result is handled as a failed lookup just
                // below.
                s = (SceneFlowActor.GetActorPosition)SendEventToSceneActorSync(s);    

                if (s == null)
                {
                    Debug.LogWarning("Cant get actor position");
                    SendEventToNodePort("OnGhostReady");
                    return;
                }
                

                EnemiesManager.GhostControlPacket gPacket = new EnemiesManager.GhostControlPacket();
                gPacket.turnOn = true;
                gPacket.location = s.position;
                SendEventToGame(gPacket);                
            }
        }

        /// <summary>
        /// Completion comes through the external actor path, not EventReceivedFromGame. Any
        /// GhostControlPacket fires OnGhostReady, whatever actorId it arrives with.
        /// </summary>
        public override void OnExternalActorEvent(string actorId, object o)
        {
            if(o is EnemiesManager.GhostControlPacket)
            {
                SendEventToNodePort("OnGhostReady");
            }
        }
    }

    public class GhostStatus : FD_BaseNode
    {
        [Node.Output(connectionType = ConnectionType.Multiple)]
        public DataValue GhostActive;

        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {

            Debug.Log("Ghost status - get value");

            // A new BOOL DataValue is built and the game is queried on every pull, so nothing is
            // cached between reads.
            DataValue value = new DataValue();
            value.type = DataType.BOOL;

            EnemiesManager.GhostStatusPacket g = new EnemiesManager.GhostStatusPacket();
            g = (EnemiesManager.GhostStatusPacket)SendQueryToGame(g);
            // Only the GhostActive port gets the queried state; any other port name yields false.
            if (string.Equals(port.fieldName, "GhostActive"))
            {
                Debug.Log("Ghost status - set value " + g.ghostOn);
                value.Set(g.ghostOn, false);
            }
            else
            {
                Debug.Log("Ghost status - else false ");
                value.Set(false, false);
            }

            return value;
        }
    }

    [NodeTint("#6e6e6e")]
    public class SetWave : FD_BaseNode
    {
        public int waveNumber = 0; //downally because of waves count now start from 0 and not 1.
        public bool stateToSet = false;
        public bool setNow = false;

        [Node.Input] public FlowPort FlowInput;

        [Node.Output]
        public FlowPort stateReady;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "FlowInput":
                    {
                        EnemiesManager.SetWavePacket p = new EnemiesManager.SetWavePacket();
                        p.setNow = setNow;
                        // The game receives waveNumber minus one. For example, a configured 3 is
                        // sent as 2, and the default 0 is sent as -1.
                        p.waveNumber = waveNumber-1;
                        p.stateToSet = stateToSet;
                        // stateReady fires once the packet has been sent to the game.
                        SendEventToGame(p);
                        SendEventToNodePort("stateReady");
                        break;
                    }
            }
        }
    }    
}
