/*
 * Flow node that inverts a bool. outputValue is computed on every read as the negation of
 * InputValue, and SwitchEvent only passes the flow on through OnValueChange. The node holds no
 * state of its own, so a downstream read after the event sees the inverse of whatever the input is
 * at that moment.
 */
using FlowDirector.Data;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorController
{

	public class BoolSwitcher : FlowDirector.Nodes.Internal.FD_BaseNode
	{

		#region Ports
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public FlowPort SwitchEvent;
		[Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)] public DataValue InputValue;

		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public FlowPort OnValueChange;
		[Output(ShowBackingValue.Never, ConnectionType.Multiple)] public DataValue outputValue;

		#endregion // Ports

		protected override void Init()
		{
			base.Init();
		}


        public override object GetValue(NodePort port)
        {
            switch (port.fieldName)
            {
				case string s when nameof(outputValue) == port.fieldName:
                    // A new DataValue is built from the input before Set is called, and the
                    // flipped bool is written into that new value. Example: input true gives
                    // output false.
                    DataValue newValue = new DataValue(GetInputValue<DataValue>("InputValue"));
                    newValue.Set(!newValue.Get<bool>());
                    return newValue;
			
				default:
                    break;
            }

            // Any port other than outputValue yields null.
            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                // Only a SwitchEvent continues the flow. Other port names are ignored.
                case string s when nameof(SwitchEvent) == nodePortName:
                    SendEventToNodePort(nameof(OnValueChange));
                    break;
                default:
                    break;
            }
        }


    }
}
