/*
 * Central gameplay service contract that scene code calls for scene data, door connectors, items,
 * weapons, cutscene videos, commentary, inventory changes and saving. It also gives access to the
 * music, camera, user data and settings managers. Lookups are keyed by string ids for scenes,
 * doors, items, weapons, videos and commentaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IGameplaySceneManager
{
    SceneDataSO GetSceneData();
    string GetCurrentSceneID();
    string GetCurrentSceneNameForUsers();

    SceneDataSO.DoorConnector GetDoorConnectorCurrScene(string doorID);

    SceneDataSO.DoorConnector GetDoorConnector(string sceneID, string doorID);

    string GetSceneIndex(string sceneID);

    SceneEntrancePoints GetSceneEntrancePoints();

    TS.Items.CollectableBase GetItemBase(string itemId);
    GameObject GetWeapon(string weaponId);
    string GetWeaponAmmo(string weaponId);

    List<TS.Items.CollectableBase> GetFakeItems();

    SceneDataSO.SceneVideo[] GetSceneCutVideos(string SceneId);
    SceneDataSO.SceneVideo GetCutsceneVideoOnCurrScene(string videoID);
    SceneDataSO.CinematicGlobalnfo GetEntryCinematic(string sceneId);

    bool CanShowTestingFeatures();
    /// <summary>
    /// The list overload returns a list of save data, while the single-item overload also accepts
    /// existing save data, defaulting to null.
    /// </summary>
    List<TS.Items.CollectableSaveData> AddItemsToInventory(List<TS.Items.CollectableBase> itemsBaseToAdd);
    TS.Items.CollectableSaveData AddItemToInventory(TS.Items.CollectableBase itemBaseToAdd, TS.Items.CollectableSaveData itemSaveData = null);
    /// <summary>
    /// The id-based overload returns nothing and reports a bool and the save data through its
    /// callback instead.
    /// </summary>
    void AddItemToInventory(string itemID, Action<bool, TS.Items.CollectableSaveData> callbackAction);
    /// <summary>
    /// Items are addressed by GUID rather than item id; ammount defaults to 1 and keepInWorld to
    /// false.
    /// </summary>
    bool RemoveItemFromInventory(string itemGUID, int ammount = 1, bool keepInWorld = false);
    List<SceneDataSO.BaseSceneCommentary> GetCommentary(string commentaryId);
    SceneDataSO.SceneCommentary GetSceneCommentary(string commentaryId, string sceneID);
    SceneDataSO.SceneCommentary GetGeneralCommentary(string commentaryId);
    bool CanTriggerActionableHintable();

    bool EquipWeapon(bool equip, TS.Items.CollectableSaveData weaponEquipped);
    bool UnEquipCurrentWeapon();

    MusicLooper GetMusicManager();
    GameplayCameraManager GetGameplayCameraManager();
    UserDataManager GetUserDataManager();
    
    bool CheckSceneOnBuild(string sceneToGo);
    void SoftSave();
    DoorData GetDoorData(SceneDataSO.DoorConnector doorConnector);
    TapeRecorder FindRecorderOnCurrScene();

    string GetCurrentBuildVersion();

    void SetInputs(bool pkSetTo);

    bool UserInputsEnabled { get; }

    Sprite GetSceneSaveImage(string valueLastScene);

    GameSettingsSO GetGameSettings();

    #region DebugingMethods
    
    /// <summary>
    /// Debug helpers are grouped under the DebugingMethods region, apart from the gameplay calls.
    /// </summary>
    void Testing_AddFakeItems();
    void Testing_ToggleDebugPanel();
    void Testing_ToggleKonamiCode(bool b);

    #endregion

    /// <summary>
    /// The completion callback is optional and defaults to null.
    /// </summary>
    void ResetManager(Action<bool> action = null);
}
