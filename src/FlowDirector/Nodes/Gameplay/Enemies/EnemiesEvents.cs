/*
 * Flow-graph node that turns enemy manager packets from the game into graph flow: an
 * OnEnemyDefeated action fires the OnEnemyDefeated output port, gated by the ListeningStatus
 * input.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Gameplay.Enemies
{
    public class EnemiesEvents : FD_BaseNode
    {
        [Input] public DataValue ListeningStatus;
        [Output] public FlowPort OnEnemyDefeated;

        protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// There is no enabledInputs check here. An unconnected ListeningStatus counts as
        /// listening, and each OnEnemyDefeated packet fires OnEnemyDefeated once.
        /// </summary>
        public override void EventReceivedFromGame(object o)
        {
            // Payloads of any other type are ignored without effect.
            if (o is EnemiesManager.EnemiesManagerActionPacket packet)
            {
                bool isListening = true;
                DataValue data = GetInputValue<DataValue>("ListeningStatus");
                if (data != null)
                {
                    // A connected input is read as a bool on every packet, so toggling it upstream
                    // takes effect from the next event.
                    isListening = data.Get<bool>();
                }

                if (isListening && packet.actionType == EnemiesManager.EnemiesManagerActionPacket.ActionType.OnEnemyDefeated)
                {
                    SendEventToNodePort("OnEnemyDefeated");
                }
            }
        }
    }
}
