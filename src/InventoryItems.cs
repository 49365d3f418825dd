/*
 * Builds and caches GUI wrappers for the player's collected items and keeps the grabbed-item save
 * dictionaries in step with additions, updates and removals. Save records come from the gameplay
 * data delegate on every access, definitions come from the scene data, and weapon extra data comes
 * from a dictionary built once from the scene's weapon definitions. GUI items are cached under
 * their unique instance id as text, so the type-filtered lists, equippedWeapon and Add share one
 * wrapper per saved instance. Destroy drops every reference, so the object cannot be used
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryItems
{
    GameplaySceneManager m_gameplayManager;
    UserDataManager m_dataManager;
    GetGameplayData m_gameplayData;

    /// <summary>
    /// Keyed by CollectableUniqueId as text. Entries are added only by AddToCached and removed only
    /// by Remove, so a wrapper stays here even when UpdateItem later replaces its save record.
    /// </summary>
    Dictionary<string, TS.Items.CollectableGuiItem> m_cachedItems = new Dictionary<string, TS.Items.CollectableGuiItem>();

    SceneDataSO m_SceneDataCache;
    /// <summary>
    /// Reads and writes grabbedItemsDict through the delegate on each access, so the current
    /// gameplay data object is used rather than a reference kept here.
    /// </summary>
    private Dictionary<int, TS.Items.CollectableSaveData> m_grabbedItems
    {
        get { return m_gameplayData.Invoke().grabbedItemsDict; }
        set { m_gameplayData.Invoke().grabbedItemsDict = value; }
    }
    public void Destroy()
    {
        m_gameplayManager = null;
        m_dataManager = null;
        m_gameplayData = null;
        m_cachedItems = null;
        m_SceneDataCache = null;
    }
    public InventoryItems(UserDataManager dataManager, GameplaySceneManager sceneManager, GetGameplayData mGameplayData)
    {
        m_gameplayManager = sceneManager;
        m_dataManager = dataManager;
        m_gameplayData = mGameplayData;
    }

    /// <summary>
    /// Fetched from the gameplay manager on first use and reused afterwards while the cached
    /// reference still tests true.
    /// </summary>
    SceneDataSO SceneData
    {
        get
        {
            if (m_SceneDataCache)
                return m_SceneDataCache;

            m_SceneDataCache = m_gameplayManager.GetSceneData();
            return m_SceneDataCache;
        }
    }
    public List<TS.Items.CollectableGuiItem> resources
    {
        get
        {
            return GetItemsByType(TS.Items.CollectableItem.ItemType.Resources);
        }
    }

    public List<TS.Items.CollectableGuiItem> items
    {
        get
        {
            return GetItemsByType(TS.Items.CollectableItem.ItemType.Item);
        }
    }

    public List<TS.Items.CollectableGuiItem> files
    {
        get
        {
            return GetItemsByType(TS.Items.CollectableItem.ItemType.Archives);
        }
    }

    /// <summary>
    /// Walks every saved record. Cached wrappers are filtered by their definition's type. Uncached
    /// records are resolved from scene data and are built, cached and returned only when the type
    /// matches. Records of other types are not cached here, so they are looked up again on each
    /// call.
    /// </summary>
    private List<TS.Items.CollectableGuiItem> GetItemsByType(TS.Items.CollectableItem.ItemType itemType)
    {
        List<TS.Items.CollectableGuiItem> list_to_return = new List<TS.Items.CollectableGuiItem>();
        List<TS.Items.CollectableSaveData> saved_user_items = GetListOfSavedUserItems();
        foreach (TS.Items.CollectableSaveData saveData in saved_user_items)
        {
            TS.Items.CollectableGuiItem collectable_gui_item = GetItemFromCached(saveData);
            if (collectable_gui_item == null)
            {
                // A record whose CollectableId has no scene definition is logged and skipped
                // rather than aborting the whole list.
                TS.Items.CollectableItem collectable_item = SceneData.GetItem(saveData.CollectableId);
                if (collectable_item == null)
                {
                    Debug.LogError("item not found " + saveData.CollectableId);
                    continue;
                }
                if (collectable_item.itemType == itemType)
                {
                    TS.Items.CollectableGuiItem collectable = ItemOnGuiFactory(collectable_item, saveData);
                    // Cached under the same unique id that GetItemFromCached reads back.
                    AddToCached(collectable.ItemId.ToString(), collectable);
                    list_to_return.Add(collectable);
                }
            }
            else
            {
                if (collectable_gui_item.GetItemForm().itemType == itemType)
                    list_to_return.Add(collectable_gui_item);
            }
        }
        return list_to_return;
    }

    /// <summary>
    /// Returns a new list of the grabbed-item values in dictionary enumeration order, so callers
    /// may change the list without touching the saved dictionary.
    /// </summary>
    public List<TS.Items.CollectableSaveData> GetListOfSavedUserItems()
    {
        List<TS.Items.CollectableSaveData> collectableSaveDatas = new List<TS.Items.CollectableSaveData>();
        foreach (KeyValuePair<int, TS.Items.CollectableSaveData> GrabbedItem in m_grabbedItems)
        {
            collectableSaveDatas.Add(GrabbedItem.Value);
        }

        return collectableSaveDatas;
    }

    /// <summary>
    /// Looks up the cache by the record's unique id and returns null when no wrapper has been built
    /// for it yet.
    /// </summary>
    TS.Items.CollectableGuiItem GetItemFromCached(TS.Items.CollectableSaveData saveData)
    {
        string item_id = saveData.CollectableUniqueId.ToString();
        if (m_cachedItems.ContainsKey(item_id))
        {
            return m_cachedItems[item_id];
        }
        else
        {
            return null;
        }
    }

    Dictionary<string, SceneDataSO.GameItem_Weapon> m_AmmoPerWeaponDictCache;
    /// <summary>
    /// Built once from the scene's weapon definitions, keyed by weaponId; a duplicate weaponId
    /// makes Dictionary.Add throw during the build.
    /// </summary>
    Dictionary<string, SceneDataSO.GameItem_Weapon> AmmoPerWeaponDict
    {
        get
        {
            if (m_AmmoPerWeaponDictCache != null)
                return m_AmmoPerWeaponDictCache;
            m_AmmoPerWeaponDictCache = new Dictionary<string, SceneDataSO.GameItem_Weapon>();
            foreach (var weapon in SceneData.ItemDefinitions.weapons)
            {
                m_AmmoPerWeaponDictCache.Add(weapon.weaponId, weapon);
            }
            return m_AmmoPerWeaponDictCache;
        }
    }

    /// <summary>
    /// Wraps a definition and its save record. Weapons whose base id has an entry also receive
    /// their extra data and the data manager, which the helper's weapon properties need before they
    /// can be read.
    /// </summary>
    TS.Items.CollectableGuiItem ItemOnGuiFactory(TS.Items.CollectableItem item, TS.Items.CollectableSaveData saveData, bool addingItem = false)
    {
        TS.Items.CollectableGuiItem collectable_gui_item = new TS.Items.CollectableGuiItem(item, saveData);
        if (collectable_gui_item.IsWeapon)
        {
            if (AmmoPerWeaponDict.ContainsKey(collectable_gui_item.ItemBaseId))
            {
                var weaponData = AmmoPerWeaponDict[collectable_gui_item.ItemBaseId];
                collectable_gui_item.WeaponHelper.SetWeaponExtraData(weaponData, m_dataManager);
                // Only newly added weapons start with a full magazine. Items rebuilt from saves
                // keep their stored round count, so a saved 3 of 8 stays 3.
                if (addingItem)
                    collectable_gui_item.WeaponHelper.currMagazineCount = collectable_gui_item.WeaponHelper.MagazineMaxRounds;
            }
        }
        return collectable_gui_item;
    }
    /// <summary>
    /// Resolves the data manager's equipped weapon record to its cached wrapper, building and
    /// caching one on a miss. Returns null when nothing is equipped.
    /// </summary>
    public TS.Items.CollectableGuiItem equippedWeapon
    {
        get
        {
            TS.Items.CollectableSaveData item = m_dataManager.GetCurrentEquippedWeapon();

            if (item != null)
            {
                TS.Items.CollectableGuiItem cachedItem = GetItemFromCached(item);
                if (cachedItem == null)
                {
                    TS.Items.CollectableItem collectable_item = m_gameplayManager.GetSceneData().GetItem(item.CollectableId);
                    TS.Items.CollectableGuiItem collectable = ItemOnGuiFactory(collectable_item, item);
                    AddToCached(collectable.ItemId.ToString(), collectable);
                    return collectable;
                }
                else
                    return cachedItem;
            }
            else
                return null;
        }
    }

    /// <summary>
    /// The first wrapper stored for an id is kept, and a later item with the same id is ignored.
    /// </summary>
    public void AddToCached(string itemId, TS.Items.CollectableGuiItem item)
    {
        if (m_cachedItems.ContainsKey(itemId) == false)
            m_cachedItems.Add(itemId, item);
    }

    /// <summary>
    /// Stores a record in GrabbedItems and returns it, or returns null when a fresh id collides. An
    /// existing unique id overwrites the stored record. An id of -1 marks a new item: the counter
    /// is advanced (currItemId 7 gives the item id 8), the record gets a new GUID, and a wrapper is
    /// built with a full magazine and cached. Any other unseen id is added as given without
    /// building a wrapper.
    /// </summary>
    public TS.Items.CollectableSaveData Add(TS.Items.CollectableSaveData saveDataItem)
    {
        if (m_gameplayData.Invoke().GrabbedItems.ContainsKey(saveDataItem.CollectableUniqueId))
        {
            m_gameplayData.Invoke().GrabbedItems[saveDataItem.CollectableUniqueId] = saveDataItem; //User already has the item, overwrite save data
            return saveDataItem;
        }
        else
        {
            //NEW ITEM 

            if (saveDataItem.CollectableUniqueId == -1)
            {
                m_gameplayData.Invoke().currItemId += 1;

                saveDataItem.CollectableUniqueId = m_gameplayData.Invoke().currItemId;

                //Set new GUID to each instance of the same item
                saveDataItem.CollectableGUID = System.Guid.NewGuid().ToString();

                // If the counter value is already present in GrabbedItems, a warning is logged and
                // the method ends by returning null.
                if (!m_gameplayData.Invoke().GrabbedItems.ContainsKey(m_gameplayData.Invoke().currItemId))
                {
                    TS.Items.CollectableItem collectable_item = SceneData.GetItem(saveDataItem.CollectableId);
                    TS.Items.CollectableGuiItem collectable = ItemOnGuiFactory(collectable_item, saveDataItem, addingItem: true);
                    AddToCached(collectable.ItemId.ToString(), collectable);
                    AddToCached(collectable.ItemId.ToString(), collectable);

                    m_gameplayData.Invoke().GrabbedItems.Add(saveDataItem.CollectableUniqueId, saveDataItem);
                    return saveDataItem;
                }
                else
                {
                    Debug.LogWarning("Item id already exist");
                }
            }
            else
            {
                // Explicit ids are stored as given; their wrapper is built on first request by
                // GetItemsByType or equippedWeapon.
                m_gameplayData.Invoke().GrabbedItems.Add(saveDataItem.CollectableUniqueId, saveDataItem);
                return saveDataItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks only in the cache, so a record whose wrapper has not been built yet returns null.
    /// </summary>
    public TS.Items.CollectableGuiItem GetItem(TS.Items.CollectableItemSaveData collSave)
    {
        string id = collSave.CollectableUniqueId.ToString();
        if (!m_cachedItems.ContainsKey(id))
        {
            return null;
        }

        return m_cachedItems[id];
    }
    /// <summary>
    /// Returns the first saved record whose definition id matches, in dictionary order, or null.
    /// When several instances share one definition, only one of them is found.
    /// </summary>
    public TS.Items.CollectableSaveData GetSaveDataOfItemByCollectableID(string CollectableId)
    {
        List<TS.Items.CollectableSaveData> collectableSaveDatas = GetListOfSavedUserItems();

        foreach (var SaveData in collectableSaveDatas)
        {
            if (SaveData.CollectableId == CollectableId)
            {
                return SaveData;
            }
        }

        return null;
    }

    /// <summary>
    /// Does nothing unless the wrapper's id is cached. Otherwise it drops both the cache entry and
    /// the grabbedItemsDict entry with the same unique id.
    /// </summary>
    public void Remove(TS.Items.CollectableGuiItem guiItem)
    {
        string id = guiItem.ItemId.ToString();
        int cachedId = guiItem.ItemId;
        if (!m_cachedItems.ContainsKey(id))
        {
            return;
        }

        m_cachedItems.Remove(id);
        m_grabbedItems.Remove(cachedId);
    }

    /// <summary>
    /// Replaces an existing record in grabbedItemsDict and returns it, or returns null for an
    /// unknown id. Cached wrappers keep the record object they were built with.
    /// </summary>
    public TS.Items.CollectableSaveData UpdateItem(TS.Items.CollectableSaveData saveDataItem)
    {
        if (m_grabbedItems.ContainsKey(saveDataItem.CollectableUniqueId))
        {
            m_grabbedItems[saveDataItem.CollectableUniqueId] = saveDataItem; //User already has the item, overwrite save data
            return saveDataItem;
        }
        return null;
    }
}
