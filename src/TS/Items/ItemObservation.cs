/*
 * Holds the serializable data behind item observation texts: a save record for collectable items,
 * language-keyed text tables, archive page data and a map between two text ids. ItemObsTextLocList
 * and IntToExtTextID inherit from Dictionary and implement Unity's ISerializationCallbackReceiver.
 * Before Unity serializes them they copy their entries into a serialized list, and after loading
 * they rebuild the dictionary from that list, because Unity's serializer does not store Dictionary
 * contents. ItemObsText.GetLocalizedText reads an ItemObsTextLocList entry for the requested
 * language. If that language is missing, it returns a one-line banner instead.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace TS.Items
{
    [Serializable]
    public class CollectableItemSaveData : CollectableSaveData
    {
        public int ItemAmmount;
        public bool IsEquiped;
        public int WeaponAmmoRounds;
        public List<string> FoundedArchiveFolderParts;
        /// <summary>
        /// Private and without [SerializeField], so Unity's serializer does not store it. Each
        /// constructor gives every new instance its own random GUID string.
        /// </summary>
        private string guid;

        public CollectableItemSaveData(CollectableBase collectableBase) : base(collectableBase)
        {
            guid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Uses CollectableSaveData's parameterless constructor, so nothing is copied from a
        /// CollectableBase; only the guid is set.
        /// </summary>
        public CollectableItemSaveData()
        {
            guid = Guid.NewGuid().ToString();
        }
    }

    public class ItemObservation
    {
        /// <summary>
        /// Plain dictionary with no serialization callbacks, unlike ItemObsTextLocList below.
        /// </summary>
        public class ItemObsTextDict : Dictionary<string, ItemObsText>
        {
        }

        public class ItemObsTextLocDict : Dictionary<SceneDataSO.LanguagesEnum, ItemObsTextLocalized>
        {
        }
        
        [System.Serializable]
        public class ItemObsTextLocList : Dictionary<SceneDataSO.LanguagesEnum, ItemObsTextLocalized>, ISerializationCallbackReceiver
        {
            [SerializeField] 
            private List<ItemObsTextLocalized> data = new List<ItemObsTextLocalized>();
            
            /// <summary>
            /// Rebuilds the dictionary from the list, using each entry's own id as its key.
            /// Dictionary.Add throws if two entries share an id, so every language may appear only
            /// once in data.
            /// </summary>
            public void OnAfterDeserialize()
            {
                this.Clear();
                foreach (var serializedDataEntry in data)
                {
                    this.Add(serializedDataEntry.id, serializedDataEntry);
                }
            }
            /// <summary>
            /// Flattens the dictionary into data and stamps each value with its key, so that
            /// OnAfterDeserialize can recover the key from the value alone.
            /// </summary>
            public void OnBeforeSerialize()
            {
                data.Clear();
                foreach (var kvp in this)
                {
                    data.Add(kvp.Value);
                    // Setting id after Add still reaches the listed entry, because
                    // ItemObsTextLocalized is a class and the list holds the same object.
                    kvp.Value.id = kvp.Key;
                }
            }
        }

        [System.Serializable]
        [HideReferenceObjectPicker]
        public class ItemObsTextLocalized
        {
            [MultilineAttribute]
            public List<string> textList;
            [HideInInspector] 
            public SceneDataSO.LanguagesEnum id;
        }

        public enum TextType
        {
            NONE,
            LETTERPOPUP,
            BANNER
        }

        [Serializable]
        public class ConsolidatedLocalizedText
        {
            public TextType type;
            public List<string> text;

            /// <summary>
            /// Builds a fresh instance on every read, so a caller that edits the returned list does
            /// not change what later callers get.
            /// </summary>
            public static ConsolidatedLocalizedText Wrong
            {
                get
                {
                    ConsolidatedLocalizedText itemObsText = new ConsolidatedLocalizedText() {text = new List<string>()};
                    itemObsText.text.Add("Error: Cant obtain text");
                    itemObsText.type = TextType.BANNER;
                    return itemObsText;
                }
            }
        }

        [Serializable]
        public class IntToExtTextIDDict : Dictionary<string, string>
        {
        }

        [Serializable]
        public class IntToExtTextIDKey
        {
            public string key;
            public string value;
        }

        [Serializable]
        public class IntToExtTextID : Dictionary<string, string>, ISerializationCallbackReceiver
        {
            [SerializeField] private List<IntToExtTextIDKey> data = new List<IntToExtTextIDKey>();

            public void OnAfterDeserialize()
            {
                this.Clear();
                foreach (var serializedDataEntry in data)
                {
                    if (!this.ContainsKey(serializedDataEntry.key))
                    {
                        this.Add(serializedDataEntry.key, serializedDataEntry.value);
                    }
                }
            }
            public void OnBeforeSerialize()
            {
                data.Clear();

                foreach (var pair in this)
                {
                    var keyValuePair = new IntToExtTextIDKey();
                    keyValuePair.key = pair.Key;
                    keyValuePair.value = pair.Value;
                    data.Add(keyValuePair);
                }
            }
        }

        [Serializable]
        public class ItemObsText
        {
            [HideInInspector] public string id;
            public TextType textType;
            [SerializeField] public ItemObsTextLocList locTexts;

            /// <summary>
            /// The id parameter shadows the field and is used only in the error message. On
            /// success, text is the very list stored in locTexts, so changes to it alter the asset
            /// data. A missing language, or a language whose textList is null, yields a BANNER
            /// saying "No lang data".
            /// </summary>
            public ConsolidatedLocalizedText GetLocalizedText(string id, SceneDataSO.LanguagesEnum lang)
            {
                ConsolidatedLocalizedText itemObsText = new ConsolidatedLocalizedText();

                if (locTexts.ContainsKey(lang) && locTexts[lang].textList != null)
                {
                    itemObsText.type = this.textType;
                    itemObsText.text = locTexts[lang].textList;
                }
                else
                {
                    Debug.LogError("ObjectID: " + id + " don't have data for current lang");
                    itemObsText.type = TextType.BANNER;
                    itemObsText.text = new List<string>() {"No lang data"};
                }

                return itemObsText;
            }
        }

        [Serializable]
        [HideReferenceObjectPicker]
        public class ArchiveFileText
        {
            [HideInInspector] public string id;
            public bool InitialAvailable;
            public Material pageMaterial;
            public List<string> textOnPageList;
        }

        [Serializable]
        public class ArchiveFileDict : Dictionary<string, ArchiveFileText>
        {
        }
    }

    [Serializable]
    public class MultiLanguageText
    {
        public SceneDataSO.LanguagesEnum languageID;
        public List<string> text;

        /// <summary>
        /// Sets only the language; text stays null until the caller assigns it.
        /// </summary>
        public MultiLanguageText(SceneDataSO.LanguagesEnum lang)
        {
            languageID = lang;
        }
    }
}
