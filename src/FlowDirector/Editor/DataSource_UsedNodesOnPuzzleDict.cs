/*
 * Mirrors the graph connector's node-to-actor map, polled through Update. It informs listeners
 * only when EqualsStringDict does not report the cached copy as equal to the connector's map.
 */
using FlowDirector.Graph;
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class DataSource_UsedNodesOnPuzzleDict : DataSource, IDataUpdateTick
    {
        private GraphConnector m_graphConnector;

        private Dictionary<string, string> m_actorsUsedOnNode = new Dictionary<string, string>();

        public DataSource_UsedNodesOnPuzzleDict(GraphConnector graphConnector)
        {
            m_graphConnector = graphConnector;
        }

        public void Update()
        {
            // The cache is compared before copying, so an unchanged map costs no allocation and
            // sends no notification.
            if (EqualsStringDict(m_actorsUsedOnNode, m_graphConnector.ActorsUsedByNode)) { return; }

            //This is to avoid hard reference with another dictionary.
            m_actorsUsedOnNode = new Dictionary<string, string>(m_graphConnector.ActorsUsedByNode);
            InformDataUpdate(this);
        }

        public Dictionary<string, string> GetData()
        {
            //This is to avoid hard reference with another dictionary.
            return new Dictionary<string, string>(m_actorsUsedOnNode);
        }
    }
}
