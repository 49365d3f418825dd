/*
 * Publishes the interactable id of every collectable in the scene data; it is polled through
 * Update and hands out copies.
 */
using System.Collections.Generic;
using TS.Items;

namespace FlowDirector.Editor
{
    public class DataSource_ItemList : DataSource, IDataUpdateTick
    {
        SceneDataSO AllScenesData;

        private List<string> data = new List<string>();

        public DataSource_ItemList(SceneDataSO sceneData)
        {
            AllScenesData = sceneData;
        }

        public void Update()
        {
            // Only the item count is compared, so replacing an item without changing the count
            // triggers no rebuild or notification.
            if (data.Count == AllScenesData.collectableDefinition.GetItemCount()) { return; }

            data = new List<string>();
            foreach (var collectable in AllScenesData.collectableDefinition.GetCollectableList())
            {
                data.Add(collectable.interactableID);
            }

            InformDataUpdate(this);
        }


        public List<string> GetData()
        {
            return new List<string>(data);
        }
    }
}
