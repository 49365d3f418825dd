/*
 * Stores a List<T> for Unity serialization as one JSON string per element in entries, written
 * before serializing and parsed back afterward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SerializableList<T> : List<T>, ISerializationCallbackReceiver
{
    [SerializeField] private List<string> entries;
    public void OnBeforeSerialize()
    {
        entries = new List<string>();
        for (int i = 0; i < this.Count; i++)
        {
            var entry = this[i];
            string json = JsonUtility.ToJson(entry);
            entries.Add(json);
        }
    }
    
    public void OnAfterDeserialize()
    {
        // Clearing first keeps elements from doubling on each deserialize; a null entries list
        // leaves the list empty.
        this.Clear();
        if (entries == null)
        {
            return;
        }

        for (int i = 0; i < entries.Count; i++)
        {
            var entry = JsonUtility.FromJson<T>(entries[i]);
            this.Add(entry);
        }
    }

}
