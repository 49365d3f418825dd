/*
 * Gives Unity a serializable string-to-ItemSO dictionary by copying its entries into a list of key
 * pairs before a save and rebuilding the dictionary from that list after a load. ItemSO is an
 * asset that holds one CollectableItem.
 */
using System.Collections.Generic;
using TS.Items;
using UnityEngine;

[System.Serializable]
public class ItemDBDictionary : Dictionary<string, ItemSO>, ISerializationCallbackReceiver
{
    [System.Serializable]
    public class KeyPair
    {
        public string key;
        public ItemSO value;
    }

    [SerializeField] 
    private List<KeyPair> valueList = new List<KeyPair>();

    public void OnBeforeSerialize()
    {
        // The list is rebuilt from scratch on each save, so it holds exactly the current entries.
        valueList.Clear();
        foreach (KeyValuePair<string, ItemSO> value in this)
        {
            KeyPair keyPair = new KeyPair();
            keyPair.key = value.Key;
            keyPair.value = value.Value;
            valueList.Add(keyPair);
        }
    }

    public void OnAfterDeserialize()
    {
        // Clearing first stops a repeated load from adding duplicates. A duplicate or null key in
        // the list makes Add throw.
        Clear();
        foreach (KeyPair keyPair in valueList)
        {
            Add(keyPair.key, keyPair.value);
        }
    }
}

[CreateAssetMenu(fileName = "ItemSO",
    menuName = "ItemSO",
    order = 4)]
public class ItemSO : ScriptableObject
{
    [SerializeField] public CollectableItem ItemData;
}
