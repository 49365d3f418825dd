using FlowDirector.Data;
using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Basic
{
    /// <summary>
    /// Turns a bool into 1f for true and 0f for false, e.g. for percentage-style inputs.
    /// </summary>
    public class BoolAsFloatPercentage : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public DataValue InputValue;
        
        [Output]
        public float OutputValue;
        

        protected override void Init()
        {
            base.Init();
        }


        public override object GetValue(NodePort port)
        {
            switch (port.fieldName)
            {
              case "OutputValue":
                  // Falls back to the backing value if nothing is connected, and to 0f if there is no value.
                  DataValue inputValue = GetInputValue<DataValue>("InputValue", InputValue);
                  return inputValue != null && inputValue.Get<bool>() ? 1f : 0f;
            }

            return null;
        }
    }
}
