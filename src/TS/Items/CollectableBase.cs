/*
 * Serializable base data for a collectable: an id, per-language descriptions, sprites, an
 * observable prefab and an addressable name, arranged for an Odin inspector table. The copy
 * constructor takes these values from another instance, GenerateSaveData wraps the instance in a
 * CollectableSaveData, and CollectableItem overrides type, GenerateSaveData and GetText.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneDataSO;

namespace TS.Items
{
    [System.Serializable]
    public class CollectableBase
    {
     
        /// <summary>
        /// The id is serialized through this private field so the inspector edits it, while code
        /// reads and writes it through interactableID.
        /// </summary>
        [SerializeField]
        string InteractuableId;
        public string interactableID
        {
            get
            {
                return this.InteractuableId;
            }
            set
            {
                InteractuableId = value;
            }
        }

        
        [HideInInspector]
        public string InstanceID;
     
        [VerticalGroup("Item Description")]
        [TableColumnWidth(300, false)]
        public List<ItemDescription> ItemDescription;
       
        [InlineEditor(InlineEditorModes.LargePreview, InlineEditorObjectFieldModes.Boxed)]
        public Sprite UiSprite;

        [VerticalGroup("Mouse Sprite")]
        [TableColumnWidth(100, false)]
        [HideIf("@true")]
        public bool dummy;

        [InlineEditor(InlineEditorModes.LargePreview, InlineEditorObjectFieldModes.Boxed)]
        public GameObject ObservableItem; 

        public string addressableItemName;
        [HideInInspector]
        public string tempItemDescription;
        [VerticalGroup("Item Settings")]
        [LabelText("Item State")]
        [TableColumnWidth(300, false)]
        [LabelWidth(150)]
        public string itemObsBehaviourData;

        [HideInInspector]
        public ItemObsBehaviour itemBehaviour ;
        /// <summary>
        /// Returns None here; CollectableItem overrides it to report Item.
        /// </summary>
        public virtual CollectableType type { get { return CollectableType.None; } }
        public CollectableBase(CollectableBase colBase)
        {
            this.ItemDescription = new List<ItemDescription>();
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.EN));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.ES));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.GER));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.FR));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.RU));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.IT));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.POR));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.KR));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.CH));
            this.ItemDescription.Add(new ItemDescription(LanguagesEnum.JP));
            addressableItemName = "";
            InteractuableId = colBase.InteractuableId;
            // This replaces the ten-language list built above with the source's list object, so
            // both instances share one description list; likewise the empty addressableItemName
            // set earlier is overwritten below. InstanceID and itemBehaviour are not copied.
            ItemDescription = colBase.ItemDescription;
            UiSprite = colBase.UiSprite;
            ObservableItem = colBase.ObservableItem;
            tempItemDescription = colBase.tempItemDescription;
            itemObsBehaviourData = colBase.itemObsBehaviourData;
            addressableItemName = colBase.addressableItemName;
        }

        public virtual CollectableSaveData GenerateSaveData()
        {
            return new CollectableSaveData(this);
        }

        public virtual CollectableText GetText(string textId)
        {
            return null;
        }
    }
}
