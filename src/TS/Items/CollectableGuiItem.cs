/*
 * Pairs an item definition with one saved instance and presents them to the GUI. Most properties
 * read the definition, while the id, count, equipped flag and GUID read the save record. Each
 * wrapper owns a WeaponHelper over the same pair, which also decides whether two items can be
 * combined as a weapon and its ammo.
 */
using System.Collections.Generic;

namespace TS.Items
{
    public class CollectableGuiItem
    {
        CollectableItem m_itemForm;
        CollectableSaveData m_itemInstance;
        public string NewlyAddedFolderItem;

        public WeaponHelper WeaponHelper;

        public CollectableGuiItem(CollectableItem itemForm, CollectableSaveData itemInstance)
        {
            m_itemForm = itemForm;
            m_itemInstance = itemInstance;
            // The direct cast throws InvalidCastException for a save record of another subtype,
            // while a null record passes through as null.
            WeaponHelper = new WeaponHelper(this, m_itemForm, (CollectableItemSaveData)m_itemInstance);
        }

        public string AddressableItemName
        {
            get { return m_itemForm.addressableItemName; }
        }

        public string ItemBaseId
        {
            get { return m_itemForm.interactableID; }
        }

        public UnityEngine.Sprite UiSprite
        {
            get { return m_itemForm.UiSprite; }
        }

        public UnityEngine.Sprite UiSpriteMouse
        {
            get { return m_itemForm.UiSpriteMouse; }
        }

        public List<ItemDescription> ItemDescription
        {
            get
            {
                return this.m_itemForm.ItemDescription;
            }
        }

        public UnityEngine.GameObject ObservableItem
        {
            get
            {
                return m_itemForm.ObservableItem;
            }
        }

        public bool IsItem
        {
            get
            {
                return m_itemForm.itemType == CollectableItem.ItemType.Item;
            }
        }

        public bool IsResource
        {
            get
            {
                return m_itemForm.itemType == CollectableItem.ItemType.Resources;
            }
        }

        public bool IsArchive
        {
            get
            {
                return m_itemForm.itemType == CollectableItem.ItemType.Archives;
            }
        }

        public bool IsSkin
        {
            get
            {
                return m_itemForm.isSkin;
            }
        }

        public bool IsUsable
        {
            get { return m_itemForm.IsUsable; }
        }

        public bool IsGrabbable
        {
            get { return m_itemForm.IsGrabbable; }
        }

        public bool IsWeapon
        {
            get { return m_itemForm.IsWeapon; }
        }

        public bool IsHealth
        {
            get { return m_itemForm.IsHealth; }
        }

        public int HealAmount
        {
            get { return m_itemForm.HealAmount; }
        }

        /// <summary>
        /// The instance's unique id, which InventoryItems uses as the cache key and the
        /// grabbed-item key.
        /// </summary>
        public int ItemId
        {
            get
            {
                return m_itemInstance.CollectableUniqueId;
            }
        }

        public bool IsWeaponEquipped
        {
            get
            {
                // Reads only the saved flag and does not check IsWeapon; records that are not
                // CollectableItemSaveData count as not equipped.
                if (m_itemInstance is CollectableItemSaveData savedItem)
                    return savedItem.IsEquiped;
                else
                    return false;
            }
        }

        public bool IsStackeable
        {
            get
            {
                // The only member here that tolerates a missing definition, returning false for
                // it.
                return m_itemForm != null && m_itemForm.IsStackeable;
            }
        }
        /// <summary>
        /// Save records that are not item records read as 0 and ignore writes.
        /// </summary>
        public int Count
        {
            get
            {
                if (m_itemInstance is CollectableItemSaveData saveInstance)
                    return saveInstance.ItemAmmount;
                else
                    return 0;
            }
            set
            {
                if (m_itemInstance is CollectableItemSaveData saveInstance)
                    saveInstance.ItemAmmount = value;
            }
        }

        public CollectableText GetText(string textId)
        {
            return m_itemForm.GetText(textId);
        }

        public CollectableSaveData GetSaveData()
        {
            return m_itemInstance;
        }

        public CollectableItemSaveData GetItemSaveData()
        {
            if (m_itemInstance is CollectableItemSaveData item_save_data)
                return item_save_data;
            else
                return null;
        }

        public CollectableBase GetBaseItem()
        {
            return m_itemForm;
        }

        public CollectableItem GetItemForm()
        {
            return m_itemForm;
        }

        /// <summary>
        /// The per-instance GUID that InventoryItems.Add assigns to new items, or null when there
        /// is no save record.
        /// </summary>
        public string UID
        {
            get
            {
                if (GetSaveData() != null)
                    return GetSaveData().CollectableGUID;

                return null;
            }
        }

        /// <summary>
        /// Unlike Count, returns -1 rather than 0 when there is no item save record, so callers can
        /// tell missing data from an empty stack.
        /// </summary>
        public int InstanceAmount
        {
            get
            {
                if (GetSaveData() != null)
                {
                    if (GetSaveData() is CollectableItemSaveData result)
                        return result.ItemAmmount;
                }

                return -1;
            }
        }

        public CollectableItem ItemBase
        {
            get { return m_itemForm; }
        }

        /// <summary>
        /// True when the definition has folder data, independent of the Archives item type that
        /// IsArchive tests.
        /// </summary>
        public bool IsArchiveFile
        {
            get
            {
                return m_itemForm.ArchiveFolderData != null;
            }
        }

        /// <summary>
        /// Returns the first description whose language matches. Without one, it logs and returns
        /// that same fixed message, so callers get text rather than null.
        /// </summary>
        public string GetItemDescription(SceneDataSO.LanguagesEnum lang)
        {
            foreach (ItemDescription description in ItemDescription)
            {
                if (lang == description.languageID)
                {
                    return description.description;
                }
            }

            UnityEngine.Debug.LogError("El item no tiene una descripcion para el lenguaje actual!!");
            return "El item no tiene una descripcion para el lenguaje actual!!";
        }

        /// <summary>
        /// Returns null instead of throwing when the definition has no commentary dictionary or
        /// lacks the id.
        /// </summary>
        public string GetObsCommentaryID(string id)
        {
            if (m_itemForm.ObsTextDic == null)
            {
                return null;
            }

            if (!m_itemForm.ObsTextDic.ContainsKey(id))
            {
                return null;
            }

            return m_itemForm.ObsTextDic[id];
        }

        /// <summary>
        /// A weapon paired with its matching ammo is the only combination accepted.
        /// </summary>
        public static bool ItemsCanBeConsumedBetweenThem(CollectableGuiItem itemSelected, CollectableGuiItem itemTarget)
        {
            if (ItemsAreWeaponAndCorrectAmmoPair(itemSelected, itemTarget))
                return true;
            return false;
        }
        /// <summary>
        /// Symmetric, so either item may be the weapon. The isWeapon test runs first, so ammoID,
        /// which needs weapon extra data, is read only on the weapon side. For example, a weapon
        /// whose ammoID equals the other item's ItemBaseId returns true.
        /// </summary>
        public static bool ItemsAreWeaponAndCorrectAmmoPair(CollectableGuiItem itemSelected, CollectableGuiItem itemTarget)
        {
            var selectedItemHelper = itemSelected.WeaponHelper;
            var targetItemHelper = itemTarget.WeaponHelper;

            if (selectedItemHelper.isWeapon && selectedItemHelper.ammoID == itemTarget.ItemBaseId)
                return true;

            if (targetItemHelper.isWeapon && targetItemHelper.ammoID == itemSelected.ItemBaseId)
                return true;

            return false;
        }
    }
}
