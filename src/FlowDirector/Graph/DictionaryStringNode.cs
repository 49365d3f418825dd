/*
 * Makes a string-to-Node dictionary storable by Unity. Entries are mirrored into parallel key and
 * value lists before saving, and the dictionary is rebuilt from them by index after loading.
 */
using System.Collections.Generic;
using UnityEngine;
using XNode;

namespace FlowDirector.Graph
{
	[System.Serializable]
	public class DictionaryStringNode : Dictionary<string, Node>, ISerializationCallbackReceiver
	{
		[SerializeField]
		private List<string> keys = new List<string>();

		[SerializeField]
		private List<Node> values = new List<Node>();

		public void OnBeforeSerialize()
		{
			// Clearing first keeps stale entries from earlier saves out of the lists.
			keys.Clear();
			values.Clear();
			foreach (KeyValuePair<string, Node> pair in this)
			{
				keys.Add(pair.Key);
				values.Add(pair.Value);
			}
		}

		public void OnAfterDeserialize()
		{
			this.Clear();

			if (keys.Count != values.Count)
			{
				// Unequal list lengths cannot be paired by index, so loading fails with the
				// dictionary already emptied.
				throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));
			}

			for (int i = 0; i < keys.Count; i++)
			{
				// A duplicate stored key makes Add throw.
				this.Add(keys[i], values[i]);
			}
		}
	}
}
