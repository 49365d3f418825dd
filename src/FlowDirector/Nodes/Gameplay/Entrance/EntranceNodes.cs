/*
 * Door flow nodes that talk to the game's entrance system through packets. DoorTrigger sends a
 * forced-entrance request for its configured door and type, then continues at once. SetDoor sends
 * a door state change and waits until the game returns a SetDoorPacket before continuing.
 * VariableDoorStatus answers data pulls by asking the game for a door's status, and falls back to
 * false whenever the query yields nothing usable.
 */
using UnityEngine;
using XNode;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using FlowDirector.Data;

namespace FlowDirector.Nodes.Gameplay.Entrance
{
    public class DoorTrigger : FD_BaseNode
    {
        public string doorID;
        public GameplayEntranceManager.Packet.TypeOfDoor typeOfDoor;

        [Node.Input] public FlowPort TriggerDoorChange;

        [Node.Output(connectionType = ConnectionType.Multiple)]
        public FlowPort OutputFlow;

        protected override void Init()
        {
            base.Init();
        }
               

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (string.Equals(nodePortName, "TriggerDoorChange"))
            {
                GameplayEntranceManager.Packet p = new GameplayEntranceManager.Packet();
                p.actionType = GameplayEntranceManager.Packet.ActionType.ForceDoorEntrance;
                p.doorID = doorID;
                p.typeOfDoor = typeOfDoor;
                SendEventToGame(p);

                // The output fires right after sending, without waiting for any reply from the
                // game.
                SendEventToNodePort("OutputFlow");
            }
        }
    }

    public class SetDoor : FD_BaseNode
    {
        [Node.Input] public FlowPort TriggerFlow;
        [Node.Input] public DataValue ExternalDoorId;

        public bool SetStatus = false;
        public string DoorID;

        [Node.Output(connectionType = ConnectionType.Multiple)]
        public FlowPort OnSetReady;

        protected override void Init()
        {
            base.Init();
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "TriggerFlow":
                    {
                        string id = "";

                        // A connected ExternalDoorId overrides the DoorID set on the node. When
                        // nothing is supplied, the null fallback selects DoorID.
                        DataValue v = GetInputValue("ExternalDoorId", (DataValue)null);
                        if (v!= null)
                        {
                            id = v.Get<string>();
                        }
                        else
                        {
                            id = DoorID;
                        }
                        Debug.Log(id);

                        GameplayEntranceManager.SetDoorPacket p = new GameplayEntranceManager.SetDoorPacket();
                        p.SetState = SetStatus;
                        p.doorID = id;
                        // No output fires here; OnSetReady is fired from EventReceivedFromGame
                        // when the game answers.
                        SendEventToGame(p);
                        break;
                    }
            }
        }
        
        public override void EventReceivedFromGame(object o)
        {
            // Any SetDoorPacket reply continues the flow; its doorID is not compared with the id
            // this node sent.
            if(o is GameplayEntranceManager.SetDoorPacket ev)
            {
                SendEventToNodePort("OnSetReady");
            }
        }
    }

    public class VariableDoorStatus : FD_BaseNode
    {
        [Node.Input] public DataValue DoorPairID;

        [Node.Output(connectionType = ConnectionType.Multiple)]
        public DataValue DoorVariableStatus;

        public override object GetValue(NodePort port)
        {
            if(string.Equals(port.fieldName, "DoorVariableStatus")) 
            {
                DataValue debug = new DataValue(false);

                // If DoorPairID supplies nothing, the query is sent with the id left as an empty
                // string.
                string id = "";
                
                DataValue v = GetInputValue("DoorPairID", (DataValue)null);  
                if (v != null)
                {
                    id = v.Get<string>();
                }   
                
                GameplayEntranceManager.VariableDoorStatus p = new GameplayEntranceManager.VariableDoorStatus();
                p.Ask_DoorID = id;
                // The result is used only when it is a VariableDoorStatus. A null result or any
                // other type falls through to false.
                object o = SendQueryToGame(p);
                if(o != null)
                {
                    GameplayEntranceManager.VariableDoorStatus g = o as GameplayEntranceManager.VariableDoorStatus;
                    if(g != null)
                    {
                        return new DataValue(g.Response_DoorStatus);
                    }
                }

                return new DataValue(false);
            }

            // Ports other than DoorVariableStatus yield null rather than a DataValue.
            return null;
        }
    }

}
