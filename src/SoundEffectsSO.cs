/*
 * An Odin-serialized asset holding two string-keyed sound dictionaries. Each one survives Unity
 * serialization by flattening itself into a list before saving and rebuilding the dictionary after
 * loading. SoundEffectDictionary saves only the values and rebuilds each key from the value's
 * GetKey(). NewSFXDictionary saves explicit key/value pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

public class SoundEffectsSO : Sirenix.OdinInspector.SerializedScriptableObject
{

    [Serializable]
    public class SoundEffectDictionary : Dictionary<string, SceneDataSO.SoundEffect>, ISerializationCallbackReceiver
    {

        [SerializeField]
        private List<SceneDataSO.SoundEffect> entries;

        public void OnBeforeSerialize()
        {
            // A new list is built on every save, so entries always reflects the dictionary's
            // current contents.
            entries = new List<SceneDataSO.SoundEffect>();
            foreach(KeyValuePair<string, SceneDataSO.SoundEffect> pair in this)
            {
                entries.Add(pair.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            // Clearing first stops a repeated deserialization from adding the same keys twice.
            this.Clear();

            if (entries == null)
            {
                return;
            }

            for (int i = 0; i < entries.Count; i++)
            {
                string key = entries[i].GetKey();
                SceneDataSO.SoundEffect value = entries[i];
                // Add throws ArgumentException if two entries return the same GetKey() value.
                base.Add(key, value);
            }
        }

    }


    [Serializable]
	public class NewSFXDictionary : Dictionary<string, SFXSO>, ISerializationCallbackReceiver
	{
        [SerializeField]
        private List<KeyPair<string, SFXSO>> entries = new List<KeyPair<string, SFXSO>>();

        public void OnBeforeSerialize()
        {
            // Copies each pair into a serializable KeyPair, because Unity does not serialize
            // Dictionary itself.
            entries = new List<KeyPair<string, SFXSO>>();
            foreach (KeyValuePair<string, SFXSO> pair in this)
            {
                KeyPair<string, SFXSO> kp = new KeyPair<string, SFXSO>();
                kp.key = pair.Key;
                kp.value = pair.Value;
                entries.Add(kp);
            }
        }

        public void OnAfterDeserialize()
        {
            this.Clear();

            // Entries are restored in list order; a duplicate key in the list makes Add throw.
            foreach (var keypair in entries)
            {
                this.Add(keypair.key, keypair.value);
            }

        }

    }


    public SoundEffectDictionary effectDict;

    public NewSFXDictionary newSFXDict;


    public void PopulateData(List<SceneDataSO.SoundEffect> effectList)
    {

    }

}
