/*
 * Relays the collectable id list from DataSource_ItemList: each update replaces the local cache
 * with the source's copy and informs listeners.
 */
using System.Collections.Generic;

namespace FlowDirector.Editor
{
    public class ExternalListener_ItemList : DataSource
    {
        private List<string> data = new List<string>();


        public ExternalListener_ItemList(DataSource_ItemList itemList)
        {
            ListenSource(itemList, this);
        }

        protected override void OnBindedSourceInformUpdate(DataSource dataSource)
        {
            var itemList = dataSource as DataSource_ItemList;

            if (itemList != null)
            {
                data = itemList.GetData();
            }

            InformDataUpdate(this);
        }

        public List<string> GetData()
        {
            // A fresh list is returned on each call, so callers may modify it freely.
            return new List<string>(data);
        }
    }
}
