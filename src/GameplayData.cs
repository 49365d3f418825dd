/*
 * Holds one save-game snapshot: collected items keyed by an integer id, items left in the world,
 * used interactables per scene, cutscene videos already seen, enemy, puzzle and door state, plus
 * progress counters and flags. The constructor creates every dictionary, so a new instance can be
 * filled at once. CloneData makes a deep copy through a JSON round trip and then reapplies two
 * repair rules. The first rule points currentWeapon back at the matching grabbed-item entry. The
 * second makes sure a "Costume_A" item is among the grabbed items. ApplyRulesOnCreateFromMemory
 * applies only the costume rule.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Globalization;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using TS.Items;


[System.Serializable]
public class GameplayData
{
    /// <summary>
    /// Keys are the unique ids handed out from currItemId; Rule_SeekSkinBOnGrabbedItems adds its
    /// entry under that counter.
    /// </summary>
    public Dictionary<int, CollectableSaveData> grabbedItemsDict;
    
    public Dictionary<int, CollectableSaveData> GrabbedItems
    {
        get => grabbedItemsDict;
        set => grabbedItemsDict = value;
    }
    
    public Dictionary<string, CollectableSaveData> itemsOnWorldDict;
    public Dictionary<string, List<string>> usedInteractablesDict;
    public Dictionary<string, string> cutseenVideos;
    public Dictionary<string, EnemySaveData> enemiesDataDict;
    public Dictionary<string, FlowDirector.Data.DataValue> puzzleDataDict;

    public PlayerSaveData playerSaveData;

    public int phantasmHiddensDoorCount;
    public int endingType;
    public string lastDoor;
    public string lastScene;
    public CollectableSaveData lastWeapon;
    public CollectableSaveData currentWeapon;
    /// <summary>
    /// Last item id handed out. It is incremented before use, so the next new item gets currItemId
    /// + 1.
    /// </summary>
    public int currItemId;
    public int currFileId;
    public bool globalLights;
    public bool phantasmStatus;
    public Dictionary<string, GameplayEntranceManager.DoorPersistenceInfo> doorPersistenceData;

    public string version;

    public string saveLocationName;
    public string timestamp;
    public float playedTime;
    public int saveTimes;
    public int enemiesKilled;
    public int medicalKitsFounded;
    public bool medicineUsed;
    public int MasterKeysUnlocked;
    public bool debugBasicSceneInfoActivated;
    public int narrativeCheckpoint;
    public bool currentNarrativeRead;
    public WaveSaveInfo enemiesWaveData;


    /// <summary>
    /// These fields carry [NonSerialized], so Json.NET leaves them out. A copy made by CloneData
    /// gets them from the constructor instead: correctSave is true and the rest are false.
    /// </summary>
    [System.NonSerialized] public bool correctSave;
    [System.NonSerialized] public bool konamiCode;
    [System.NonSerialized] public bool godMode;
    [System.NonSerialized] public bool testingJump;
    [System.NonSerialized] public bool textureJump;

    public bool HudStatus;
    public bool diaryCompletedBertram;
    public bool diaryCompletedAnna;
    public bool diaryCompletedMaria;
    public bool diaryCompletedWilliams;

    public int accumulatedDamage;
    public float accumulatedDistance;
    public CarolineSkinsEnum currentCarolineSkin;

    public bool isNewGamePlus;

    /// <summary>
    /// Empties six of the collections but leaves grabbedItemsDict and every scalar field as they
    /// are.
    /// </summary>
    public void Destroy()
    {
        puzzleDataDict.Clear();
        itemsOnWorldDict.Clear();
        cutseenVideos.Clear();
        enemiesDataDict.Clear();
        usedInteractablesDict.Clear();
        doorPersistenceData.Clear();
    }

    public GameplayData CloneData()
    {
        JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
        // Writing $type metadata lets subclasses stored under a base-typed slot, such as a
        // CollectableItemSaveData held as CollectableSaveData, come back as their real type.
        serializerSettings.TypeNameHandling = TypeNameHandling.All;
        // Self-references are skipped instead of making the serializer throw.
        serializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;

        var cloneData = JsonConvert.DeserializeObject<GameplayData>(
            JsonConvert.SerializeObject(this, serializerSettings), serializerSettings);

        // After the round trip, currentWeapon and the grabbed items are separate objects, so the
        // rules relink them.
        cloneData.OnDeserealizeApplyRules();
        return cloneData;
    }

    public void OnBeforeSerialize()
    {
    }

    public void ApplyRulesOnCreateFromMemory()
    {
        Rule_SeekSkinBOnGrabbedItems();
    }

    public void OnDeserealizeApplyRules()
    {
        Rule_SeekCurrWeaponOnGrabbedItems();
        Rule_SeekSkinBOnGrabbedItems();
    }

    /// <summary>
    /// Matches on CollectableGUID across all grabbed items; if several match, the last one visited
    /// wins. If none matches, currentWeapon keeps the deserialized object.
    /// </summary>
    private void Rule_SeekCurrWeaponOnGrabbedItems()
    {
        if (currentWeapon != null && grabbedItemsDict != null)
        {
            CollectableSaveData equipedWeapon = null;
            var uidEquipedWeapon = currentWeapon.CollectableGUID;
            grabbedItemsDict.ForEach(q =>
            {
                if (string.Equals(uidEquipedWeapon, q.Value.CollectableGUID))
                {
                    equipedWeapon = q.Value;
                }
            });
            if (equipedWeapon != null)
            {
                currentWeapon = equipedWeapon;
            }
        }
    }

    private void Rule_SeekSkinBOnGrabbedItems()
    {
        if (grabbedItemsDict != null)
        {
            CollectableSaveData skinB = null;
            var skinUID = "Costume_A";
            grabbedItemsDict.ForEach(q =>
            {
                // Matches on CollectableId, not on the GUID, so any grabbed item with this id
                // counts as present.
                if (string.Equals(skinUID, q.Value.CollectableId))
                {
                    skinB = q.Value;
                }
            });
            if (skinB == null)
            {
                // Example: with currItemId at 7, the new costume item gets CollectableUniqueId 8
                // and is stored under key 8, and it gets a fresh random GUID.
                var item2 = new CollectableItemSaveData();
                item2.CollectableId = skinUID;
                item2.CollectableGUID = System.Guid.NewGuid().ToString();
                currItemId++;
                item2.CollectableUniqueId = currItemId;
                grabbedItemsDict.Add(currItemId, item2);
            }
        }
    }

    public GameplayData()
    {
        grabbedItemsDict = new Dictionary<int, CollectableSaveData>();
        itemsOnWorldDict = new Dictionary<string, CollectableSaveData>();
        usedInteractablesDict = new Dictionary<string, List<string>>();
        cutseenVideos = new Dictionary<string, string>();
        enemiesDataDict = new Dictionary<string, EnemySaveData>();
        puzzleDataDict = new Dictionary<string, FlowDirector.Data.DataValue>();
        lastDoor = "";
        lastScene = "";
        doorPersistenceData = new Dictionary<string, GameplayEntranceManager.DoorPersistenceInfo>();
        saveLocationName = "unnamed room";
        // The invariant culture keeps the placeholder timestamp text the same on every machine
        // locale.
        timestamp = DateTime.MinValue.ToString(CultureInfo.InvariantCulture);
        correctSave = true;
    }
}
