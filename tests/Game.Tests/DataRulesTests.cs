using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FlowDirector.Data;
using TS.Items;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

// The data rules the jobs rest on: puzzle values, saves and settings (J3, J4, J5), the load screen's
// slot list, the inventory's stacking and combining (J24, J25) and the door rules (J26).
public class DataRulesTests : TestWorld
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // The smallest data asset these paths read: room "Room_A" (build name "RoomA") and its doors to
    // "Room_B", its localized name, and the items.
    static SceneDataSO Db()
    {
        var db = ScriptableObject.CreateInstance<SceneDataSO>();
        db.gameSettings = ScriptableObject.CreateInstance<GameSettingsSO>();
        db.gameSettings.buildSettings.buildVersion = "1.0";
        db.gameSettings.buildSettingByType.Add(new BuildSettings { buildType = GameSettingsSO.BuildTypes.FullForTesting });
        db.gameScenes = ScriptableObject.CreateInstance<SceneDefinitionsSO>();
        db.gameScenes.scenes.Add(new SceneDataSO.SceneDefinition { Name = "Room_A", SceneBuildName = "RoomA" });
        db.MultilangSceneNames = ScriptableObject.CreateInstance<MultilangSceneNames>();
        db.MultilangSceneNames.scenes.Add("Room_A", new MultilangSceneNames.SceneLocalizedName { { SceneDataSO.LanguagesEnum.EN, "Room A" } });
        db.collectableDefinition = ScriptableObject.CreateInstance<CollectablesSO>();
        Item(db, "PipeA", "PipeB", "LongPipe");
        Item(db, "PipeB", "PipeA", "LongPipe");
        Item(db, "Battery", "PipeA", "LongPipe");
        Item(db, "LongPipe", "", "");
        Item(db, "Ammo", "", "").IsStackeable = true;
        db.doorData = ScriptableObject.CreateInstance<DoorDataSO>();
        db.doorData.doorsByScene.Add(new SceneDataSO.SceneTeleportDoor { SceneID = "Room_A", SceneDoors = new[] {
            Door("Plain", "Plain"), Door("Locked", "LockedB", locked: true), Door("Forced", "ForcedB", forced: true),
            Door("Electric", "ElectricB", type: SceneDataSO.DoorType.Electric), Door("Variable", "VariableB", locked: true, variable: true),
            Door("OneWay", "", oneSided: true) } });
        db.doorData.doorsByScene.Add(new SceneDataSO.SceneTeleportDoor { SceneID = "Room_B", SceneDoors = new[] {
            Door("Plain", "Plain", "Room_A"), Door("LockedB", "Locked", "Room_A"), Door("ForcedB", "Forced", "Room_A"),
            Door("ElectricB", "Electric", "Room_A", type: SceneDataSO.DoorType.Electric), Door("VariableB", "Variable", "Room_A") } });
        return db;
    }

    static CollectableItem Item(SceneDataSO db, string id, string mixWith, string mixResult)
    {
        var so = ScriptableObject.CreateInstance<ItemSO>();
        var item = so.ItemData;
        item.interactableID = id;
        item.itemType = CollectableItem.ItemType.Item;
        item.InteractuableToMixID = mixWith;
        item.InteractuableOnMixID = mixResult;
        item.MaxAmount = 10;
        item.Amount = 6;
        db.collectableDefinition.itemsDB.Add(id, so);
        return item;
    }

    static SceneDataSO.DoorConnector Door(string id, string to, string toScene = "Room_B", bool locked = false, bool forced = false,
        bool variable = false, bool oneSided = false, SceneDataSO.DoorType type = default)
    {
        return new SceneDataSO.DoorConnector { DoorID = id, SceneIdOnOpen = toScene, DoorToTeleport = to, isLockedInThisSide = locked,
            isForceBlocked = forced, lockControlledByVariable = variable, isOneSided = oneSided, DoorType = type };
    }

    // The gameplay room "RoomA" with its scene manager and the managers these rules use, set up as
    // GameplayInitState sets them up (frames are not run, so the scene's state machine stays still).
    static GameplaySceneManager Room(SceneDataSO db)
    {
        GameplaySceneManager gsm = null;
        EngineHost.RegisterScene("RoomA", () =>
        {
            var go = new GameObject("GameplaySceneManager");
            gsm = go.AddComponent<GameplaySceneManager>();
            typeof(GameplaySceneManager).GetField("m_gameDataGameplay", Any).SetValue(gsm, db);
            gsm.managerRefs.userDataManager = go.AddComponent<UserDataManager>();
            gsm.managerRefs.hintableManager = go.AddComponent<HintableManager>();
            gsm.managerRefs.entranceManager = go.AddComponent<GameplayEntranceManager>();
        });
        EngineHost.LoadFirstScene("RoomA");
        gsm.managerRefs.gameplaySceneManager = gsm;
        bool ready = false;
        gsm.managerRefs.userDataManager.InitialSetup(gsm.managerRefs, ok => ready = ok);
        Assert.True(ready);
        return gsm;
    }

    // The boot as LogosFade runs it (J1), until the data manager has read the settings and the slots.
    UserDataManager Boot()
    {
        var db = Db();
        UserDataManager data = null;
        EngineHost.RegisterScene("Logos", () =>
        {
            var go = new GameObject("Logos");
            var logos = go.AddComponent<LogosFade>();
            logos.sceneName = "Menu";
            logos.userDataManager = data = go.AddComponent<UserDataManager>();
            logos.langManager = go.AddComponent<MultilanguageUIManager>();
        });
        EngineHost.RegisterScene("GameDBScene", () => new GameObject("GameDB").AddComponent<GameDB>().db = db);
        EngineHost.RegisterScene("Menu", () => { });
        Log.Clear();
        EngineHost.LoadFirstScene("Logos");
        Assert.True(EngineHost.StepUntil(() => Log.Contains("Data manager ready"), 300), "boot stopped: " + Log.FirstOrDefault(l => l.StartsWith("Error")));
        return data;
    }

    string SaveFile(string name) => Path.Combine(DataPath, "Saves", name);

    [Fact]
    public void DataValueKeepsTheTypeItWasGivenAndRefusesAnother()
    {
        var value = new DataValue(5);
        Assert.Equal(5, value.Get<int>());
        Assert.Null(value.Get<string>());
        value.Set("text");
        Assert.Equal(5, value.Get<int>());
        Assert.Contains("Error: Type not defined", Log);

        value.Set(true, true);
        Assert.True(value.Get<bool>());
        Assert.Equal(0, value.Get<int>());
        value.Set(2.5f, true);
        Assert.Equal(2.5f, value.Get<float>());
        value.Set("on", true);
        Assert.Equal("on", new DataValue(value).Get<string>());
        Assert.False(new DataValue(value).Get<bool>());

        Log.Clear();
        value.Set(1.0, true);
        Assert.Equal(DataType.STRING, value.type);
        Assert.Equal("on", value.Get<string>());
        Assert.Contains("Error: Type not defined", Log);
        new DataValue((DataValue)null);
        Assert.Contains("Error: null dataValue value", Log);
    }

    [Fact]
    public void ASaveInASlotComesBackWithItsInventoryPuzzleDataHealthAndScene()
    {
        var gsm = Room(Db());
        var data = gsm.managerRefs.userDataManager;
        gsm.AddItemToInventory("PipeA", (ok, saved) => Assert.True(ok));
        data.PuzzleDataTryAddNotTracked(new Dictionary<string, DataValue> { { "code", new DataValue(0) } });
        data.PuzzleDataUpdateValue("code", new DataValue(1234));
        data.UpdatePlayer(new PlayerSaveData(42, true, false));
        bool saved = false;
        gsm.SaveCurrDataOnSlot("B", ok => saved = ok);
        Assert.True(saved);
        Assert.True(File.Exists(SaveFile("savefileB")));

        Restart();
        Boot();
        Assert.True(PersistentData.HaveSaveData());
        EngineHost.Reset();
        data = Room(Db()).managerRefs.userDataManager;
        Assert.Contains(data.GetUserItems(), i => i.CollectableId == "PipeA");
        Assert.Equal(1234, data.PuzzleDataGet("code").Get<int>());
        Assert.Equal(42f, data.GetPlayerHealth());
        Assert.Equal("Room_A", data.GetLastScene());
        Assert.Equal(1, data.GetSaveCount());
    }

    [Fact]
    public void SettingsWrittenOnBackAreAppliedOnTheNextBoot()
    {
        var data = Boot();
        Assert.Equal(SceneDataSO.LanguagesEnum.EN, data.GetCurrentLanguage());
        Assert.True(UserDataManager.Rumble);
        data.SetCurrentLanguage(SceneDataSO.LanguagesEnum.ES);
        UserDataManager.Rumble = false;
        PersistentData.SettingsDataHardSave(PersistentData.GetSettingsData(), null);
        Assert.True(File.Exists(SaveFile("usersettings")));

        Restart();
        data = Boot();
        Assert.Equal(SceneDataSO.LanguagesEnum.ES, data.GetCurrentLanguage());
        Assert.False(UserDataManager.Rumble);
        data.SetCurrentLanguage(SceneDataSO.LanguagesEnum.FR);
        Assert.Equal(SceneDataSO.LanguagesEnum.EN, data.GetCurrentLanguage());
    }

    // The main menu's QualitySettingsManager, set up as InitMenuManager does once the data manager is ready.
    static QualitySettingsManager Quality()
    {
        var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        profile.settings.Add(ScriptableObject.CreateInstance<Tonemap>());
        profile.settings.Add(ScriptableObject.CreateInstance<MotionBlur>());
        profile.settings.Add(ScriptableObject.CreateInstance<Grain>());
        var quality = new GameObject("Quality").AddComponent<QualitySettingsManager>();
        quality.volume = quality.gameObject.AddComponent<PostProcessVolume>();
        quality.volume.profile = profile;
        quality.masterBus = EngineHost.CreateAudioMixer("Master");
        quality.Setup();
        return quality;
    }

    [Fact]
    public void EffectsAndVolumeShowWhatIsStoredAndKeepItOnTheNextBoot()
    {
        Boot();
        var quality = Quality();
        var profile = quality.volume.profile;
        Assert.True(profile.GetSetting<Grain>().active);
        Assert.False(profile.GetSetting<MotionBlur>().active);
        quality.IterateGrain();
        quality.IterateMotionBlur();
        quality.IterateMusicVolume(false);
        Assert.False(profile.GetSetting<Grain>().active);
        Assert.True(profile.GetSetting<MotionBlur>().active);
        PersistentData.SettingsDataHardSave(PersistentData.GetSettingsData(), null);

        Restart();
        Boot();
        quality = Quality();
        Assert.False(quality.volume.profile.GetSetting<Grain>().active);
        Assert.True(quality.volume.profile.GetSetting<MotionBlur>().active);
        quality.masterBus.GetFloat("MusicSlider", out float music);
        Assert.Equal(Mathf.Log10(0.9f) * 20, music, 3);
    }

    [Fact]
    public void TheLoadScreenListsEachSlotAndContinueTakesTheNewest()
    {
        var gsm = Room(Db());
        var data = gsm.managerRefs.userDataManager;
        data.UpdatePlayedTime(3725f);
        gsm.SaveCurrDataOnSlot("A", null);
        string stampA = data.GetActualGameplayData().timestamp;
        data.UpdatePlayedTime(10f);
        gsm.SaveCurrDataOnSlot("C", null);
        string fileA = SaveFile("savefileA");
        File.WriteAllText(fileA, File.ReadAllText(fileA).Replace(stampA, "01/02/2020 10:00:00"));

        Restart();
        data = Boot();
        var slots = PersistentData.GetSaveSlotBasicInfo();
        Assert.Equal(new[] { "A", "B", "C" }, slots.Keys);
        Assert.False(slots["A"].isEmpty);
        Assert.Equal("01/02/2020 10:00:00", slots["A"].date);
        Assert.Equal("Room A", slots["A"].savePointName);
        Assert.Equal("01:02:05", slots["A"].playedTime);
        Assert.True(slots["B"].isEmpty);
        Assert.Equal("01:02:15", slots["C"].playedTime);
        Assert.Equal(3735f, data.GetPlayedTime());

        PersistentData.SetSaveSlotSelected("A", null);
        Assert.Equal(3725f, PersistentData.LoadGameplayDataFromSelectedOrNew().playedTime);
    }

    [Fact]
    public void StackableItemsFillTheStackThenStartANewOne()
    {
        var db = Db();
        var gsm = Room(db);
        var data = gsm.managerRefs.userDataManager;
        for (int i = 0; i < 3; i++)
        {
            gsm.AddItemToInventory(db.GetItemBase("Ammo"));
        }
        var stacks = data.GetUserItems().Where(i => i.CollectableId == "Ammo").Select(i => ((CollectableItemSaveData)i).ItemAmmount);
        Assert.Equal(new[] { 10, 8 }, stacks);
    }

    [Fact]
    public void TwoItemsCombineOnlyWhenEachNamesTheOther()
    {
        var gsm = Room(Db());
        var data = gsm.managerRefs.userDataManager;
        foreach (var id in new[] { "PipeA", "PipeB", "Battery" })
        {
            gsm.AddItemToInventory(id, null);
        }
        var menu = gsm.gameObject.AddComponent<GameplayMenuManager>();
        typeof(GameplayMenuManager).GetField("m_gameplayManager", Any).SetValue(menu, gsm);
        menu.m_userDataManager = data;
        // InitialSetup (which needs the whole menu view) wires the rule so; GM_StateNormal asks through it.
        menu.OnItemMergeRequest += (Action<CollectableGuiItem, CollectableGuiItem, Action<bool, CollectableGuiItem>>)typeof(GameplayMenuManager)
            .GetMethod("OnMergeItemsRequest", Any).CreateDelegate(typeof(Action<CollectableGuiItem, CollectableGuiItem, Action<bool, CollectableGuiItem>>), menu);
        CollectableGuiItem Gui(string id) => data.Items.UserInventory.items.Single(i => i.ItemBaseId == id);
        string[] Inventory() => data.Items.UserInventory.items.Select(i => i.ItemBaseId).OrderBy(i => i).ToArray();

        var answers = new List<bool>();
        menu.OnItemMergeRequest(Gui("Battery"), Gui("PipeA"), (ok, merged) => answers.Add(ok));
        Assert.Equal(new[] { "Battery", "PipeA", "PipeB" }, Inventory());

        menu.OnItemMergeRequest(Gui("PipeB"), Gui("PipeA"), (ok, merged) => answers.Add(ok && merged.ItemBaseId == "LongPipe"));
        Assert.Equal(new[] { false, true }, answers);
        Assert.Equal(new[] { "Battery", "LongPipe" }, Inventory());
    }

    [Fact]
    public void DoorsOpenByTheirLockForceLightAndVariableRules()
    {
        var db = Db();
        var gsm = Room(db);
        var data = gsm.managerRefs.userDataManager;
        var doors = gsm.managerRefs.entranceManager;
        doors.InitialSetup(gsm.managerRefs, null);
        bool Open(string id) => doors.CanEnterOnDoor(gsm.GetDoorConnectorCurrScene(id));

        Assert.True(Open("Plain"));
        Assert.False(Open("Locked"));
        Assert.False(Open("Forced"));
        Assert.False(Open("OneWay"));
        Assert.False(Open("Electric"));
        data.SetLightsState(true);
        Assert.True(Open("Electric"));

        Assert.False(Open("Variable"));
        doors.SendAsyncPacket(new GameplayEntranceManager.SetDoorPacket { doorID = "Variable", SetState = true, routingData = new TSManagerPacket.RoutingData() });
        Assert.True(Open("Variable"));
        var status = (GameplayEntranceManager.VariableDoorStatus)doors.SendSyncPacket(new GameplayEntranceManager.VariableDoorStatus { Ask_DoorID = "Variable" });
        Assert.True(status.Response_DoorStatus);

        var again = gsm.gameObject.AddComponent<GameplayEntranceManager>();
        again.InitialSetup(gsm.managerRefs, null);
        Assert.True(again.CanEnterOnDoor(gsm.GetDoorConnectorCurrScene("Variable")));
        Assert.False(again.CanEnterOnDoor(gsm.GetDoorConnectorCurrScene("Locked")));

        db.gameSettings.buildSettingByType[0].testingSettings.allDoorsOpened = true;
        Assert.True(Open("Forced"));
        Assert.True(Open("OneWay"));
    }
}
