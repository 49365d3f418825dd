/*
 * Holds game-specific nodes. One is a keypad-style detector that fires when the most recent digits
 * pressed match a stored code. The other asks a scene actor for an electric door's ID each time
 * its output is pulled. The detector keeps a rolling digit buffer between events, while the door
 * node keeps no state of its own.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Custom
{
    [NodeTint("#000000")]
    public class CustomGenericSequence : FD_BaseNode
    {
        private string extraData;
        /// <summary>
        /// Maps each ButtonN port name to its digit; after each press, that digit is offered as
        /// text through the ExtraData request.
        /// </summary>
        private Dictionary<string, int> keysData = new Dictionary<string, int>
        {
            { "Button0", 0 },
            { "Button1", 1 },
            { "Button2", 2 },
            { "Button3", 3 },
            { "Button4", 4 },
            { "Button5", 5 },
            { "Button6", 6 },
            { "Button7", 7 },
            { "Button8", 8 },
            { "Button9", 9 }
        };
        [Input] public FlowPort Button0;
        [Input] public FlowPort Button1;
        [Input] public FlowPort Button2;
        [Input] public FlowPort Button3;
        [Input] public FlowPort Button4;
        [Input] public FlowPort Button5;
        [Input] public FlowPort Button6;
        [Input] public FlowPort Button7;
        [Input] public FlowPort Button8;
        [Input] public FlowPort Button9;
        public int length = 4;
        public string combination;
        [NonSerialized] string currentComb;
        [Output] public FlowPort OnComplete;

        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            // Before any button has been pressed, extraData is empty and the request yields null.
            if (!string.IsNullOrEmpty(extraData) && port.fieldName == "ExtraData") return new DataValue(extraData);
            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            if (nodePortName.Contains("Button"))
            {
                extraData = keysData[nodePortName].ToString();
                // Splitting "Button7" on 'n' gives "Butto" and "7", so index 1 is the digit text.
                if (AddNumber(nodePortName.Split('n')[1]))
                {
                    SendEventToNodePort("OnComplete");
                }
            }
        }

        /// <summary>
        /// Keeps the last `length` digits as a sliding window. With length 4 and combination
        /// "1234", presses 5,1,2,3 give "5123", a mismatch that trims to "123", and pressing 4 then
        /// gives "1234" and returns true.
        /// </summary>
        private bool AddNumber(string number)
        {
            // currentComb starts as null, and appending to null yields just the digit.
            currentComb += number;
            if (currentComb.Length > length)
            {
                currentComb = currentComb.Substring(1, currentComb.Length - 1);
            }

            if (currentComb.Length == length)
            {
                if (currentComb == combination)
                {
                    return true;
                }

                currentComb = currentComb.Substring(1, currentComb.Length - 1);
                return false;
            }

            return false;
        }
    }

    [NodeTint("#ff384d")]
    public class ElectricDoorButton : FD_BaseNode
    {
        [Input] public ActorPort DoorDataActor;
        [Output] public DataValue DoorID;
        public override object GetValue(NodePort port)
        {
            if (port.fieldName == nameof(DoorID))
            {
                DataValue res = new DataValue("");
                var actor = GetInputValue<ActorPort>(nameof(DoorDataActor));
                if (actor != null)
                {
                    var doorDataRequest = new ActorEvent_ElectricDoorButton.DoorData
                    {
                        actorUID = actor.actorID
                    };
                    // The `as` cast turns a reply of any other type into null, which falls through
                    // to the empty-string result.
                    var result = SendEventToSceneActorSync(doorDataRequest) as ActorEvent_ElectricDoorButton.DoorData;
                    if (result != null)
                    {
                        res.Set(result.doorID);
                        return res;
                    }
                }
                return res;
            }

            return null;
        }
    }

}
