/*
 * Flow node that chooses between two float inputs using a bool selector, and passes flow straight
 * through. The value output is worked out lazily on each read, not when the flow event arrives, so
 * it reflects the inputs at the moment of reading.
 */
using FlowDirector.Data;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{

	public class FloatSelectorBool : FlowDirector.Nodes.Internal.FD_BaseNode
	{
		#region Ports
		/// <summary> Port that triggers whenever it receives a flow data event. Data received is executed and the flow continues </summary>
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort FlowInput;
		/// <summary>
		/// Port names are kept as constants so they can serve as case labels in the switch
		/// statements below.
		/// </summary>
		private const string FlowInputName = nameof(FlowInput);

		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue selectorValue;
		private const string selectorValueName = nameof(selectorValue);

		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue onTrueValue;
		private const string onTrueValueName = nameof(onTrueValue);

		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue onFalseValue;
		private const string onFalseValueName = nameof(onFalseValue);

		/// <summary> Port that triggers whenever it receives a flow data event. Data received is executed and the flow continues </summary>
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort FlowOutput;
		private const string FlowOutputName = nameof(FlowOutput);

		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public DataValue value;
		private const string valueName = nameof(value);
		#endregion // Ports

		protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            switch (port.fieldName)
            {
                case string s when nameof(value) == port.fieldName:
                    // The selector is read as a bool, and each chosen branch is read as a float.
                    var selected = GetInputValue<DataValue>(selectorValueName).Get<bool>();
                    var dv = new DataValue();
                    // The type is set to FLOAT before Set, so the result is always a float
                    // DataValue.
                    dv.type = DataType.FLOAT;
                    if (selected)
                    {
                        // Example: selector true, onTrue 2.5 and onFalse 7 give 2.5. With selector
                        // false they give 7.
                        dv.Set<float>(GetInputValue<DataValue>(onTrueValueName).Get<float>());
                    }
                    else
                    {
                        dv.Set<float>(GetInputValue<DataValue>(onFalseValueName).Get<float>());
                    }

                    return dv;
            }

            // Ports other than value return null.
            return null;
        }


        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                // Only FlowInput continues the flow. Any other incoming port is ignored.
                case FlowInputName:
                    SendEventToNodePort(nameof(FlowOutput));
                    break;
            }
        }
    }
}
