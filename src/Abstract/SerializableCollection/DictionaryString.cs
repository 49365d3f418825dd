/*
 * Makes a string-to-string dictionary survive Unity serialization: before saving, its pairs are
 * copied into two parallel serialized lists, and after loading the dictionary is rebuilt from
 * them. The lists must stay the same length and index-aligned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Abstract.SerializableCollection
{
    [Serializable]
    public class DictionaryString : Dictionary<string, string>, ISerializationCallbackReceiver
    {

        [SerializeField] 
        private List<string> keys = new List<string>();
        
        [SerializeField] 
        private List<string> values = new List<string>();
        
        // save the dictionary to lists
        public void OnBeforeSerialize()
        {
            keys.Clear();
            values.Clear();
            foreach(KeyValuePair<string, string> pair in this)
            {
                keys.Add(pair.Key);
                values.Add(pair.Value);
            }
        }

        // load dictionary from lists
        public void OnAfterDeserialize()
        {
            this.Clear();

            // A length mismatch means keys and values can no longer be paired, so loading fails
            // with an exception rather than pairing the wrong entries.
            if(keys.Count != values.Count)
                throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));

            // Dictionary.Add throws on a duplicate key, so a list holding the same key twice
            // aborts the rebuild.
            for(int i = 0; i < keys.Count; i++)
                this.Add(keys[i], values[i]);
        }
    }
}
