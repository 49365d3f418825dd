/*
 * Defines the general-purpose nodes of an XNode flow graph, each derived from FD_BaseNode.
 * Connected nodes pull data through GetValue, which switches on the requested output port's field
 * name, and flow events arrive through EventOnPortReceived, which passes control on by naming an
 * output port in SendEventToNodePort. Values mostly travel as DataValue objects tagged with a
 * DataType and read back with Get<T>, though a few nodes return raw bool or float. Pulls are lazy:
 * a value node computes its result only when a downstream node calls GetInputValue on a connected
 * input. The stored variables and the two waiting nodes keep state between events.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using Rewired.Utils.Libraries.TinyJson;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using XNode;
namespace FlowDirector.Nodes.Basic
{
    /// <summary>
    /// On LogVariable, resolves one value from either a directly wired DataValue or puzzle data
    /// looked up by the connected port's dataUID, then reads it according to its type; FlowInput is
    /// accepted and ignored.
    /// </summary>
    public class DebugLog : FD_BaseNode
    {
        [Input] public FlowPort FlowInput;
        [Input] public FlowPort LogVariable;
        [Input] public PuzzleDataPort puzzleData;
        [Input] public DataValue dataValue;
        public string Text;

        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch(nodePortName)
            {
                case "FlowInput":
                    break;
                case "LogVariable":
                    // The null default makes an unconnected input come back as null, which feeds
                    // the both-missing check just below.
                    var puzzleDataPort = GetInputValue<PuzzleDataPort>("puzzleData", null);
                    var dataValue1 = GetInputValue<DataValue>("dataValue", null);
                    if (puzzleDataPort == null && dataValue1 == null)
                    {
                        Debug.LogError("DebugLog: Null Variable/DataValue to Log!" );
                    }
                    else
                    {
                        DataValue data;
                        // When both inputs are connected, the direct DataValue is used and the
                        // puzzle-data lookup is skipped.
                        if (dataValue1 != null)
                        {
                            data = dataValue1;
                        }
                        else
                        {
                            // Only reached when puzzleDataPort is non-null, because the case where
                            // both inputs are null was handled above.
                            data = PuzzleDataGet(puzzleDataPort.dataUID);
                        }
                        // Only the four listed types are read; any other DataType value matches no
                        // case and nothing happens.
                        switch (data.type)
                        {
                            case DataType.BOOL:
                                data.Get<bool>().ToString();
                                break;
                            case DataType.INT:
                                data.Get<Int32>().ToString();
                                break;
                            case DataType.FLOAT:
                                data.Get<float>().ToString();
                                break;
                            case DataType.STRING:
                                data.Get<string>().ToString();
                                break;
                        }
                    }
                    break;
            }
        }
        
    }

    /// <summary>
    /// Turns a float input into its position within [minValue, maxValue] as a fraction from 0 to 1,
    /// clamping out-of-range input first; the result is a raw float, not a DataValue.
    /// </summary>
    public class FloatPercentageFromRange : FD_BaseNode
    {
        [Input] public DataValue InputValue;
        public float minValue;
        public float maxValue;
        [Output] public float OutputValue;
        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            switch (port.fieldName) // Check the id you assigned to the output port
            {
                case nameof(OutputValue): // Check the id you assigned to the output port
                    float value = GetInputValue<DataValue>("InputValue").Get<float>();
                    if(value > maxValue)
                        value = maxValue;
                    if(value < minValue)
                        value = minValue;
                    // With minValue 10 and maxValue 20, an input of 15 gives (15-10)/10 = 0.5,
                    // while an input of 25 is clamped to 20 and gives 1.
                    return (value - minValue) / (maxValue - minValue);
            }

            return null;
        }
    }

    /// <summary>
    /// Sums every DataValue wired into InputValues as floats when get is pulled; InputFlow only
    /// passes through to OutputFlow and does not compute anything.
    /// </summary>
    public class FloatSum : FD_BaseNode
    {
        [Input] public FlowPort InputFlow;
        [Input] public DataValue InputValues;
        [Output] public DataValue get;
        [Output] public FlowPort OutputFlow;
        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            switch (port.fieldName) // Check the id you assigned to the output port
            {
                case "get": // Check the id you assigned to the output port
                    return getSumValue();
            }

            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch(nodePortName)
            {
                case "InputFlow":
                    SendEventToNodePort("OutputFlow");
                    break;
            }
        }

        private DataValue getSumValue()
        {
            // GetInputValues collects one value per connection, so this single port accepts
            // several wires; with none the loop does not run and the sum is 0.
            var inputs = GetInputValues<DataValue>("InputValues");
            var value = 0.0f;
            foreach (var data in inputs)
            {
                value += data.Get<float>();
            }

            // A new DataValue is built on every request, so two callers never receive the same
            // result object.
            var res = new DataValue
            {
                type = DataType.FLOAT
            };
            res.Set(value);
            return res;
        }
    }

    /// <summary>
    /// Computes a weighted sum, starting at startValue and adding values[i] for each dynamic bools
    /// input i that reads true.
    /// </summary>
    public class FloatSumBools : FD_BaseNode
    {
        /// <summary>
        /// One weight per dynamic bool port, matched by index, so this array needs at least as many
        /// entries as bools has.
        /// </summary>
        public float[] values = new float[1];
        public float startValue;
        [Input] public FlowPort InputFlow;
        [Input(dynamicPortList = true)] public DataValue[] bools;
        [Output] public DataValue get;
        [Output] public FlowPort OutputFlow;
        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            switch (port.fieldName) // Check the id you assigned to the output port
            {
                case "get": // Check the id you assigned to the output port
                    return getSumValue();
            }

            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch(nodePortName)
            {
                case "InputFlow":
                    SendEventToNodePort("OutputFlow");
                    break;
            }
        }

        private DataValue getSumValue()
        {
            var value = startValue;
            // XNode names dynamic list ports "bools 0", "bools 1" and so on, which links index i
            // to both the port and its weight. With startValue 1, values {2, 5} and inputs true
            // and false, the result is 1 + 2 = 3.
            for (int i = 0; i < 0 + bools.Count(); i++)
            {
                if(GetInputValue<DataValue>("bools " + i).Get<bool>())
                    value += values[i];
            }

            var res = new DataValue
            {
                type = DataType.FLOAT
            };
            res.Set(value);
            return res;
        }
    }

    /// <summary>
    /// Holds only multiline editor text; it declares no ports and adds no behaviour beyond the base
    /// Init.
    /// </summary>
    public class CommentNode : FD_BaseNode
    {
        [Multiline]
        public string comment;
        protected override void Init()
        {
            base.Init();
        }

        
    }

    /// <summary>
    /// On TriggeringEvent, compares FirstData &gt;= SecondData and fires exactly one of TrueFlow or
    /// FalseFlow.
    /// </summary>
    [NodeTint("#ff9ee2")]
    public class GreatOrEqualThan : FD_BaseNode
    {
        [Input] public FlowPort TriggeringEvent;
        [Input] public DataValue FirstData;
        [Input] public DataValue SecondData;
        [Output] public FlowPort TrueFlow;
        [Output] public FlowPort FalseFlow;
        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            return null;
        }
        

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "TriggeringEvent":
                    var data1 = GetInputValue<DataValue>("FirstData");
                    var data2 = GetInputValue<DataValue>("SecondData");
                    // If either input is missing, the node skips the comparison and takes the
                    // false branch.
                    if (data1 == null || data2 == null)
                    {
                        SendEventToNodePort("FalseFlow");
                        break;
                    }
                    // Mismatched types and types other than INT or FLOAT leave result false, so
                    // INT 5 against FLOAT 3 goes to FalseFlow.
                    var equalTypes = data1.type == data2.type;
                    var result = false;
                    if (equalTypes)
                    {
                        switch (data1.type)
                        {
                            case DataType.INT:
                                result = data1.Get<int>() >= data2.Get<int>();
                                break;
                            case DataType.FLOAT:
                                result = data1.Get<float>() >= data2.Get<float>();
                                break;

                        }
                    }

                    if (result)
                    {
                        SendEventToNodePort("TrueFlow");
                    }
                    else
                    {
                        SendEventToNodePort("FalseFlow");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Relays setEvent to OnSetFlow; GetValue answers null for every port.
    /// </summary>
    public class InternalVariable : FD_BaseNode
    {
        [Input] public FlowPort setEvent;
        [Input] public DataValue setValue;
        [Output] public DataValue get;
        [Output] public FlowPort OnSetFlow;

        protected override void Init()
        {
            base.Init();
        }


        public override object GetValue(NodePort port)
        {
            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "setEvent":
                    SendEventToNodePort("OnSetFlow");
                    break;
            }
        }
    }

    /// <summary>
    /// Combines two boolean DataValues with the chosen Operation, after optional negation of each
    /// input, and returns a new bool DataValue.
    /// </summary>
    [NodeTint("#ff9ee2")]
    public class LogicOperators : FD_BaseNode
    {
        public Operation operation;
        public bool negateFirst;
        
        // Use dynamic or static values, Inputs and Outputs
        [Input] public DataValue FirstData;
        public bool negateSecond;
        [Input] public DataValue SecondData;
        [Output] public DataValue OutputValue;
        protected override void Init()
        {
            base.Init();
        }
        
        // Return the value requested (so that a connected node can get the value of a unconnected port, otherwise use GetInputValue(*nameofthePort*, *defaultValue))
        public override object GetValue(NodePort port)
        {
            switch (port.fieldName) // Check the id you assigned to the output port
            {
                case nameof(OutputValue): // Check the id you assigned to the output port
                    var firstData = GetInputValue<DataValue>("FirstData");
                    var secondData = GetInputValue<DataValue>("SecondData");
                    // If either input cannot be resolved, the node returns null instead of false,
                    // so downstream nodes receive no value.
                    if (firstData == null || secondData == null)
                    {
                        return null;
                    }

                    var val1 = firstData.Get<bool>();
                    var val2 = secondData.Get<bool>();
                    // Negation is applied before the operator, so negateFirst with AND computes !a
                    // && b.
                    if (negateFirst)
                    {
                        val1 = !val1;
                    }

                    if (negateSecond)
                    {
                        val2 = !val2;
                    }

                    // Each operation test is separate, and an Operation value that matches none of
                    // them leaves the result false. For example, XOR of true and true is false,
                    // and NAND of true and false is true.
                    var resulta = false;
                    if (operation == Operation.AND)
                    {
                        resulta = val1 && val2;
                    }

                    if (operation == Operation.OR)
                    {
                        resulta = val1 || val2;
                    }

                    if (operation == Operation.XOR)
                    {
                        resulta = val1 ^ val2;
                    }

                    if (operation == Operation.NAND)
                    {
                        resulta = !(val1 && val2);
                    }

                    if (operation == Operation.NOR)
                    {
                        resulta = !(val1 || val2);
                    }

                    return new DataValue(resulta);
            }

            return null;
        }
    }

    /// <summary>
    /// On each inputFlow, fires once on outputEvents, at a connection picked at random.
    /// </summary>
    [NodeTint("#ff9ee2")]
    public class RandomOutput : FD_BaseNode
    {
        [Input] public FlowPort inputFlow;
        [Output] public FlowPort outputEvents;


        protected override void Init()
        {
            base.Init();
        }

        // The name of the input port
        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "inputFlow":
                    var connections = GetPort("outputEvents").GetConnections();
                    SendEventToSingleNodePort(connections.PickRandom());
                    break;
            }
        }
    }
    /// <summary>
    /// Compares two string DataValues for EQUAL or NOTEQUAL and returns a bool DataValue.
    /// </summary>
    [NodeTint("#ff9ee2")]
    public class StringComparer : FD_BaseNode
    {
        public StringOperation operation;

        // Use dynamic or static values, Inputs and Outputs
        [Input] public DataValue FirstData;
        [Input] public DataValue SecondData;
        [Output]public DataValue OutputValue;
        protected override void Init()
        {
            base.Init();
        }
        
        // Return the value requested (so that a connected node can get the value of a unconnected port, otherwise use GetInputValue(*nameofthePort*, *defaultValue))
        public override object GetValue(NodePort port)
        {
            switch (port.fieldName) // Check the id you assigned to the output port
            {
                case nameof(OutputValue): // Check the id you assigned to the output port
                    var firstData = GetInputValue<DataValue>("FirstData");
                    var secondData = GetInputValue<DataValue>("SecondData");
                    // A missing input yields null instead of a bool DataValue.
                    if (firstData == null || secondData == null)
                    {
                        return null;
                    }

                    var val1 = firstData.Get<string>();
                    var val2 = secondData.Get<string>();
                    var resulta = false;
                    if (operation == StringOperation.EQUAL)
                    {
                        // C# string == is ordinal and case-sensitive, so "Door" and "door" are not
                        // EQUAL, and two null strings are EQUAL.
                        resulta = val1 == val2;
                    }

                    if (operation == StringOperation.NOTEQUAL)
                    {
                        resulta = val1 != val2;
                    }
                    // Any StringOperation other than the two tested leaves the result false.
                    return new DataValue(resulta);
            }

            return null;
        }
    }

    /// <summary>
    /// Stores a bool in Value. setEvent copies the current setValue input into it, and get returns
    /// the stored copy rather than a live read of setValue.
    /// </summary>
    public class VariableBool : FD_BaseNode
    {
        public string ValueName;
        public bool Value;
        [Output] public bool get;
        [Output] public FlowPort OnSetFlow;
        [Input] public FlowPort setEvent;
        [Input] public bool setValue;
        protected override void Init()
        {
            base.Init();
        }


        public override object GetValue(NodePort port)
        {
            switch (port.fieldName) // Check the id you assigned to the output port
            {
                case nameof(get): // Check the id you assigned to the output port
                    // Returns a raw bool rather than a DataValue, so it fits inputs that read
                    // bool.
                    return Value;
            }

            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "setEvent":
                    // An unconnected setValue stores false. The value is stored before OnSetFlow
                    // fires, so nodes triggered by that event already read the new value through
                    // get.
                    Value = GetInputValue<bool>("setValue", false);
                    SendEventToNodePort("OnSetFlow");
                    break;
            }
        }

        
    }

    /// <summary>
    /// The float version of VariableBool: setEvent stores setValue, which defaults to 0 when
    /// unconnected, then fires OnSetFlow, and get returns the stored raw float.
    /// </summary>
    public class VariableFloat : FD_BaseNode
    {
        public string ValueName;
        public float Value;
        [Input] public FlowPort setEvent;
        [Input] public float setValue;
        [Output] public float get;
        [Output] public FlowPort OnSetFlow;

        protected override void Init()
        {
            base.Init();
        }


        public override object GetValue(NodePort port)
        {
            switch (port.fieldName) // Check the id you assigned to the output port
            {
                case nameof(get): // Check the id you assigned to the output port
                    return Value;
            }

            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case "setEvent":
                    Value = GetInputValue<float>("setValue", 0);
                    SendEventToNodePort("OnSetFlow");
                    break;
            }
        }
    }
    
    /// <summary>
    /// A constant float source: get wraps the inspector Value in a new FLOAT DataValue on every
    /// request.
    /// </summary>
    public class VariableFloatSimple : FD_BaseNode
    {
        public float Value;
        [Output] public DataValue get;

        protected override void Init()
        {
            base.Init();
        }
        
        public override object GetValue(NodePort port)
        {
            switch (port.fieldName) // Check the id you assigned to the output port
            {
                case nameof(get): // Check the id you assigned to the output port
                    DataValue data = new DataValue
                    {
                        type = DataType.FLOAT
                    };
                    data.Set(Value);
                    return data;
            }

            return null;
        }
    }

    /// <summary>
    /// Acts as a barrier: it fires OnEventsCompleted once every node wired into eventArray has sent
    /// at least one event since the last reset.
    /// </summary>
    [NodeTint("#ff9ee2")]
    public class WaitForEvents : FD_BaseNode
    {
        [Input] public FlowPort eventArray;
        [NonSerialized]
        public Dictionary<string, bool> boolChecks;
        [Output] public FlowPort OnEventsCompleted;
        protected override void Init()
        {
            base.Init();
            InitArray();
        }

        /// <summary>
        /// Uses the overload that supplies the sender node, because completion is tracked per
        /// sender rather than per port.
        /// </summary>
        protected override void EventOnPortReceived(XNode.NodePort port, Node senderNode)
        {
            if(port.fieldName.Contains("eventArray"))
            {
                // Events from a node absent from the checklist, such as one connected after the
                // last reset, are logged and ignored.
                if(!boolChecks.ContainsKey(senderNode.uid))
                {
                    Debug.LogError("Nodo no registrado: " +  senderNode.name + " - " + senderNode.uid);
                    return;
                }
                // Repeated events from the same sender just keep its entry true, so each sender
                // counts once.
                boolChecks[senderNode.uid] = true;
                if(boolChecks.Values.All(x => x))
                {
                    // The checklist is cleared before the event is sent, so a flow that loops back
                    // into this node starts a fresh round.
                    InitArray();
                    SendEventToNodePort("OnEventsCompleted");
                }
            }
        }
        public void InitArray()
        {
            boolChecks = new Dictionary<string, bool>();
            var connections = GetPort("eventArray").GetConnections();
            
            foreach (var conn in connections)
            {
                // Dictionary.Add throws on a duplicate key, so two connections from the same node
                // would stop the rebuild.
                boolChecks.Add(conn.node.uid, false);
            }
        }
    }

    /// <summary>
    /// Acts as a latch: checkEvent passes through to OnEventsCompleted only if savedEvent arrived
    /// since the last completion.
    /// </summary>
    [NodeTint("#ff9ee2")]
    public class WaitForSingleEvent : FD_BaseNode
    {
        [Input] public FlowPort savedEvent;
        [Input] public FlowPort checkEvent;
        [DoNotSerialize]
        public bool arrived = false;
        [Output] public FlowPort OnEventsCompleted;
        protected override void Init()
        {
            base.Init();
            // The flag is not serialized, so each run starts with nothing saved.
            arrived = false;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            if(nodePortName.Equals("savedEvent"))
            {
                arrived = true;
            }
            // A checkEvent that arrives before any savedEvent is dropped, not remembered for
            // later.
            if(nodePortName.Equals("checkEvent") && arrived)
            {
                SendEventToNodePort("OnEventsCompleted");
                // The flag is cleared after firing, so each savedEvent allows at most one
                // completion.
                arrived = false;
            }
        }
    }
}
