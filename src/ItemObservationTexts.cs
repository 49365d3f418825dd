/*
 * Stores item observation texts keyed by id in a dictionary that Unity can serialize through a
 * backing list of values.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class ItemObservationTexts : SerializedScriptableObject
{

    [Serializable] 
    public class ItemObsTextList : Dictionary<string, TS.Items.ItemObservation.ItemObsText>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TS.Items.ItemObservation.ItemObsText> data = new List<TS.Items.ItemObservation.ItemObsText>();

        public void OnAfterDeserialize()
        {
            Clear();
            foreach (var text in data)
            {
                // Dictionary.Add throws on a repeated id, so every text needs a distinct id.
                Add(text.id, text);
            }
        }

        public void OnBeforeSerialize()
        {
            // Each value's id is overwritten with its key, so after a reload the keys are rebuilt
            // from those ids.
            data.Clear();
            foreach (var pair in this)
            {
                data.Add(pair.Value);
                pair.Value.id = pair.Key;
            }
        }
    }

    public class ItemObsTextDict : Dictionary<string, TS.Items.ItemObservation.ItemObsText> { }
    
    [SerializeField]
    public ItemObsTextList itemTexts;
}
