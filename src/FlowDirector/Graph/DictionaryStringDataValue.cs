/*
 * Makes a string-to-DataValue dictionary storable by Unity. Before serializing, it mirrors its
 * entries into two parallel lists. After deserializing, it rebuilds itself from them, pairing keys
 * and values by index. Generate fills a new instance from any plain dictionary.
 */
using FlowDirector.Data;
using System.Collections.Generic;
using UnityEngine;

namespace FlowDirector.Graph
{
	[System.Serializable]
	public class DictionaryStringDataValue : Dictionary<string, DataValue>, ISerializationCallbackReceiver
	{
		[SerializeField]
		private List<string> keys = new List<string>();

		[SerializeField]
		private List<DataValue> values = new List<DataValue>();

		public void OnBeforeSerialize()
		{
			// The lists are cleared first so entries removed since the last save do not linger.
			keys.Clear();
			values.Clear();
			foreach (KeyValuePair<string, DataValue> pair in this)
			{
				keys.Add(pair.Key);
				values.Add(pair.Value);
			}
		}

		public void OnAfterDeserialize()
		{
			this.Clear();

			// Pairs are matched by position, so differing counts cannot be paired. The throw comes
			// after Clear, which leaves the dictionary empty.
			if (keys.Count != values.Count)
			{
				throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));
			}

			for (int i = 0; i < keys.Count; i++)
			{
				// Add throws if the stored keys contain a duplicate.
				this.Add(keys[i], values[i]);
			}
		}

		/// <summary>
		/// Keys and values are added as they are, without cloning. A duplicate key cannot occur
		/// because the source is itself a dictionary.
		/// </summary>
		public static DictionaryStringDataValue Generate(Dictionary<string, DataValue> dictionary)
		{
			DictionaryStringDataValue newDict = new DictionaryStringDataValue(); 
			
			foreach (var p in dictionary)
			{
				newDict.Add(p.Key, p.Value);
			}

			return newDict;
		}
	}
}
