/*
 * Keeps a serialized dictionary of item assets and turns it into a flat list of each asset's item
 * data, or reports how many entries it holds.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using TS.Items;
using System.Linq;
using static SceneDataSO;

public class CollectablesSO : SerializedScriptableObject
{
    public ItemDBDictionary itemsDB = new ItemDBDictionary();
    Dictionary<string, TS.Items.CollectableItem> items;

    public List<CollectableItem> GetCollectableList()
    {
        List<ItemSO> b = itemsDB.Values.ToList();

        List<CollectableItem> items = new List<CollectableItem>();

        foreach (ItemSO item in b)
        {
            items.Add(item.ItemData);
        }

        return items;
    }

    public int GetItemCount()
    {
        // A null dictionary counts as zero items instead of throwing.
        if(itemsDB == null)
        {
            return 0;
        }
        else
        {
            return itemsDB.Count;
        }
    }
}
