/*
 * Lets Unity serialize a string HashSet by copying its items into the serialized keys list before
 * saving and rebuilding the set from that list after loading.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Abstract.SerializableCollection
{
    [System.Serializable]
    public class HashSetString : HashSet<string>, ISerializationCallbackReceiver
    {
        [SerializeField] private List<string> keys = new List<string>();
        public void OnBeforeSerialize()
        {
            keys.Clear();
            foreach (string item in this)
            {
                keys.Add(item);
            }
        }

        public void OnAfterDeserialize()
        {
            // Cleared first so items from before the load do not stay in the set.
            Clear();
            for (int i = 0; i < keys.Count; i++)
            {
                Add(keys[i]);
            }
        }
    }
}
