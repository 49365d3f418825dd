/*
 * Lets a Dictionary survive Unity serialization: each pair is written as a JSON string of a
 * KeyPair before serialization, and the dictionary is rebuilt from those strings afterwards. Keys
 * and values therefore have to be types JsonUtility can write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SerializableDictionary<T, K> : Dictionary<T, K>, ISerializationCallbackReceiver 
{
    [SerializeField] private List<string> entries;

    public void OnBeforeSerialize()
    {
        entries = new List<string>();

        foreach(KeyValuePair<T, K> element in this)
        {
            KeyPair<T, K> keyPair = new KeyPair<T, K>();
            keyPair.key = element.Key;
            keyPair.value = element.Value;
            string json = JsonUtility.ToJson(keyPair);
            entries.Add(json);
        }
    }


    public void OnAfterDeserialize()
    {
        // Clearing first drops pairs from an earlier state; a duplicate key among the entries
        // makes Add throw.
        this.Clear();

        for (int i = 0; i < entries.Count; i++)
        {
            KeyPair<T, K> keyPair = JsonUtility.FromJson<KeyPair<T, K>>(entries[i]);

            T key = keyPair.key;
            K value = keyPair.value;
            this.Add(key, value);
        }
    }

}
