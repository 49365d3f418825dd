/*
 * Maps archive file ids to their texts and persists the map through a list of values. Before
 * serializing, each key is copied into its value's id, and after loading the map is rebuilt from
 * those ids. GetInitialSaveData lists the keys of files that start out available.
 */
using System.Collections.Generic;
using Sirenix.Utilities;
using UnityEngine;

namespace TS.Items
{
    [System.Serializable]
    public class ArchiveFolder : Dictionary<string, ItemObservation.ArchiveFileText>, ISerializationCallbackReceiver
    {
        //-------------------------------------
        [SerializeField] private List<ItemObservation.ArchiveFileText> valueList = new List<ItemObservation.ArchiveFileText>();
        //-------------------------------------
        public void OnBeforeSerialize()
        {
            valueList.Clear();

            foreach (var i in this)
            {
                // Null values are skipped, so they are lost on save.
                if (i.Value != null)
                {
                    i.Value.id = i.Key;
                    valueList.Add(i.Value);
                }
            }
        }

        public void OnAfterDeserialize()
        {
            this.Clear();
            foreach (var i in valueList)
            {
                // Entries with a null or empty id are dropped, and on a repeated id the first
                // entry wins instead of throwing.
                if (i != null && string.IsNullOrEmpty(i.id) == false)
                {
                    if (this.ContainsKey(i.id) == false)
                    {
                        this.Add(i.id, i);
                    }
                }
            }
        }

        // Utils
        public List<string> GetInitialSaveData()
        {
            var output = new List<string>();

            this.ForEach((keyPair) =>
            {
                var value = keyPair.Value;
                var key = keyPair.Key;

                if (value.InitialAvailable == true)
                {
                    output.Add(key);
                }
            });

            // An empty result is returned as null, not as an empty list.
            if (output.Count > 0)
            {
                return output;
            }

            return null;
        }
    }
    //---------------------------------------------------------------------------------
}
