/*
 * Mirrors the graph connector's list of used actors, polled through Update, and notifies listeners
 * only when that list changes. GetData returns a copy so callers cannot alter the cache.
 */
using FlowDirector.Graph;
using System;
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class DataSource_ListActorsUsedOnPuzzle : DataSource, IDataUpdateTick
    {
        private GraphConnector m_graphConnector;
        private List<string> m_actorsUsedOnPuzzle = new List<string>();

        public DataSource_ListActorsUsedOnPuzzle(GraphConnector graphConnector)
        {
            m_graphConnector = graphConnector;
        }

        public void Update()
        {
            // Lists of equal length are compared element by element in order, so a reordering
            // counts as a change; two empty lists end the check at once.
            if(m_actorsUsedOnPuzzle.Count == m_graphConnector.ActorsUsed.Count)
            {
                if (m_actorsUsedOnPuzzle.Count == 0) { return; }

                bool isDifferent = false;
                for (int i = 0; i < m_actorsUsedOnPuzzle.Count; i++)
                {
                    if(!string.Equals(m_actorsUsedOnPuzzle[i], m_graphConnector.ActorsUsed[i]))
                    {
                        isDifferent = true;
                    }
                }

                if (!isDifferent) { return; }
            }

            // The list is copied rather than referenced, so the next comparison can see the
            // connector's later edits.
            m_actorsUsedOnPuzzle = new List<string>(m_graphConnector.ActorsUsed);
            InformDataUpdate(this);
        }

        public List<string> GetData()
        {
            return new List<string>(m_actorsUsedOnPuzzle);
        }
    }
}
