/*
 * Relays the unused-actor dictionary from DataSource_DictUnusedActorsOnPuzzle into a local cache.
 * It informs its own listeners on every update from that source and returns copies from GetData.
 */
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class ExternalListener_UnusedActorsOnPuzzle : DataSource
    {
        private Dictionary<string, string> data = new Dictionary<string, string>();
        public ExternalListener_UnusedActorsOnPuzzle(DataSource_DictUnusedActorsOnPuzzle UnusedActors)
        {
            ListenSource(UnusedActors, this);
        }

        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            var UnusedActors = dataSource as DataSource_DictUnusedActorsOnPuzzle;

            if (UnusedActors != null)
            {
                data = UnusedActors.GetData();
            }

            // This runs even if the sender was of another type, leaving the cache unchanged.
            InformDataUpdate(this);
        }

        public Dictionary<string, string> GetData()
        {
            return new Dictionary<string, string>(data);
        }
    }
}
