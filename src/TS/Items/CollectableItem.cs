/*
 * Item-specific collectable data: inventory flags and amounts, mix ids, healing values, extra
 * observation text and an optional archive folder. Its copy constructor extends the base copy,
 * GenerateSaveData turns the current amount and found archive parts into a
 * CollectableItemSaveData, and IsArchiveFolder tells archive items apart by whether their folder
 * has entries.
 */
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using static SceneDataSO;
using static UnityEngine.Object;



namespace TS.Items
{
    [System.Serializable]
    public class CollectableItem : CollectableBase
    {
        [TableColumnWidth(300, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public enum ItemType
        {
            Item,
            Resources,
            Archives
        }
        /// <summary>
        /// Overrides the base None, so type reads Item for every CollectableItem.
        /// </summary>
        public override CollectableType type { get { return CollectableType.Item; } }
        [VerticalGroup("Mouse Sprite")]
        [InlineEditor(InlineEditorModes.LargePreview, InlineEditorObjectFieldModes.Boxed)]
        [TableColumnWidth(150, false)]
        public Sprite UiSpriteMouse;


        public ItemType itemType;

        [TableColumnWidth(300, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public string InteractuableToMixID;

        [TableColumnWidth(300, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public string InteractuableOnMixID;

        /// <summary>
        /// Defaults to 99 for new instances; the copy constructor carries over the source's value.
        /// </summary>
        [TableColumnWidth(180, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public int MaxAmount = 99;

        [TableColumnWidth(180, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public bool IsUsable;

        [TableColumnWidth(180, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public bool IsGrabbable;

        [TableColumnWidth(180, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public bool IsWeapon;

        [TableColumnWidth(180, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public bool IsStackeable;

        /// <summary>
        /// Amount starts at 0; GenerateSaveData stores it as ItemAmmount.
        /// </summary>
        [TableColumnWidth(180, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public int Amount;

        [TableColumnWidth(180, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public bool IsHealth;

        [TableColumnWidth(180, false)]
        [VerticalGroup("Item Settings")]
        [LabelWidth(150)]
        public int HealAmount;

        public bool isSkin;

        [VerticalGroup("Extra Text")]
        [TableColumnWidth(500, false)]
        [LabelWidth(140)]
        public ItemObservation.IntToExtTextID ObsTextDic;

        [VerticalGroup("Archive Folder")]
        public ArchiveFolder ArchiveFolderData;

        /// <summary>
        /// Does not copy fields beyond those listed; ArchiveFolderData and ObsTextDic share the
        /// source instances.
        /// </summary>
        public CollectableItem(CollectableItem colItem) : base (colItem)
        {
            this.UiSpriteMouse = colItem.UiSpriteMouse;
            this.InteractuableToMixID = colItem.InteractuableToMixID;
            this.InteractuableOnMixID = colItem.InteractuableOnMixID;
            this.IsUsable = colItem.IsUsable;
            this.IsGrabbable = colItem.IsGrabbable;
            this.IsWeapon = colItem.IsWeapon;
            this.IsHealth = colItem.IsHealth;
            this.itemType = colItem.itemType;
            this.HealAmount = colItem.HealAmount;
            this.isSkin = colItem.isSkin;
            this.IsStackeable = colItem.IsStackeable;
            this.Amount = colItem.Amount;
            this.MaxAmount = colItem.MaxAmount;
            this.ArchiveFolderData = colItem.ArchiveFolderData;
            this.ObsTextDic = colItem.ObsTextDic;
        }


        public override CollectableSaveData GenerateSaveData()
        {
            var saveData = new CollectableItemSaveData(this);
            // The saved amount is the int value of Amount at the moment of saving, so later
            // changes to Amount are not reflected until save data is generated again.
            saveData.ItemAmmount = Amount;
            
            // With no folder data the null-conditional yields null, and a folder may also return
            // null; both cases fall through to an empty list below, so the saved parts list is
            // never null.
            saveData.FoundedArchiveFolderParts = ArchiveFolderData?.GetInitialSaveData();

            if (saveData.FoundedArchiveFolderParts == null)
            {
                saveData.FoundedArchiveFolderParts = new List<string>();
            }
            return saveData;
        }

        /// <summary>
        /// Like the base, always returns null, whatever textId is.
        /// </summary>
        public override CollectableText GetText(string textId)
        {
            return null;
        }

        #region Archive Folder Methods

        /// <summary>
        /// Archive items are those with folder data holding at least one entry: null folder data or
        /// a folder with Count 0 both give false, a folder with Count 2 gives true.
        /// </summary>
        public bool IsArchiveFolder()
        {
            return ArchiveFolderData is not null && ArchiveFolderData.Count > 0;
        }
        #endregion
    }
}
