/*
 * Relays the external puzzle data-value dictionary. On each update from the bound source, the
 * source's copy replaces the local cache and listeners are informed.
 */
using FlowDirector.Data;
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class ExternalListener_DictDataValueExternalPuzzleData : DataSource
    {
        private Dictionary<string, DataValue> data = new Dictionary<string, DataValue>();

        public ExternalListener_DictDataValueExternalPuzzleData(DataSource_DictDataValueExternalPuzzleData puzzleDataValue)
        {
            ListenSource(puzzleDataValue, this);
        }

        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            var puzzleDataValue = dataSource as DataSource_DictDataValueExternalPuzzleData;

            if (puzzleDataValue != null)
            {
                data = puzzleDataValue.GetData();
            }

            // This notification goes out whether or not the sender matched, so listeners may
            // receive an unchanged cache.
            InformDataUpdate(this);
        }

        public Dictionary<string, DataValue> GetData()
        {
            return new Dictionary<string, DataValue>(data);
        }
    }
}
