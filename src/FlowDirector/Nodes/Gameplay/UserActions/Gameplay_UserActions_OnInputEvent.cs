using System;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.UserActions
{
    /// <summary>
    /// Hears the player's actions while its puzzle is the active one: each action fires OnInput,
    /// and InputEvent then gives the action and its payload to the nodes that read it.
    /// </summary>
    [NodeTint("#a1cbff")]
    public class Gameplay_UserActions_OnInputEvent : FD_BaseNode
    {
        [Output] public FlowPort OnInput;
        [Output] public InputEvent LastInput;

        [NonSerialized]
        private InputEvent m_lastInput;

        public class InputEvent
        {
            public UserInputManager.UserAction userAction;
            public object payload;
        }

        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            switch (port.fieldName)
            {
                case nameof(LastInput):
                    return m_lastInput;
            }

            return null;
        }

        /// <summary>
        /// The connector hands every user action of the active puzzle here as an InputEvent.
        /// </summary>
        public override void OnExternalActorEvent(string actorId, object o)
        {
            if (o is InputEvent inputEvent)
            {
                m_lastInput = inputEvent;
                SendEventToNodePort(nameof(OnInput));
            }
        }
    }
}
