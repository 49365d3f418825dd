/*
 * Node that splits a MenuMouseData input into three DataValue outputs. Each read fetches the input
 * again and maps the asked-for port to one of its fields. A missing input logs a message and
 * yields null for every port.
 */
using System;
using FlowDirector.Data;
using FlowDirector.Nodes;
using FlowDirector.Nodes.Gameplay;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Menu
{

    [NodeTint("#791fb5")]
    public class MouseDataSelector : FD_BaseNode
    {
        /// <summary>
        /// Carries a click event type, None or OnClickDown, together with the mouse data it refers
        /// to.
        /// </summary>
        public class Packet
        {
            public enum EventType
            {
                None, OnClickDown
            }

            public EventType eventTriggered;

            public MouseData data;

            public Packet() { }
        }

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public MenuMouseData InputMouseData;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public DataValue ItemID;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public DataValue ItemObsData;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)] public DataValue ItemGrabbedUID;

        public override object GetValue(NodePort port)
        {
            // The explicit default fallback makes an unconnected input come back null, which the
            // check below catches.
            MenuMouseData data = GetInputValue<MenuMouseData>("InputMouseData", default);

            if (data == null)
            {
                Debug.Log("MouseDataSelector: InputData is null");
                return null;
            }

            // Match all possible output data fields
            switch (port.fieldName)
            {
                // The mapping is ItemID from itemID, ItemObsData from ItemObsData, and
                // ItemGrabbedUID from itemGUID.
                case string s when port.fieldName == nameof(ItemID):
                    return new DataValue(data.itemID);
                case string s when port.fieldName == nameof(ItemObsData):
                    return new DataValue(data.ItemObsData);
                case string s when port.fieldName == nameof(ItemGrabbedUID):
                    return new DataValue(data.itemGUID);

                default:
                    // Any other port name returns null.
                    return default;
            }
        }

        [System.NonSerialized]
        private DataValue lastClickData;
        [System.NonSerialized]
        private MouseData lastMouseData;

        protected override void Init()
        {
            base.Init();
        }
    }
}
