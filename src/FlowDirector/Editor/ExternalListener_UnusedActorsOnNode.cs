/*
 * Lists the puzzle's used actors minus the actor assigned to one watched node. Two upstream
 * sources feed cached dictionaries: node id to actor id, and actor id to scene value. Any update
 * from either source, or a change of watched node through UpdateListenNode, reruns UpdatedData,
 * which rebuilds the result and informs listeners.
 */
using System;
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class ExternalListener_UnusedActorsOnNode : DataSource
    {
        private string m_listeningNodeId;

        private Dictionary<string, string> data = new Dictionary<string, string>();

        private Dictionary<string, string> m_usedActorsOnPuzzleDict = new Dictionary<string, string>();
        private Dictionary<string, string> m_usedNodesOnPuzzlesDict = new Dictionary<string, string>();

        public ExternalListener_UnusedActorsOnNode(string listeningNodeId, DataSource_UsedNodesOnPuzzleDict usedNodesOnPuzzle,
            DataSource_DictUsedActorsOnPuzzle usedActorsOnPuzzle)
        {
            m_listeningNodeId = listeningNodeId;
            isSelfBinded = true;
            ListenSource(usedNodesOnPuzzle, this);
            ListenSource(usedActorsOnPuzzle, this);
        }

        /// <summary>
        /// The two type checks are independent, and UpdatedData runs even when neither of them
        /// matched.
        /// </summary>
        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            var usedActorsOnPuzzle = dataSource as DataSource_DictUsedActorsOnPuzzle;
            if (usedActorsOnPuzzle != null)
            {
                m_usedActorsOnPuzzleDict = usedActorsOnPuzzle.GetData();
            }

            var usedNodesOnPuzzles = dataSource as DataSource_UsedNodesOnPuzzleDict;
            if (usedNodesOnPuzzles != null)
            {
                m_usedNodesOnPuzzlesDict = usedNodesOnPuzzles.GetData();
            }

            UpdatedData();
        }

        /// <summary>
        /// Recomputes at once from the existing caches; no upstream update is needed.
        /// </summary>
        public void UpdateListenNode(string listeningNodeId)
        {
            m_listeningNodeId = listeningNodeId;
            UpdatedData();
        }

        public void UpdatedData()
        {
            // When no node is watched or the node has no actor, nodeActorId stays empty and every
            // actor with a non-empty id is kept.
            string nodeActorId = string.Empty;
            if (!string.IsNullOrEmpty(m_listeningNodeId) && m_usedNodesOnPuzzlesDict.ContainsKey(m_listeningNodeId))
            {
                nodeActorId = m_usedNodesOnPuzzlesDict[m_listeningNodeId];
            }

            var tempDict = new Dictionary<string, string>();
            // E.g. node map {N1: A}, watching N1, actors {A: x, B: y} gives {B: y}.
            foreach (var actor in m_usedActorsOnPuzzleDict)
            {
                if (!string.Equals(actor.Key, nodeActorId))
                {
                    tempDict.Add(actor.Key, actor.Value);
                }
            }

            data = tempDict;

            InformDataUpdate(this);

        }

        public Dictionary<string, string> GetData()
        {
            return new Dictionary<string, string>(data);
        }
    }
}
