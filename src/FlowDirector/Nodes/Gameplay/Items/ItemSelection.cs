/*
 * Provides a fixed item ID, set in the editor or through UpdateSelection, as a STRING DataValue on
 * the ItemSelected output.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Items
{
    [NodeTint("#b0ffc0")]
    public class ItemSelection : FD_BaseNode
    {
        public string selectedItem = string.Empty;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public DataValue ItemSelected;
        protected override void Init()
        {
            base.Init();
        }
        public override object GetValue(NodePort port)
        {
            switch (port.fieldName)
            {
                case nameof(ItemSelected):
                    // A new value is built on every read and typed STRING, so an empty selection
                    // still yields a string value, the empty string.
                    var item = new DataValue();
                    item.type = DataType.STRING;
                    item.Set<string>(selectedItem,false);
                    return item;
            }

            return null;
        }

        public void UpdateSelection(string newSelectedItem)
        {
            // Only stores the ID; unlike ActorSelection.UpdateSelection, it notifies no linked
            // nodes.
            selectedItem = newSelectedItem;
        }
    }
}
