/*
 * Relays the used-actor dictionary to further listeners. Each update from the bound source is
 * copied into a local cache, and GetData hands that cache out as another copy.
 */
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class ExternalListener_DictActorsUsedOnPuzzle : DataSource
    {
        private Dictionary<string, string> data = new Dictionary<string, string>();

        public ExternalListener_DictActorsUsedOnPuzzle(DataSource_DictUsedActorsOnPuzzle usedActors)
        {
            ListenSource(usedActors, this);
        }

        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            var usedActors = dataSource as DataSource_DictUsedActorsOnPuzzle;

            if (usedActors != null)
            {
                data = usedActors.GetData();
            }

            // Listeners are informed even when the sender is of another type and the cache was
            // left unchanged.
            InformDataUpdate(this);
        }

        public Dictionary<string, string> GetData()
        {
            return new Dictionary<string, string>(data);
        }
    }
}
