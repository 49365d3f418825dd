/*
 * Serializable save record for one collectable: its IDs, a deleted flag and ItemObsData, a
 * free-form string of "|"-separated slots that GetObsDataOnIndex reads and SetObsDataOnIndex
 * writes by index, padding with empty slots as needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace TS.Items
{
        [Serializable]
        public class CollectableSaveData
        {
                public bool                     markAsDeleted;
                public string                   CollectableId;
                public int                      CollectableUniqueId = -1;
                public string                   CollectableGUID;

                /// <summary>
                /// In case of unusual data needed in item save
                /// </summary>
                public string ItemObsData;
                /// <summary>
                /// Serialized type info
                /// </summary>
                [SerializeField]
                protected string parentType;
                /// <summary>
                /// Serialized data - should not be accessed directly
                /// </summary>
                [SerializeField]
                protected string serializedData;

                /// <summary>
                /// Copies only the interactable ID and the raw slot string from the collectable;
                /// the other fields keep their defaults.
                /// </summary>
                public CollectableSaveData(CollectableBase collectableBase)
                {
                        CollectableId       = collectableBase.interactableID;
                        ItemObsData         = collectableBase.itemObsBehaviourData;
                }

                public CollectableSaveData()
                {
                }
                /// <summary>
                /// Splits on "|" and returns the slot, or null past the end: for "a|b", index 1
                /// gives "b" and index 2 gives null.
                /// </summary>
                public string GetObsDataOnIndex(int index)
                {
                        string[] data = ItemObsData.Split('|');
                        if (index > data.Length-1)
                        {
                                return null;
                        }
                        return data[index];
                }
                
                /// <summary>
                /// Writes one slot and keeps the rest. An empty string is first replaced by index+1
                /// empty slots, so index 2 starts from "||". For "a|b", index 3 and "x", padding
                /// gives four slots and the result is "a|b||x".
                /// </summary>
                public void SetObsDataOnIndex(int index,string data)
                {
                        if (string.IsNullOrEmpty(ItemObsData))
                        {
                                List<string> dataList = new List<string>();
                                for (int i = 0; i <= index; i++)
                                {
                                        if (i != 0)
                                        {
                                                dataList.Add("|");
                                        }
                                        dataList.Add("");
                                }
                                ItemObsData = String.Join("", dataList);
                        }
                        string[] lines = ItemObsData.Split('|');

                        if (index > lines.Length-1)
                        {
                                AddSpaces(index, ref lines);
                        }
                        lines[index] = data;
                        ItemObsData = String.Join("|", lines);
                }

                /// <summary>
                /// Rebuilds the array at length maxIndex+1, copying the existing slots and filling
                /// the rest with empty strings; ref replaces the caller's array.
                /// </summary>
                void AddSpaces(int maxIndex,ref string[] data)
                {
                        List<string> dataList = new List<string>();
                        for (int i = 0; i <= maxIndex; i++)
                        {
                                string value = "";
                                if (i < data.Length)
                                {
                                        value = data[i];
                                }
                                dataList.Add(value);
                        }
                        data = dataList.ToArray();
                }
        }
}
