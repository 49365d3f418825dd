/*
 * Builds a small data asset in code and runs the game's own managers against it, then checks what
 * they decide. Db gives the rooms, doors and items. Room loads the gameplay room "RoomA" with its
 * scene manager and the managers these rules need. Boot runs the startup from the Logos scene
 * until the data manager has read the settings and the save slots. Each test builds its own world
 * through these helpers, calls the managers directly and asserts what the inventory, the language
 * and rumble settings or the door checks give back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TS.Items;
using UnityEngine;
using Xunit;

// The data rules the jobs rest on: settings (J5, J6), the inventory's stacking and combining (J24, J25)
// and the door rules (J26).
public class DataRulesTests : TestWorld
{
    /// <summary>
    /// Reaches private fields and methods, so the tests can set references by reflection that a
    /// scene or the full menu setup would otherwise set.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // The smallest data asset these paths read: room "Room_A" (build name "RoomA") and its doors to
    // "Room_B", its localized name, and the items.
    static SceneDataSO Db()
    {
        // Room_B is listed only by its doors, which point back to Room_A; Room_A has no scene
        // entry for them to open onto. OneWay exists on Room_A's side only and has no target door.
        var db = ScriptableObject.CreateInstance<SceneDataSO>();
        db.gameSettings = ScriptableObject.CreateInstance<GameSettingsSO>();
        db.gameSettings.buildSettings.buildVersion = "1.0";
        db.gameSettings.buildSettingByType.Add(new BuildSettings { buildType = GameSettingsSO.BuildTypes.FullForTesting });
        db.gameScenes = ScriptableObject.CreateInstance<SceneDefinitionsSO>();
        db.gameScenes.scenes.Add(new SceneDataSO.SceneDefinition { Name = "Room_A", SceneBuildName = "RoomA" });
        db.MultilangSceneNames = ScriptableObject.CreateInstance<MultilangSceneNames>();
        db.MultilangSceneNames.scenes.Add("Room_A", new MultilangSceneNames.SceneLocalizedName { { SceneDataSO.LanguagesEnum.EN, "Room A" } });
        db.collectableDefinition = ScriptableObject.CreateInstance<CollectablesSO>();
        // The mix links are one-sided on purpose: Battery names PipeA, but PipeA names PipeB, so
        // only PipeA and PipeB name each other.
        Item(db, "PipeA", "PipeB", "LongPipe");
        Item(db, "PipeB", "PipeA", "LongPipe");
        Item(db, "Battery", "PipeA", "LongPipe");
        Item(db, "LongPipe", "", "");
        // Ammo is the only stackable item, so it is the only one the stacking test can split
        // across stacks.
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
        // Each item starts with 6 in hand and a stack limit of 10, which gives the stacking test
        // its numbers.
        var so = ScriptableObject.CreateInstance<ItemSO>();
        var item = so.ItemData;
        item.interactableID = id;
        item.itemType = CollectableItem.ItemType.Item;
        item.InteractuableToMixID = mixWith;
        item.InteractuableOnMixID = mixResult;
        item.MaxAmount = 10;
        item.Amount = 6;
        // Items are keyed by id, so each id can be added to the database only once.
        db.collectableDefinition.itemsDB.Add(id, so);
        return item;
    }

    static SceneDataSO.DoorConnector Door(string id, string to, string toScene = "Room_B", bool locked = false, bool forced = false,
        bool variable = false, bool oneSided = false, SceneDataSO.DoorType type = default)
    {
        // Every door defaults to a plain, unlocked, two-sided door into Room_B; each test door
        // changes only the flags named in its call.
        return new SceneDataSO.DoorConnector { DoorID = id, SceneIdOnOpen = toScene, DoorToTeleport = to, isLockedInThisSide = locked,
            isForceBlocked = forced, lockControlledByVariable = variable, isOneSided = oneSided, DoorType = type };
    }

    // The gameplay room "RoomA" with its scene manager and the managers these rules use, set up as
    // GameplayInitState sets them up (frames are not run, so the scene's state machine stays still).
    static GameplaySceneManager Room(SceneDataSO db)
    {
        GameplaySceneManager gsm = null;
        // The callback runs only when "RoomA" loads, so gsm is still null until LoadFirstScene
        // returns.
        EngineHost.RegisterScene("RoomA", () =>
        {
            var go = new GameObject("GameplaySceneManager");
            gsm = go.AddComponent<GameplaySceneManager>();
            // The scene manager reads its data asset from this private field; without it, nothing
            // in the room can look up doors or items.
            typeof(GameplaySceneManager).GetField("m_gameDataGameplay", Any).SetValue(gsm, db);
            gsm.managerRefs.userDataManager = go.AddComponent<UserDataManager>();
            gsm.managerRefs.hintableManager = go.AddComponent<HintableManager>();
            gsm.managerRefs.entranceManager = go.AddComponent<GameplayEntranceManager>();
        });
        EngineHost.LoadFirstScene("RoomA");
        // Set after loading, because gsm does not exist until the scene callback has run.
        gsm.managerRefs.gameplaySceneManager = gsm;
        bool ready = false;
        gsm.managerRefs.userDataManager.InitialSetup(gsm.managerRefs, ok => ready = ok);
        // The callback has already run by the time InitialSetup returns, so a false here means
        // setup failed, not that it is still waiting.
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
        // GameDB hands the same data asset to the boot that Db built for the test.
        EngineHost.RegisterScene("GameDBScene", () => new GameObject("GameDB").AddComponent<GameDB>().db = db);
        EngineHost.RegisterScene("Menu", () => { });
        // Cleared first, so the wait below matches only this boot's messages.
        Log.Clear();
        EngineHost.LoadFirstScene("Logos");
        // Waits at most 300 steps; on failure the message shows the first logged line that starts
        // with "Error".
        Assert.True(EngineHost.StepUntil(() => Log.Contains("Data manager ready"), 300), "boot stopped: " + Log.FirstOrDefault(l => l.StartsWith("Error")));
        return data;
    }

    /// <summary>
    /// The folder under the test's DataPath where the settings file is expected.
    /// </summary>
    string SaveFile(string name) => Path.Combine(DataPath, "Saves", name);

    [Fact]
    public void SettingsWrittenOnBackAreAppliedOnTheNextBoot()
    {
        var data = Boot();
        Assert.Equal(SceneDataSO.LanguagesEnum.EN, data.GetCurrentLanguage());
        Assert.True(UserDataManager.Rumble);
        data.SetCurrentLanguage(SceneDataSO.LanguagesEnum.ES);
        UserDataManager.Rumble = false;
        // Writes the current settings to disk straight away; the second boot below must find them
        // in this file.
        PersistentData.SettingsDataHardSave(PersistentData.GetSettingsData(), null);
        Assert.True(File.Exists(SaveFile("usersettings")));

        Restart();
        data = Boot();
        // The language and rumble values the first run saved are the ones the second Boot starts
        // with.
        Assert.Equal(SceneDataSO.LanguagesEnum.ES, data.GetCurrentLanguage());
        Assert.False(UserDataManager.Rumble);
        data.SetCurrentLanguage(SceneDataSO.LanguagesEnum.FR);
        Assert.Equal(SceneDataSO.LanguagesEnum.EN, data.GetCurrentLanguage());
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
        // Each Ammo entry is one stack; its amount is read through the save-data type.
        var stacks = data.GetUserItems().Where(i => i.CollectableId == "Ammo").Select(i => ((CollectableItemSaveData)i).ItemAmmount);
        // 6 are added three times, 18 in all: the first stack fills to its limit of 10 and a
        // second stack holds the remaining 8.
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
        // Single throws unless exactly one entry has the id, so each id must be held once at the
        // time of the call.
        CollectableGuiItem Gui(string id) => data.Items.UserInventory.items.Single(i => i.ItemBaseId == id);
        // Sorted, so the asserts do not depend on the order in which the inventory holds items.
        string[] Inventory() => data.Items.UserInventory.items.Select(i => i.ItemBaseId).OrderBy(i => i).ToArray();

        var answers = new List<bool>();
        // Battery names PipeA but PipeA names PipeB, so the request is refused and the inventory
        // is left as it was.
        menu.OnItemMergeRequest(Gui("Battery"), Gui("PipeA"), (ok, merged) => answers.Add(ok));
        Assert.Equal(new[] { "Battery", "PipeA", "PipeB" }, Inventory());

        // PipeA and PipeB name each other, so they merge; the answer counts as true only if the
        // new item is LongPipe, which takes the place of both pipes.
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
        // The entrance manager must be set up before CanEnterOnDoor is asked.
        doors.InitialSetup(gsm.managerRefs, null);
        bool Open(string id) => doors.CanEnterOnDoor(gsm.GetDoorConnectorCurrScene(id));

        Assert.True(Open("Plain"));
        // Locked is shut from this side, Forced is blocked, OneWay is one-sided, and Electric
        // stays shut while the lights are off.
        Assert.False(Open("Locked"));
        Assert.False(Open("Forced"));
        Assert.False(Open("OneWay"));
        Assert.False(Open("Electric"));
        data.SetLightsState(true);
        Assert.True(Open("Electric"));

        Assert.False(Open("Variable"));
        // Opens the variable-controlled lock of Variable through the manager's packet path instead
        // of changing its flags.
        doors.SendAsyncPacket(new GameplayEntranceManager.SetDoorPacket { doorID = "Variable", SetState = true, routingData = new TSManagerPacket.RoutingData() });
        Assert.True(Open("Variable"));
        var status = (GameplayEntranceManager.VariableDoorStatus)doors.SendSyncPacket(new GameplayEntranceManager.VariableDoorStatus { Ask_DoorID = "Variable" });
        Assert.True(status.Response_DoorStatus);

        // A second entrance manager still sees Variable open and Locked shut, so the opened state
        // outlives the manager that set it.
        var again = gsm.gameObject.AddComponent<GameplayEntranceManager>();
        again.InitialSetup(gsm.managerRefs, null);
        Assert.True(again.CanEnterOnDoor(gsm.GetDoorConnectorCurrScene("Variable")));
        Assert.False(again.CanEnterOnDoor(gsm.GetDoorConnectorCurrScene("Locked")));

        // Entry 0 is the only build setting Db adds. The rule is read on each check, so Forced and
        // OneWay open with no new setup.
        db.gameSettings.buildSettingByType[0].testingSettings.allDoorsOpened = true;
        Assert.True(Open("Forced"));
        Assert.True(Open("OneWay"));
    }
}
