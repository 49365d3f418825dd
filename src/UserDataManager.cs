/*
 * Keeps the player's settings and the current save's gameplay state behind one manager, and every
 * read and write goes to whatever GameplayData object PersistentData currently holds. Setup loads
 * the settings first and the gameplay data second. Only after both succeed does it build the
 * ItemsHelper that inventory calls depend on, and publish the static Instance. Other systems reach
 * the data through typed accessors or through packet objects passed to SendPacket (callback style)
 * and SendPacketQuery (returns the filled packet). Save only stamps scene, time and location on
 * the in-memory data. HardSave also records the build version and save count, then asks
 * PersistentData to write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FlowDirector.Data;
using Newtonsoft.Json;
using System.Globalization;

using TS.Items;
using System.Linq;

using UnityEngine.EventSystems;


/// <summary>
/// Most members read or write fields of currentGameplayData. Some inventory members also go through
/// Items.UserInventory, so their results depend on setup having built Items.
/// </summary>
public class UserDataManager : TormentedManager, IGameplayData
{
    /// <summary>
    /// Built only after settings and gameplay data load successfully, and only in gameplay mode.
    /// Until then it is null, and members that dereference Items.UserInventory must not be called.
    /// </summary>
    public ItemsHelper Items;
    /// <summary>
    /// Raised only by SetLightsState. Light values assigned during setup or scene entry are written
    /// straight to the data and do not notify listeners.
    /// </summary>
    public Action<bool> OnLightStateChangeEvent;
    /// <summary>
    /// Static shortcut used by Rumble and UnlockedArchive. InitialSetup assigns it only after a
    /// successful load, SetupManager assigns it before loading, and OnDestroy clears it.
    /// </summary>
    public static UserDataManager Instance;
    CollectableGuiItem m_weaponWrapperCache;

    /// <summary>
    /// Load refuses to run while this is null. Save, HardSave and the demo and debug queries also
    /// read scene and settings information through it.
    /// </summary>
    IGameplaySceneManager m_gameplaySceneManager;

    /// <summary>
    /// When settings are not loaded yet it falls back to EN. Otherwise the stored language goes
    /// through LangTempFix, so a stored FR is reported as EN while the stored value stays FR.
    /// </summary>
    public SceneDataSO.LanguagesEnum GetCurrentLanguage()
    {
        SettingsData settings = PersistentData.GetSettingsData();
        if (settings != null)
        {
            return LangTempFix(settings.currentLanguage);
        }
        return SceneDataSO.LanguagesEnum.EN;
    }

    /// <summary>
    /// Writes the stored value directly without LangTempFix. Setting GER and then calling
    /// GetCurrentLanguage returns EN. The settings data must already be loaded.
    /// </summary>
    public void SetCurrentLanguage(SceneDataSO.LanguagesEnum lang)
    {
        PersistentData.GetSettingsData().currentLanguage = lang;
    }

    /// <summary>
    /// FR, GER, IT and POR all map to EN. Every other language value is returned unchanged.
    /// </summary>
    private SceneDataSO.LanguagesEnum LangTempFix(SceneDataSO.LanguagesEnum lang)
    {
        if (lang == SceneDataSO.LanguagesEnum.FR || lang == SceneDataSO.LanguagesEnum.GER || lang == SceneDataSO.LanguagesEnum.IT || lang == SceneDataSO.LanguagesEnum.POR)
        {
            return SceneDataSO.LanguagesEnum.EN;
        }

        return lang;
    }

    /// <summary>
    /// A property, not a cached field. Each access asks PersistentData again, so after a reset or a
    /// slot load every member sees the new object without any rebinding here.
    /// </summary>
    [SerializeField]
    GameplayData currentGameplayData
    {
        get { return PersistentData.GetCurrentGameplayData(); }
    }

    /// <summary>
    /// Public form of the same lookup. It is handed to ItemsHelper as a delegate, so the helper
    /// also fetches the current data on each use instead of holding one object.
    /// </summary>
    public GameplayData GetActualGameplayData()
    {        
        return PersistentData.GetCurrentGameplayData();
    }

    #region TormentedManager
    /// <summary>
    /// Readiness is reported through the nested load callbacks, not through the base class, which
    /// is why null is passed to base. A failed settings load reports false. A failed gameplay load
    /// only logs a warning and still reports true.
    /// </summary>
    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs, null);
        m_gameplaySceneManager = managerRefs.gameplaySceneManager;
        // Always true here, so this path always builds Items and reads the scene's
        // DisabledShadowKill setting.
        bool inGameplay = true;

        // Gameplay data is loaded only inside the settings callback, so settings are always in
        // place before Load runs.
        PersistentData.LoadSettingData((processFinished) =>
        {
            if (processFinished)
            {
                Load((x) =>
                {
                    if (x)
                    {
                        bool disabledShadowKill = true;

                        if (inGameplay)
                        {
                            // The interface reference is cast to the concrete manager to reach
                            // managerRefs. This throws if the scene manager is some other
                            // implementation of the interface.
                            GameplaySceneManager gSManager = (GameplaySceneManager)managerRefs.gameplaySceneManager;
                            Items = new ItemsHelper(gSManager.managerRefs.userDataManager, gSManager, GetActualGameplayData);
                            disabledShadowKill = m_gameplaySceneManager.GetSceneData().gameSettings.DisabledShadowKill;
                        }

                        // Published only once data is available, so static helpers never see an
                        // instance whose gameplay data failed to load.
                        Instance = this;

                        // An empty lastScene means no scene was recorded by Save yet, which is
                        // treated as not arriving from another scene.
                        bool commingFormAnotherScene = !string.IsNullOrEmpty(currentGameplayData.lastScene);
                        // With DisabledShadowKill true and no previous scene, lights are forced
                        // on. In every other combination the saved light state is kept as it is.
                        currentGameplayData.globalLights = CalculateLightsStatusOnEnterScene(disabledShadowKill, commingFormAnotherScene, currentGameplayData.globalLights);
                    }
                    else
                    {
                        Debug.LogWarning("ON USER DATA MANAGER NOT READY!");
                    }
                    onManagerReady?.Invoke(true);
                });
            }
            else
            {
                Debug.Log("UserDataManager - load setting error");
                onManagerReady?.Invoke(false);
            }
        });
    }

    /// <summary>
    /// An alternative entry point to InitialSetup. It publishes Instance before loading, builds
    /// Items only when inGameplay is true, and does not recalculate the light state. Like
    /// InitialSetup, only a settings failure reports false.
    /// </summary>
    public void SetupManager(IGameplaySceneManager sceneManager, Action<bool> onReady, bool inGameplay = true)
    {
        m_gameplaySceneManager = sceneManager;
        
        Instance = this;

        PersistentData.LoadSettingData((processFinished) =>
        {
            if (processFinished)
            {
                Load((x) =>
                {
                    if (x)
                    {
                        if (inGameplay)
                        {

                            GameplaySceneManager gSManager = (GameplaySceneManager)sceneManager;
                            Items = new ItemsHelper(gSManager.managerRefs.userDataManager, gSManager, GetActualGameplayData);
                        }
                    }
                    else
                    {
                        Debug.LogWarning("ON USER DATA MANAGER NOT READY!");
                    }
                    onReady?.Invoke(true);
                });
            }
            else
            {
                Debug.Log("UserDataManager - load setting error");
                onReady?.Invoke(false);
            }
        });
    }

    /// <summary>
    /// Re-applies the same light rule on every scene entry, using the current scene's
    /// DisabledShadowKill and the lastScene recorded by the latest Save.
    /// </summary>
    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        bool disabledShadowKill = m_gameplaySceneManager.GetSceneData().gameSettings.DisabledShadowKill;
        bool commingFormAnotherScene = !string.IsNullOrEmpty(currentGameplayData.lastScene);
        currentGameplayData.globalLights = CalculateLightsStatusOnEnterScene(disabledShadowKill, commingFormAnotherScene, currentGameplayData.globalLights);
        onManagerReady?.Invoke(true);
    }

    /// <summary>
    /// Clearing the puzzle listeners keeps handlers registered by the outgoing scene from firing on
    /// later puzzle changes. Light listeners are left in place.
    /// </summary>
    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        OnPuzzleDataChangedEvent = null;
        onManagerReady?.Invoke(true);
    }
    #endregion

    /// <summary>
    /// Returns true only when the first flag is true and the player is not coming from another
    /// scene. For example (true, false, false) gives true, while (true, true, false) and (false,
    /// false, false) both give false.
    /// </summary>
    private bool CalculateLightsStatusOnEnterScene(bool lightsOnByShadowKills, bool commingFormAnotherScene, bool currGlobalLightStatus)
    {
        if (lightsOnByShadowKills && !commingFormAnotherScene) return true;
        return currGlobalLightStatus;
    }

    public bool GetRumble()
    {
        return PersistentData.GetSettingsData().rumbleEnabled;
    }

    /// <summary>
    /// Static access that goes through Instance, so it can be used only after a setup method has
    /// assigned it.
    /// </summary>
    public static bool Rumble
    {
        get => Instance.GetRumble();
        set => Instance.SetRumble(value);
    }

    public void SetRumble(bool value)
    {
        PersistentData.GetSettingsData().rumbleEnabled = value;
    }

    public bool GetLightsState()
    {
        return currentGameplayData.globalLights;
    }

    public void SetCurrentSkin(CarolineSkinsEnum skin)
    {
        currentGameplayData.currentCarolineSkin = skin;
    }

    public CarolineSkinsEnum GetCurrentSkin()
    {
        return currentGameplayData.currentCarolineSkin;
    }

    /// <summary>
    /// The value is stored before the event fires, so listeners that call GetLightsState see the
    /// new value.
    /// </summary>
    public void SetLightsState(bool value)
    {
        currentGameplayData.globalLights = value;
        OnLightStateChangeEvent?.Invoke(value);
    }

    public bool GetPhantasmState()
    {
        return currentGameplayData.phantasmStatus;
    }

    public void SetPhantasmState(bool value)
    {
        currentGameplayData.phantasmStatus = value;
    }
    
    public bool GetIsDemoVersion()
    {                
        // Reads the flag from the scene manager's game settings, not from the save, so it does not
        // change between save slots.
        return m_gameplaySceneManager.GetGameSettings().IsDemoVersion;
    }

    public bool GetIsPressDemoVersion()
    {
        return m_gameplaySceneManager.GetGameSettings().IsPressDemoVersion;
    }

    public bool GetNewGamePlus()
    {
        return currentGameplayData.isNewGamePlus;
    }

    public void SetNewGamePlus(bool value)
    {
        currentGameplayData.isNewGamePlus = value;
    }

    /// <summary>
    /// Entries are keyed by videoId alone, with the id also stored as the value, so the same video
    /// seen from two scenes is recorded once. A repeat add logs an error and leaves the data
    /// unchanged.
    /// </summary>
    public void AddCutSceneVideo(string sceneId, string videoId)
    {
        if (currentGameplayData.cutseenVideos.ContainsKey(videoId))
        {
            Debug.LogError("CutScene video already added");
            return;
        }
        currentGameplayData.cutseenVideos.Add(videoId, videoId);
    }

    /// <summary>
    /// Looks up by videoId only, matching how AddCutSceneVideo stores entries. The result is the
    /// same for any sceneId.
    /// </summary>
    public bool GetCutSceneVideo(string sceneId, string videoId)
    {
        if (currentGameplayData.cutseenVideos.ContainsKey(videoId))
        {
            return true;
        }

        return false;
    }

    public PlayerSaveData GetPlayerSaveData()
    {
        return currentGameplayData.playerSaveData;
    }

    public void UpdatePlayer(PlayerSaveData playerSaveData)
    {
        currentGameplayData.playerSaveData = playerSaveData;
    }

    public float GetPlayerHealth()
    {
        // Reads straight from playerSaveData, which UpdatePlayer replaces as a whole object.
        return currentGameplayData.playerSaveData.Health;
    }
     
    /// <summary>
    /// Both reads delegate to the inventory held by Items, which must have been built during setup.
    /// </summary>
    public List<CollectableSaveData> GetUserItems()
    {
        return Items.UserInventory.GetListOfSavedUserItems();
    }

    public CollectableSaveData GetSingleItem(string itemID)
    {
        return Items.UserInventory.GetSaveDataOfItemByCollectableID(itemID);
    }

    public CollectableSaveData AddItem(CollectableSaveData saveDataItem)
    {        
        return Items.AddToInventory(saveDataItem);
    }

    /// <summary>
    /// Finds the world entry by its key with a linear scan and adds it to the inventory. The entry
    /// is not removed from itemsOnWorldDict here. It returns null without touching the inventory
    /// when the key is missing.
    /// </summary>
    public CollectableSaveData AddItemToInventoryFromWorld(string packetItemSavedUid)
    {
        CollectableSaveData saveData = null;

        foreach (KeyValuePair<string, CollectableSaveData> kvpair in currentGameplayData.itemsOnWorldDict)
        {
            if (kvpair.Key == packetItemSavedUid)
            {
                saveData = kvpair.Value;
                break;
            }
        }

        if (saveData == null)
        {
            return null;
        }

        AddItem(saveData);

        return saveData;
    }

    public CollectableSaveData UpdateItem(CollectableSaveData saveDataItem)
    {
        return Items.UserInventory.UpdateItem(saveDataItem);
    }

    public CollectableSaveData GetInventoryItemOfType(string itemId)
    {
        return Items.UserInventory.GetSaveDataOfItemByCollectableID(itemId);
    }

    /// <summary>
    /// The medicine flag is set before removal is attempted, so it is set even when removal fails.
    /// With keepOnWorld the item is also registered in the world dictionary. That step returns
    /// false if its GUID is already there, even though the inventory count has already been
    /// lowered.
    /// </summary>
    public bool RemoveItemFromInventory(CollectableSaveData saveDataItem, int ammount = 1, bool keepOnWorld = false)
    {
        SetMedicineUsed(saveDataItem.CollectableId);

        if (!RemoveItem(saveDataItem, ammount))
        {
            return false;
        }

        if (!keepOnWorld)
        {
            return true;
        }

        // Removing several units while keeping the item on the world only logs an error. The world
        // registration below still happens.
        if (ammount > 1)
        {
            Debug.LogError("Item will stay on inventory, only decreased");
        }

        return AddItemToWorldInventory(saveDataItem);
    }

    /// <summary>
    /// Only the two health item ids set the flag. Once set, nothing shown here clears it.
    /// </summary>
    void SetMedicineUsed(string itemId)
    {
        if (itemId == "Health100" || itemId == "Health10")
        {
            currentGameplayData.medicineUsed = true;
        }
    }

    public bool GetMedicineUsed()
    {
        return currentGameplayData.medicineUsed;
    }

    /// <summary>
    /// The ammo amount is zeroed first, then one unit of the item is removed through the usual path
    /// with keepOnWorld false.
    /// </summary>
    public void RemoveItem(CollectableSaveData ammoSaveData)
    {
        if (ammoSaveData is CollectableItemSaveData _item)
        {
            _item.ItemAmmount = 0;
        }

        RemoveItemFromInventory(ammoSaveData);
    }

    public List<CollectableSaveData> GetWorldItems()
    {
        // Returns a new list built from the world dictionary's values, so adding to or removing
        // from the list does not change the dictionary.
        List<CollectableSaveData> _items = new List<CollectableSaveData>();
        foreach (KeyValuePair<string, CollectableSaveData> kvpair in currentGameplayData.itemsOnWorldDict)
        {
            _items.Add(kvpair.Value);
        }


        return _items;
    }

    public bool AddItemToWorldInventory(CollectableSaveData saveDataItem)
    {
        // World entries are keyed by CollectableGUID. A second item with the same GUID is rejected
        // and false is returned.
        if (currentGameplayData.itemsOnWorldDict.ContainsKey(saveDataItem.CollectableGUID))
        {
            return false;
        }


        currentGameplayData.itemsOnWorldDict.Add(saveDataItem.CollectableGUID, saveDataItem);

        return true;
    }

    /// <summary>
    /// Only items tracked in GrabbedItems under CollectableUniqueId count as removable, and the
    /// argument must be a CollectableItemSaveData for the cast. If the inventory has no matching
    /// item, the tracking entry is dropped. Otherwise Count goes down by the amount, for example 3
    /// minus 1 leaves 2 and returns true, while 1 minus 1 leaves 0 and removes the item from the
    /// inventory. Any tracked item yields true.
    /// </summary>
    public bool RemoveItem(CollectableSaveData saveDataItem, int ammount = 1)
    {
        if (currentGameplayData.GrabbedItems.ContainsKey(saveDataItem.CollectableUniqueId))
        {
            var item = Items.UserInventory.GetItem((CollectableItemSaveData)saveDataItem);
            if (item == null)
            {
                currentGameplayData.GrabbedItems.Remove(saveDataItem.CollectableUniqueId);
                return true;
            }

            item.Count -= ammount;

            if (item.Count > 0)
            {
                return true;
            }

            Items.UserInventory.Remove(item);

            return true;
        }


        return false;
    }

    /// <summary>
    /// Handles the first grabbed item whose CollectableId matches. If it is the equipped weapon
    /// (same reference) it is unequipped first. Returning right after the removal keeps the loop
    /// from enumerating GrabbedItems after it may have changed.
    /// </summary>
    public bool RemoveItem(string itemId)
    {        
        foreach (KeyValuePair<int, CollectableSaveData> kvpair in currentGameplayData.GrabbedItems)
        {
            CollectableSaveData collectableItem = kvpair.Value;
            if ((collectableItem.CollectableId) == itemId)
            {
                if (GetCurrentEquippedWeapon() == collectableItem)
                {
                    EquipWeapon(false, GetCurrentEquippedWeapon());
                }

                RemoveItem(collectableItem);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Because the loop never breaks, the last matching entry in enumeration order wins when
    /// several share a GUID. The comparison is an exact, case-sensitive string comparison.
    /// </summary>
    public CollectableSaveData ItemInventoryGetSaveData(string itemGuid)
    {
        CollectableSaveData itemSaveDataFound = null;

        foreach (KeyValuePair<int, CollectableSaveData> kvpair in currentGameplayData.GrabbedItems)
        {
            if (string.Equals(kvpair.Value.CollectableGUID, itemGuid))
            {
                itemSaveDataFound = kvpair.Value;
            }
        }
        return itemSaveDataFound;
    }

    /// <summary>
    /// Same scan as the GUID lookup, but matching CollectableId. With duplicates the last match is
    /// returned.
    /// </summary>
    public CollectableSaveData ItemInventoryGetByName(string itemName)
    {
        CollectableSaveData itemSaveDataFound = null;

        foreach (KeyValuePair<int, CollectableSaveData> kvpair in currentGameplayData.GrabbedItems)
        {
            if (string.Equals(kvpair.Value.CollectableId, itemName))
            {
                itemSaveDataFound = kvpair.Value;
            }
        }
        return itemSaveDataFound;
    }

    /// <summary>
    /// Inventory items take precedence. The world dictionary is searched only when no grabbed item
    /// has this GUID, and null comes back when neither has it.
    /// </summary>
    public CollectableSaveData AllItemsGetSaveData(string itemGuid)
    {
        CollectableSaveData itemSaveDataFound = ItemInventoryGetSaveData(itemGuid);

        if (itemSaveDataFound != null)
        {
            return itemSaveDataFound;
        }

        foreach (KeyValuePair<string, CollectableSaveData> kvpair in currentGameplayData.itemsOnWorldDict)
        {
            if (string.Equals(kvpair.Key, itemGuid))
            {
                itemSaveDataFound = kvpair.Value;
                return itemSaveDataFound;
            }
        }

        return itemSaveDataFound;
    }

    /// <summary>
    /// Keeps one list of used interactable ids per scene, created on the first add for that scene.
    /// An id already in that scene's list is logged and not added again.
    /// </summary>
    public void AddUsedInteractable(string sceneId, string interactuableId)
    {
        if (!(currentGameplayData.usedInteractablesDict.ContainsKey(sceneId) && currentGameplayData.usedInteractablesDict[sceneId].Contains(interactuableId)))
        {
            if (!currentGameplayData.usedInteractablesDict.ContainsKey(sceneId))
            {
                currentGameplayData.usedInteractablesDict.Add(sceneId, new List<string>() { interactuableId });
            }
            else
            {
                currentGameplayData.usedInteractablesDict[sceneId].Add(interactuableId);
            }
        }
        else
        {
            Debug.Log("Keys already on dictionary");
        }
    }

    /// <summary>
    /// True only when the scene has a list and the id is in it. Unknown scenes return false.
    /// </summary>
    public bool IsInteractableRegistered(string currentSceneId, string hintableId)
    {
        if (currentGameplayData.usedInteractablesDict.ContainsKey(currentSceneId) && currentGameplayData.usedInteractablesDict[currentSceneId].Contains(hintableId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A non-null item must be a CollectableItemSaveData and gets its equipped flag set to the
    /// equip argument. Only equip true with an item changes currentWeapon. Every other call moves
    /// currentWeapon into lastWeapon and clears it. For example EquipWeapon(false, X) while Y is
    /// equipped leaves lastWeapon Y and no current weapon.
    /// </summary>
    public void EquipWeapon(bool equip, CollectableSaveData weaponItem)
    {
        if (weaponItem != null)
        {
            ((CollectableItemSaveData)weaponItem).IsEquiped = equip;
        }        

        if (equip && weaponItem != null)
        {
            Debug.Log("userdatamanager equip - " + weaponItem.CollectableId);
            currentGameplayData.currentWeapon = weaponItem;
            return;
        }

        currentGameplayData.lastWeapon = currentGameplayData.currentWeapon;
        currentGameplayData.currentWeapon = null;
    }

    public EnemySaveData GetEnemyStats(string enemyUID)
    {
        // Returns null for enemies never saved, so callers must handle a missing entry.
        if (currentGameplayData.enemiesDataDict.ContainsKey(enemyUID))
        {
            return currentGameplayData.enemiesDataDict[enemyUID];
        }
        return null;
    }

    /// <summary>
    /// Overwrites an existent enemyData or adds it on the EnemiesData list
    /// </summary>
    /// <param name="enemySaveData"></param>
    public void SaveEnemy(EnemySaveData enemySaveData)
    {
        // Entries without an id are refused with an error. Otherwise the stored entry is replaced
        // by this object, or added if it is new.
        if (string.IsNullOrEmpty(enemySaveData.enemyUID))
        {
            Debug.LogError("Enemy uid:" + enemySaveData.enemyUID + " not founded, cant save");
            return;
        }

        if (!currentGameplayData.enemiesDataDict.ContainsKey(enemySaveData.enemyUID))
        {
            currentGameplayData.enemiesDataDict.Add(enemySaveData.enemyUID, enemySaveData);
        }
        else
        {
            currentGameplayData.enemiesDataDict[enemySaveData.enemyUID] = enemySaveData;
        }
    }

    public void SetCurrentGameplayScene(string currentScene)
    {
        // Besides naming the resume scene, a non-empty value makes later scene entries count as
        // arriving from another scene in the light calculation.
        currentGameplayData.lastScene = currentScene;
    }

    public string GetLastScene()
    {
        var currentScene = currentGameplayData.lastScene;
        // An empty value falls back to "init". The field is expected to be non-null, since Length
        // is read directly.
        if (currentScene.Length > 0)
        {
            return currentScene;
        }
        return "init";
    }

    public string GetLastDoor()
    { 
        return currentGameplayData.lastDoor;
    }

    /// <summary>
    /// Stores the door the player leaves through. GetLastDoor returns it unchanged, while
    /// GetDoorMovement maps an empty value to "init".
    /// </summary>
    public void SaveDoorMovement(string startDoorID)
    {
        currentGameplayData.lastDoor = startDoorID;
    }

    public string GetDoorMovement()
    {
        var currentDoor = currentGameplayData.lastDoor;
        if (currentDoor.Length > 0)
        {
            return currentDoor;
        }
        return "init";
    }
    
    /// <summary>
    /// Changes only the in-memory gameplay data: scene id, a culture-invariant timestamp string and
    /// the scene name shown to users. Nothing is written to storage here.
    /// </summary>
    public void Save()
    {
        SetCurrentGameplayScene(m_gameplaySceneManager.GetCurrentSceneID());
        currentGameplayData.timestamp = DateTime.Now.ToString(CultureInfo.InvariantCulture);
        currentGameplayData.saveLocationName = this.m_gameplaySceneManager.GetCurrentSceneNameForUsers();
    }

    /// <summary>
    /// Fails only when no scene manager has been set. Gameplay data is requested from
    /// PersistentData only when none is current, and the callback reports true without looking at
    /// the load response.
    /// </summary>
    public void Load(Action<bool> OnLoad)
    {
        if (m_gameplaySceneManager == null)
        {
            OnLoad?.Invoke(false);
            return;
        }


        if (currentGameplayData == null)
        {
            PersistentData.LoadGameplayData("0.0", (loadResponse) =>
            {
                OnLoad?.Invoke(true);                
            });
        }        
        else
        {
            OnLoad?.Invoke(true);
        }
    }

    public void ResetData(bool hard = false)
    {
        // Delegates to PersistentData. Because currentGameplayData is re-read on every access,
        // later calls here use whatever data the reset leaves.
        PersistentData.GameplayDataReset(hard);
    }

    /// <summary>
    /// The version, scene, timestamp and save count are all updated before the write is requested,
    /// so the stored save count includes this save. The trophy unlock is attempted after the write
    /// request whatever its outcome. Any exception from it is logged and not passed to the caller.
    /// </summary>
    public void HardSave(Action<bool> OnHardSave)
    {
        currentGameplayData.version = m_gameplaySceneManager.GetSceneData().gameSettings.buildSettings.buildVersion;

        SetCurrentGameplayScene(m_gameplaySceneManager.GetCurrentSceneID());
        Save();
        AddSaveCount();        
        
        PersistentData.GameplayDataHardSave((value) =>
        {
            if (value)
            {
                Debug.Log("HardSave - Game saved");
            }
            else
            {
                Debug.Log("HardSave - error during process, game not saved");
            }
            OnHardSave?.Invoke(value);
        });

        try
        {
            TrophyManager.GetInstanceManager().UnlockTrophy(TrophiesSO.TrophyDefinition.REGISTRY_TROPHY);
        }
        catch (Exception)
        {
            Debug.LogError("Cant set trpohy registry");
        }
    }

   
    
    /// <summary>
    /// The hard save runs inside the slot-selection callback, so it writes to the newly selected
    /// slot. It proceeds whatever noError reports.
    /// </summary>
    public void SaveGameplayDataOnSlot(string slotToSave, Action<bool> OnSaveGameplayDataOnSlot)
    {
        PersistentData.SetSaveSlotSelected(slotToSave, (noError) =>
        {
            HardSave((value) =>
            {
                Debug.Log("SaveGameplayDataOnSlot - OnSaveGameplayDataOnSlot");
                OnSaveGameplayDataOnSlot?.Invoke(value);
            });
        });
    }

    /// <summary>
    /// Both values are kept by EquipWeapon. The last weapon is whatever was current at the latest
    /// unequip.
    /// </summary>
    public CollectableSaveData GetCurrentEquippedWeapon()
    {
        return currentGameplayData.currentWeapon;
    }

    public CollectableSaveData GetLastEquippedWeapon()
    {
        return currentGameplayData.lastWeapon;
    }







    public CollectableSaveData GetGuiIteractuableItem(string itemId)
    {
        return null;
    }

    public bool AddGuiIteractuableItem(CollectableSaveData item)
    {
        return false;
    }


    /// <summary>
    /// Adds only keys not already present, so values restored from the save keep priority over the
    /// incoming defaults.
    /// </summary>
    public void PuzzleDataTryAddNotTracked(Dictionary<string, DataValue> dataToLoad)
    {
        foreach (KeyValuePair<string, DataValue> pair in dataToLoad)
        {
            if (!currentGameplayData.puzzleDataDict.ContainsKey(pair.Key))
            {
                currentGameplayData.puzzleDataDict.Add(pair.Key, pair.Value);
            }
        }
    }

    #region Puzzle Data Management
    /// <summary>
    /// Fixed keys into puzzleDataDict, read by the priest-scene and ending accessors below.
    /// </summary>
    string PriestCurrentSceneID = "aa6e9ace-ea24-45f9-bc8f-121658ef2f93";
    string EndingAVariable = "0a72d35d-2b54-480a-8b75-7dfd0c3136d9";
    string EndingBVariable = "e6ecf216-ca4b-4a25-9074-d469e43a80e9";
    string EndingCVariable = "e783d332-2a16-484b-affc-6e8e9a8ebcf3";
    /// <summary>
    /// Subscribers receive the key and the newly stored value after each successful
    /// PuzzleDataUpdateValue. It is cleared on scene exit and on destroy.
    /// </summary>
    public Action<string, DataValue> OnPuzzleDataChangedEvent;




    /// <summary>
    /// Releases the helper and every listener, and clears the static Instance so static accessors
    /// stop reaching this object.
    /// </summary>
    private void OnDestroy()
    {
        Items?.Destroy();
        Items = null;

        OnLightStateChangeEvent = null;
        Instance = null;

        m_weaponWrapperCache = null;
        m_gameplaySceneManager = null;
        OnPuzzleDataChangedEvent = null;
    }

    /// <summary>
    /// Only keys already registered can be updated, and unknown keys log an error. The stored entry
    /// is a new DataValue built from the argument with its uid forced to the key, and that stored
    /// object is what listeners receive.
    /// </summary>
    public void PuzzleDataUpdateValue(string dataUID, DataValue data)
    {
        if (!currentGameplayData.puzzleDataDict.ContainsKey(dataUID))
        {
            Debug.LogError("Data not registered on UserData Manager");
            return;
        }

        DataValue dataTocopy = new DataValue(data);
        dataTocopy.uid = dataUID;
        currentGameplayData.puzzleDataDict[dataUID] = dataTocopy;
        OnPuzzleDataChangedEvent?.Invoke(dataUID, dataTocopy);
    }

    /// <summary>
    /// Returns the stored object itself, or null with an error for unregistered keys.
    /// </summary>
    public DataValue PuzzleDataGet(string dataUid)
    {
        if (!currentGameplayData.puzzleDataDict.ContainsKey(dataUid))
        {
            Debug.LogError("Data not registered on UserData Manager");
            return null;
        }
        return currentGameplayData.puzzleDataDict[dataUid];
    }
    #endregion

    #region UserDataProvider
    
    /// <summary>
    /// After a save request handled by SendPacket, saveError is the negation of the HardSave
    /// result.
    /// </summary>
    public class PacketSaveData : UserDataManagerPacket
    {
        public bool saveError;
    }


    public class UserDataManagerPacket : TSManagerPacket { }

    /// <summary>
    /// Derives from ItemOperation, and SendPacket checks it first, giving inventory-only lookups
    /// instead of the combined inventory and world search.
    /// </summary>
    public class InventoryItemOperation : ItemOperation { }


    /// <summary>
    /// The read and write flags choose what the dispatch methods do. read is checked first, so a
    /// packet with both set is treated as a read.
    /// </summary>
    public class ItemOperation : UserDataManagerPacket
    {
        public enum Operation
        {
            Read,
            Write,
            Update
        }

        public Operation opType;
        public string itemUID;
        public string itemNameID;
        public CollectableSaveData collectableSaveData;
        public bool read;
        public bool write;
    }

    /// <summary>
    /// A single bool carries the input for Set operations in setValue and the result for Get
    /// operations in getValue.
    /// </summary>
    public class GameplayDataOperation : UserDataManagerPacket
    {
        public enum DataOperation
        {
            GetLights,
            SetLights,

            GetPhantasm,
            SetPhantasm,
            GetIsDemo,
            GetIsPressDemo,
            GetReadCurrentNarrativeCheckpoint,
            SetReadCurrentNarrativeCheckpoint,
            GetNewGamePlus,
            SetNewGamePlus
        }

        public DataOperation opType;
        public bool setValue;
        public bool getValue;
    }

    /// <summary>
    /// The integer version of the same pattern, for narrative checkpoint and ending values.
    /// </summary>
    public class GameplayDataOperationInt : UserDataManagerPacket
    {
        public enum DataOperation
        {
            GetNarrativeCheckpoint,
            SetNarrativeCheckpoint,
            SetEndingType
        }

        public DataOperation opType;
        public int setValue;
        public int getValue;
    }

    /// <summary>
    /// Answers synchronously by filling in the packet it was given and returning it, or returns
    /// null when nothing matched. An item read searches inventory and world by UID, then inventory
    /// by name. An item write only invokes the callback and then returns null.
    /// </summary>
    public object SendPacketQuery(UserDataManagerPacket packet)
    {
        if(packet is ItemOperation _item)
        {
            if (_item.read)
            {
                var data = AllItemsGetSaveData(_item.itemUID);

                if (data == null)
                {
                    Debug.LogError("Item UID not founded : " + _item.itemUID + ", trying to get by name...");
                    data = ItemInventoryGetByName(_item.itemNameID);
                }
                _item.collectableSaveData = data;
                return _item;
            }

            if (_item.write)
            {
                packet.Callback?.Invoke();
            }
        }

        if (packet is GameplayDataOperation data1)
        {
            if (data1.opType == GameplayDataOperation.DataOperation.GetLights)
            {
                data1.getValue = GetLightsState();
                return data1;
            }

            if (data1.opType == GameplayDataOperation.DataOperation.SetLights)
            {
                SetLightsState(data1.setValue);
                return data1;
            }

            if (data1.opType == GameplayDataOperation.DataOperation.SetPhantasm)
            {
                SetPhantasmState(data1.setValue);
                return data1;
            }

            if (data1.opType == GameplayDataOperation.DataOperation.GetPhantasm)
            {
                data1.getValue = GetPhantasmState();
                return data1;
            }

            if(data1.opType == GameplayDataOperation.DataOperation.GetIsDemo)
            {
                data1.getValue = GetIsDemoVersion();
                return data1;
            }
            if (data1.opType == GameplayDataOperation.DataOperation.GetIsPressDemo)
            {
                data1.getValue = GetIsPressDemoVersion();
                return data1;
            }

            if (data1.opType == GameplayDataOperation.DataOperation.GetReadCurrentNarrativeCheckpoint)
            {
                data1.getValue = GetCurrentNarrativeRead();
                return data1;
            }

            if (data1.opType == GameplayDataOperation.DataOperation.SetReadCurrentNarrativeCheckpoint)
            {
                SetCurrentNarrativeRead(data1.setValue);
                return data1;
            }

            if (data1.opType == GameplayDataOperation.DataOperation.GetNewGamePlus)
            {
                data1.getValue = GetNewGamePlus();
                return data1;
            }

            if (data1.opType == GameplayDataOperation.DataOperation.SetNewGamePlus)
            {
                SetNewGamePlus(data1.setValue);
                return data1;
            }
        }

        if(packet is GameplayDataOperationInt data2)
        {
            if (data2.opType == GameplayDataOperationInt.DataOperation.GetNarrativeCheckpoint)
            {
                data2.getValue = GetNarrativeCheckPoint();
                return data2;
            }

            if (data2.opType == GameplayDataOperationInt.DataOperation.SetNarrativeCheckpoint)
            {
                SetNarrativeCheckPoint(data2.setValue);
                return data2;
            }
            if (data2.opType == GameplayDataOperationInt.DataOperation.SetEndingType)
            {
                SetEndingType(data2.setValue);
                return data2;
            }
        }

        return null;
    }
    


    /// <summary>
    /// The callback version of the dispatch. InventoryItemOperation must be tested before
    /// ItemOperation because it derives from it, and otherwise the general branch would handle it.
    /// A save packet reports completion only after HardSave's callback.
    /// </summary>
    public void SendPacket(UserDataManagerPacket packet)
    {
        if (packet is PacketSaveData packetData)
        {
            HardSave((success) =>
            {
                packetData.saveError = !success;
                packet.Callback?.Invoke();
            });
            return;
        }
        
        if (packet is InventoryItemOperation inventoryItemOP)
        {
            if (inventoryItemOP.read)
            {
                CollectableSaveData toReturn = null;

                // The UID takes priority when both are given. With neither set, a null result is
                // returned and the callback still fires.
                if (!string.IsNullOrEmpty(inventoryItemOP.itemUID))
                {
                    toReturn = ItemInventoryGetSaveData(inventoryItemOP.itemUID);
                }
                else if(!string.IsNullOrEmpty(inventoryItemOP.itemNameID))
                {
                    toReturn = ItemInventoryGetByName(inventoryItemOP.itemNameID);
                }

                inventoryItemOP.collectableSaveData = toReturn;
                packet.Callback?.Invoke();
                return;
            }

            if (inventoryItemOP.write)
            {
                // A write without data returns without invoking the callback.
                if (inventoryItemOP.collectableSaveData == null )
                {
                    Debug.LogError("collectable save data null, not saving...");
                    return;
                }

                UpdateItem(inventoryItemOP.collectableSaveData);
                packet.Callback?.Invoke();
                return;
            }
        }


        // Unlike the inventory packet, a read here also searches world items, through
        // AllItemsGetSaveData.
        if (packet is ItemOperation _item)
        {
            if (_item.read)
            {
                var data = AllItemsGetSaveData(_item.itemUID);                
                _item.collectableSaveData = data;
                packet.Callback?.Invoke();
                return;
            }

            if (_item.write)
            {
                packet.Callback?.Invoke();
                return;
            }
        }



    }

    /// <summary>
    /// Rebuilds both the caller's door dictionary and the saved door persistence from the doors
    /// passed in. A door with no saved match gets fresh persistence data. A matched door takes its
    /// saved data, unless that id is already used as a key in the result. Saved entries for doors
    /// not passed in are dropped, because doorPersistenceData is replaced as a whole.
    /// </summary>
    public void DoorDataSetOnInit(ref Dictionary<string, DoorData> tempDoorData)
    {        
        var toReturn = new Dictionary<string, GameplayEntranceManager.DoorPersistenceInfo>();
        var toReturnDoors = new SerializableDictionary<string, DoorData>();

        List<string> founded = new List<string> (currentGameplayData.doorPersistenceData.Keys);
        foreach (KeyValuePair<string, DoorData> doorKpair in tempDoorData)
        {
            string key = doorKpair.Key;
            DoorData value = doorKpair.Value;

            // Gets a matching id from the saved keys, or an empty string when the door has no
            // saved record.
            string id = GameplayEntranceManager.ListHasUID(key, founded);

            if (string.IsNullOrEmpty(id))
            {
                value.SetPersistanceData();
                toReturn.Add(key, value.doorPersistenceData);
                toReturnDoors.Add(key, value);
                continue;
            }            
            if (toReturnDoors.ContainsKey(id))
            {
                Debug.LogError("already added door connection");
                continue;
            }
            value.SetPersistanceData(currentGameplayData.doorPersistenceData[id]);

            toReturn.Add(key, value.doorPersistenceData);
            toReturnDoors.Add(key, value);
        }

        tempDoorData = toReturnDoors;
        currentGameplayData.doorPersistenceData = toReturn;
    }   


    /// <summary>
    /// Reads and clears the flag in one call, so only the first caller after it is set sees true.
    /// </summary>
    public bool CheckAndSetCommingFromRecorder()
    {
        var temp = PersistentData.fromRecorder;
        PersistentData.fromRecorder = false;
        return temp;
    }

    #endregion

    #region EndGame Info Methods

    public int GetNarrativeCheckPoint()
    {
        return currentGameplayData.narrativeCheckpoint;
    }

    /// <summary>
    /// Moving to a new checkpoint always marks it as unread, even when the index does not change.
    /// </summary>
    public void SetNarrativeCheckPoint(int index)
    {
        currentGameplayData.currentNarrativeRead = false;
        currentGameplayData.narrativeCheckpoint = index;
    }

    public void SetEndingType(int index)
    {
        currentGameplayData.endingType = index;
    }

    public bool GetCurrentNarrativeRead()
    {
        return currentGameplayData.currentNarrativeRead;
    }

    public void SetCurrentNarrativeRead(bool value)
    {
        currentGameplayData.currentNarrativeRead = value;
    }

    /// <summary>
    /// Lazily creates the initial wave info on first access, so the result is not null.
    /// </summary>
    public WaveSaveInfo GetWaveData()
    {
        if (currentGameplayData.enemiesWaveData == null)
        {
            currentGameplayData.enemiesWaveData = WaveSaveInfo.InitialInfo();
        }
        return currentGameplayData.enemiesWaveData;
    }

    public int GetSaveCount()
    {
        return currentGameplayData.saveTimes;
    }

    /// <summary>
    /// Called by HardSave before each write, so the count goes up once per hard save.
    /// </summary>
    public void AddSaveCount()
    {
        currentGameplayData.saveTimes += 1;
    }

    /// <summary>
    /// Adds to the running total, then passes the new total to the trophy check. Failures there are
    /// logged and swallowed.
    /// </summary>
    public void SetEnemiesKilled(int add)
    {
        currentGameplayData.enemiesKilled += add;
        try
        {
            TrophyManager.GetInstance().CheckEnemiesKilled(currentGameplayData.enemiesKilled);
        }
        catch (Exception) { Debug.LogError("Cant set enemies killed"); }
    }

    public int GetEnemiesKilled()
    {
        return currentGameplayData.enemiesKilled;
    }

    public int GetMedicalKitsFounded()
    {        
        return currentGameplayData.medicalKitsFounded;
    }

    /// <summary>
    /// Raises the count by one on each call, whatever add holds.
    /// </summary>
    public void SetMedicalKitsFounded(int add)
    {
        currentGameplayData.medicalKitsFounded += 1;
    }

    /// <summary>
    /// Raises the count by one on each call, whatever count holds.
    /// </summary>
    public void SetMasterKeyUnlocked(int count)
    {        
        currentGameplayData.MasterKeysUnlocked += 1;
    }

    public int GetMasterKeysUnlocked()
    {
        return currentGameplayData.MasterKeysUnlocked;
    }

    public float GetPlayedTime()
    {
        return currentGameplayData.playedTime;
    }

    public int GetEnding()
    {        
        return currentGameplayData.endingType;
    }
    #endregion




    #region WeaponCraft Methods
    /// <summary>
    /// The magazine is refilled from the ammo stack first. The ammo item is removed from the
    /// inventory only when its stack count has reached zero or below. The result tells whether the
    /// recharge succeeded.
    /// </summary>
    public bool ReloadWeaponWithAmmo(CollectableGuiItem weapon, CollectableGuiItem ammo)
    {
        var weaponSavedData = weapon.GetItemSaveData();
        var ammoSavedData = (CollectableItemSaveData)ammo.GetItemSaveData();

        var _recharged = weapon.WeaponHelper.RechargeMagazineFromStack(ammo);
        
        if(ammo.Count <= 0)
        {
            RemoveItemFromInventory(ammoSavedData);
        }
        return _recharged;
    }
    #endregion

    #region UserDataControllerMethods
    
    public void SetFinalBossState(bool b)
    {
        // Indexes the dictionary directly, so the key must already be registered or a
        // KeyNotFoundException is thrown.
        currentGameplayData.puzzleDataDict["ab61d23a-c3c7-406a-b006-41532f3fa885"].Set<bool>(b);
    }

    public bool GetFinalBossState()
    {
        // Any failure, such as a missing key or a value that cannot be read as bool, is reported
        // as false.
        try
        {
            return currentGameplayData.puzzleDataDict["ab61d23a-c3c7-406a-b006-41532f3fa885"].Get<bool>();

        }
        catch
        {
            return false;
        }
    }

    public void UpdatePlayedTime(float deltaTime)
    {
        // Null-guarded, so it can run every frame before gameplay data exists without failing.
        if (currentGameplayData != null)
        {
            currentGameplayData.playedTime += deltaTime;          
        }
    }
   
    public bool GetDebugBuildInfo()
    {
        bool _alwaysEnabled = false;
        _alwaysEnabled = m_gameplaySceneManager.GetSceneData().gameSettings.EnabledDebugUI;

        // The scene's game settings can force the debug info on, whatever the saved flag holds.
        return currentGameplayData.debugBasicSceneInfoActivated || _alwaysEnabled;
    }

    public void SetDebugBuildInfo(bool value)
    {
        currentGameplayData.debugBasicSceneInfoActivated = value;
    }

    public string GetPriestCurrentScene()
    {
        // Falls back to "Xray_A" when no priest scene has been registered in puzzleDataDict.
        if (currentGameplayData.puzzleDataDict.ContainsKey(PriestCurrentSceneID))
        {
            return currentGameplayData.puzzleDataDict[PriestCurrentSceneID].Get<string>();
        }

        return "Xray_A";
    }

    /// <summary>
    /// 0, 1 and 2 select the A, B and C ending keys. With set true the value is written before it
    /// is read back, so the result reflects the write. Other numbers or unregistered keys give
    /// false.
    /// </summary>
    public bool TestingGetSetCurrentEndingVariables(int variable, bool set = false, bool valueToSet = true)
    {
        if(variable == 0)
        {
            if(currentGameplayData.puzzleDataDict.ContainsKey(EndingAVariable))
            {
                var dataValue = currentGameplayData.puzzleDataDict[EndingAVariable];
                if (set) 
                    dataValue.Set<bool>(valueToSet);
                return dataValue.Get<bool>();
            }
        }
        else if(variable == 1)
        {
            if (currentGameplayData.puzzleDataDict.ContainsKey(EndingBVariable))
            {
                var dataValue = currentGameplayData.puzzleDataDict[EndingBVariable];
                if (set)
                    dataValue.Set<bool>(valueToSet);
                return dataValue.Get<bool>();
            }
        }
        else if(variable == 2)
        {
            if (currentGameplayData.puzzleDataDict.ContainsKey(EndingCVariable))
            {
                var dataValue = currentGameplayData.puzzleDataDict[EndingCVariable];
                if (set)
                    dataValue.Set<bool>(valueToSet);
                return dataValue.Get<bool>();
            }
        }

        return false;
    }

    /// <summary>
    /// Updates the registered entry in place, without going through PuzzleDataUpdateValue, so
    /// OnPuzzleDataChangedEvent is not raised.
    /// </summary>
    public void SetPriestCurrentScene(string sceneID)
    {
        DataValue data = new DataValue("");
        if (currentGameplayData.puzzleDataDict.ContainsKey(PriestCurrentSceneID))
        {
            data = currentGameplayData.puzzleDataDict[PriestCurrentSceneID];
        }

        data.Set<string>(sceneID);
    }

    public void ToggleKonamiCode(bool toggle)
    {
        currentGameplayData.konamiCode = toggle;
    }

    public bool GetKonamiCodeStatus()
    {
        return currentGameplayData.konamiCode;
    }

    //BUILD DEBUG



    public bool GetGodModeStatus()
    {
        return currentGameplayData.godMode;
    }
    public void SetGodModeStatus(bool status)
    {
        currentGameplayData.godMode = status;
    }

    public bool GetTestingJumpModeStatus()
    {
        if (currentGameplayData == null) return false;
        return currentGameplayData.testingJump;
    }
    public bool GetTestingTextureModeStatus()
    {
        if (currentGameplayData == null) return false;
        return currentGameplayData.textureJump;
    }
    public void SetTestingTextureModeStatus(bool status)
    {
        currentGameplayData.textureJump = status;
    }
    public void SetTestingJumpModeStatus(bool status)
    {
        currentGameplayData.testingJump = status;
    }

    public bool GetHudStatus()
    {
        return currentGameplayData.HudStatus;
    }
    public void SetHudStatus(bool status)
    {
        currentGameplayData.HudStatus = status;
    }

    /// <summary>
    /// Stored in the settings rather than the save, and the setter also applies the value to input
    /// at once.
    /// </summary>
    public static int CurrJoystickConfig
    {
        get { return PersistentData.GetSettingsData().joysticConfig; }
        set { PersistentData.GetSettingsData().joysticConfig = value; UserInputManager.SetJoySetting(value); }
    }

    #endregion


    #region 통계

    /// <summary>
    /// Counts the completed main diary flags, giving a value from 0 to 4.
    /// </summary>
    public int GetUserData_CompletedMainDiaries()
    {
        int result = 0;
        result += this.currentGameplayData.diaryCompletedAnna   ? 1 : 0;
        result += this.currentGameplayData.diaryCompletedBertram ? 1 : 0;
        result += this.currentGameplayData.diaryCompletedMaria  ? 1 : 0;
        result += this.currentGameplayData.diaryCompletedWilliams ? 1 : 0;
        return result;
    }
    
    public float GetUserData_RunDistance()
    {
        return this.currentGameplayData.accumulatedDistance;
    }
    
    public int GetUserData_DamageReceived()
    {
        return this.currentGameplayData.accumulatedDamage;
    }

    /// <summary>
    /// Does nothing when no instance or no gameplay data exists. Archive ids other than the four
    /// listed are ignored.
    /// </summary>
    public static void UnlockedArchive(string archiveID)
    {
        if (!Instance)
            return;

        GameplayData data = Instance.currentGameplayData;

        if (data == null)
            return;

        switch (archiveID)
        {
            case "Archive_Maria":
                data.diaryCompletedMaria = true;
                break;
            case "Archive_William":
                data.diaryCompletedWilliams = true;
                break;
            case "Archive_Bertran":
                data.diaryCompletedBertram = true;
                break;
            case "Archive_Anna":
                data.diaryCompletedAnna = true;
                break;
        }
    }
    #endregion
}
