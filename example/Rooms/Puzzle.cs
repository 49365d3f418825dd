using System.Collections.Generic;
using Abstract.SerializableCollection;
using FlowDirector.Data;
using FlowDirector.Nodes.ActorController;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Basic;
using FlowDirector.Nodes.Gameplay.Entrance;
using FlowDirector.Nodes.Gameplay.Menu;
using FlowDirector.Nodes.Gameplay.Save;
using FlowDirector.Nodes.Gameplay.Scene;
using FlowDirector.Nodes.Gameplay.SFX;
using FlowDirector.Nodes.Variables;
using UnityEngine;
using XNode;
using static SceneDataSO;

// The flow director's database (rooms, puzzle graphs, puzzle data, flow graph connections) and
// the scene side of it: each room's SceneFlowDirector with its actors.
//
// Hall: the desk puzzle. The desk's trigger zone is built off: entering the room, the graph's
// setup switches it on, or, once solved, leaves it off and shows the drawer open. In the zone,
// Action starts the puzzle: the graph asks the desk camera actor for its camera, moves the view
// there and, when the camera manager answers, opens the inventory in puzzle mode and sets the
// padlock up. The fake cursor clicks the padlock's drums; the drawer, clicked with an empty hand,
// says it is locked, and with another item than its key, that it does not fit. When the padlock
// reports the combination 1234, or the drawer is clicked with its key (used up), the puzzle
// closes the menu, sets its variable, opens the drawer, opens the hall's door, saves the game,
// switches the trigger off, goes back to the room's camera and exits. Leaving the menu (Cancel)
// closes it, goes back to the room's camera and exits.
//
// Office: a placed copy of the reusable "wall switch" flow graph: its trigger zone, when used,
// turns the global lights on, plays the switch's click and exits when it ends. The office's
// intro puzzle is in PuzzleIntro.cs.
public static partial class Rooms
{
    // Flow director ids.
    public const string FDHallScene = "FD_" + HallId;
    public const string FDOfficeScene = "FD_" + OfficeId;
    public const string HallPuzzle = "PZ_HallDesk";
    public const string HallDrawerOpenData = "PD_HallDrawerOpen";
    public const string HallTriggerActor = "ACT_HallDeskTrigger";
    public const string HallPadlockActor = "ACT_HallPadlock";
    public const string HallDrawerActor = "ACT_HallDrawer";
    public const string HallDeskCameraActor = "ACT_HallDeskCamera";
    public const string HallDrawerLocked = "HallDrawerLocked";
    public const string HallDrawerWrongItem = "HallDrawerWrongItem";
    public const string HallCombination = "1234";
    public const string SwitchFlowGraph = "FG_WallSwitch";
    public const string OfficeSwitchConnection = "FGC_OfficeWallSwitch";
    public const string OfficeSwitchActor = "FGA_OfficeWallSwitch";
    const string SwitchGraphActor = "FGLocal_Switch";
    const string OfficeSwitchLocal = "OfficeSwitchLocal";
    public const string SwitchSound = "WallSwitchClick";

    static FlowDirectorInternalDB s_flowDB;

    // Built with the data asset (GameData.AddRooms), so it is made anew after a reset too.
    public static void AddPuzzleDatabase(SceneDataSO db)
    {
        // The graphs are made as the graph editor makes them; the editor's own logs stay quiet.
        System.Action<string> log = EngineHost.LogHandler;
        EngineHost.LogHandler = null;
        try
        {
            AddFlowDirectorTables(db);
            AddPhantasmPuzzle();
            AddLanternPuzzle();
            AddWavesPuzzle();
        }
        finally
        {
            EngineHost.LogHandler = log;
        }
    }

    static void AddFlowDirectorTables(SceneDataSO db)
    {
        FlowDirectorUnityDB fd = Build.Asset<FlowDirectorUnityDB>("FlowDirectorUnityDB");
        fd.table_scenes.Add(Serialized(new FlowDirectorUnityDB.TableData_Scene { uid = FDHallScene, name = HallId, sceneFileName = HallBuild }));
        fd.table_scenes.Add(Serialized(new FlowDirectorUnityDB.TableData_Scene { uid = FDOfficeScene, name = OfficeId, sceneFileName = OfficeBuild }));
        fd.table_sceneActors.Add(Serialized(new FlowDirectorUnityDB.TableData_SceneActor { uid = HallTriggerActor, name = "DeskTrigger", ref_uid_scene = FDHallScene }));
        fd.table_sceneActors.Add(Serialized(new FlowDirectorUnityDB.TableData_SceneActor { uid = HallPadlockActor, name = "DrawerPadlock", ref_uid_scene = FDHallScene }));
        fd.table_sceneActors.Add(Serialized(new FlowDirectorUnityDB.TableData_SceneActor { uid = HallDrawerActor, name = "Drawer", ref_uid_scene = FDHallScene }));
        fd.table_sceneActors.Add(Serialized(new FlowDirectorUnityDB.TableData_SceneActor { uid = HallDeskCameraActor, name = "DeskCamera", ref_uid_scene = FDHallScene }));

        fd.table_puzzles.Add(Serialized(new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = HallPuzzle,
            name = "HallDesk",
            ref_uid_scene = FDHallScene,
            ref_triggerActor = HallTriggerActor,
            isFlowGraph = false,
            puzzleObject = HallDeskGraph(),
            ref_auxtrigger = new List<string>(),
        }));
        fd.table_puzzlesData.Add(Serialized(new FlowDirectorUnityDB.TableData_PuzzleData { uid = HallDrawerOpenData, name = "HallDrawerOpen", dataValue = new DataValue(false) { dataName = "HallDrawerOpen" } }), HallPuzzle);

        fd.table_puzzles.Add(Serialized(new FlowDirectorUnityDB.TableData_Puzzle
        {
            uid = SwitchFlowGraph,
            name = "WallSwitch",
            isFlowGraph = true,
            puzzleObject = WallSwitchGraph(),
            ref_auxtrigger = new List<string>(),
        }));
        fd.table_FGConnection.Add(Serialized(new FlowDirectorUnityDB.TableData_FGConnection { uid = OfficeSwitchConnection, uid_puzzle = SwitchFlowGraph }));
        fd.table_FGConnectionByScene.Add(Serialized(new FlowDirectorUnityDB.TableData_FGConnectionByScene { uid = "FGS_OfficeWallSwitch", uid_connection = OfficeSwitchConnection, uid_scene = FDOfficeScene }));
        fd.table_FGActorData.Add(Serialized(new FlowDirectorUnityDB.TableData_FGActorData { uid = OfficeSwitchActor, name = "Switch", actorType = "TriggerFlow", ref_fgConnection = OfficeSwitchConnection }));

        db.globalComments.commentaries["SC_" + HallId + "_" + HallDrawerLocked] = PuzzleText("SC_" + HallId + "_" + HallDrawerLocked, "The drawer is locked.", "El cajón está cerrado con llave.");
        db.globalComments.commentaries["SC_" + HallId + "_" + HallDrawerWrongItem] = PuzzleText("SC_" + HallId + "_" + HallDrawerWrongItem, "That doesn't fit the lock.", "Eso no encaja en la cerradura.");
        db.generalSoundEffects.effectDict[SwitchSound] = Serialized(new SoundEffect { sfxID = SwitchSound, sfxClip = Build.Clip(SwitchSound, 0.5f), category = SFXCategory.DEFAULT });
        AddOfficeIntro(db, fd);

        AddSavePoint(fd);

        s_flowDB = Build.Asset<FlowDirectorInternalDB>("FlowDirector_InternalConfigDB");
        s_flowDB.FlowDirectorDB = fd;
        s_flowDB.AllScenesData = db;
    }

    // A scene commentary the puzzle shows as a description text (its first line).
    static SceneCommentary PuzzleText(string id, string english, string spanish)
    {
        SceneCommentary commentary = Serialized(new SceneCommentary { CommentaryID = id });
        foreach (CommentaryPerLanguage perLanguage in commentary.CommentaryPerLanguageList)
        {
            string text = perLanguage.languageID == LanguagesEnum.ES ? spanish : english;
            perLanguage.CommentaryList = new List<BaseSceneCommentary> { Serialized(new BaseSceneCommentary { Text = text, Character = CharacterEnum.Caroline }) };
            perLanguage.CommentaryID = new List<string> { id };
        }
        return commentary;
    }

    static FlowDirectorInternalDB FlowDirectorDB()
    {
        GameData.Get();
        return s_flowDB;
    }

    // ---- graphs, as the graph editor would save them ----

    static T AddNode<T>(FD_Graph_BaseGraph graph) where T : Node
    {
        return (T)graph.AddNode(typeof(T));
    }

    static void Connect(Node from, string output, Node to, string input)
    {
        from.GetPort(output).Connect(to.GetPort(input));
    }

    static ActorSelection Actor(FD_Graph_BaseGraph graph, string actorId)
    {
        ActorSelection actor = AddNode<ActorSelection>(graph);
        actor.selectedActor = actorId;
        return actor;
    }

    static FD_Graph_BaseGraph HallDeskGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("HallDesk");
        graph.connector.PuzzleSetData(HallPuzzle, FDHallScene, "HallDesk");

        ActorSelection trigger = Actor(graph, HallTriggerActor);
        ActorSelection padlock = Actor(graph, HallPadlockActor);
        ActorSelection drawer = Actor(graph, HallDrawerActor);
        PuzzleVariableSelection drawerOpenData = AddNode<PuzzleVariableSelection>(graph);
        drawerOpenData.dataSelected = HallDrawerOpenData;

        // Entering the room: the trigger switched on, or, once solved, left off with the drawer open.
        SceneSetupEvent setup = AddNode<SceneSetupEvent>(graph);
        PuzzleVariable drawerOpenRead = AddNode<PuzzleVariable>(graph);
        Connect(drawerOpenData, "DataSelected", drawerOpenRead, "puzzleData");
        BranchIf solvedBefore = AddNode<BranchIf>(graph);
        Connect(setup, "OnSceneSetupEvent", solvedBefore, "inputFlow");
        Connect(drawerOpenRead, "get", solvedBefore, "BoolSelector");
        VariableSimpleBool on = AddNode<VariableSimpleBool>(graph);
        on.Value = true;
        VariableSimpleBool off = AddNode<VariableSimpleBool>(graph);
        off.Value = false;
        ActorFlowTrigger triggerOnOnSetup = AddNode<ActorFlowTrigger>(graph);
        Connect(trigger, "ActorSelected", triggerOnOnSetup, "ActorSelected");
        Connect(on, "get", triggerOnOnSetup, "ActorStateToSet");
        Connect(solvedBefore, "FalseFlow", triggerOnOnSetup, "ActorSetStateEvent");
        ActorAnimator drawerOpenAtSetup = AddNode<ActorAnimator>(graph);
        drawerOpenAtSetup.AnimationName = "Open";
        drawerOpenAtSetup.ForceEndFrame = true;
        Connect(drawer, "ActorSelected", drawerOpenAtSetup, "ActorSelected");
        Connect(solvedBefore, "TrueFlow", drawerOpenAtSetup, "FlowChangeState");

        // Starting the puzzle: the view moves to the desk camera, then the inventory opens in
        // puzzle mode and the padlock takes clicks.
        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(trigger, "ActorSelected", activate, "triggerActor");
        ActorSelection deskCamera = Actor(graph, HallDeskCameraActor);
        ActorVirtualCamera toDeskCamera = AddNode<ActorVirtualCamera>(graph);
        Connect(deskCamera, "ActorSelected", toDeskCamera, "CameraActor");
        Connect(activate, "OnPuzzleActivate", toDeskCamera, "SetVirtualCamera");
        OpenMenu openMenu = AddNode<OpenMenu>(graph);
        openMenu.menuToOpen = GameplayMenuManager.GameplayMenuState.InteractuableZoom;
        Connect(toDeskCamera, "OnVirtualCameraReady", openMenu, "OpenMenuEvent");
        ActorPadlock padlockNode = AddNode<ActorPadlock>(graph);
        padlockNode.padlockActive = true;
        Connect(padlock, "ActorSelected", padlockNode, "Padlock");
        VariableSimpleString start = AddNode<VariableSimpleString>(graph);
        start.Value = "0000";
        Connect(start, "get", padlockNode, "Combination");
        Connect(toDeskCamera, "OnVirtualCameraReady", padlockNode, "SetPadlockCombination");

        // Leaving: back to the room's camera, then out of the puzzle. Leaving the menu (Cancel)
        // closes it and leaves.
        ActorVirtualCamera toRoomCamera = AddNode<ActorVirtualCamera>(graph);
        PuzzleExitEvent exit = AddNode<PuzzleExitEvent>(graph);
        Connect(toRoomCamera, "OnVirtualCameraReady", exit, "TriggerPuzzleExit");
        OpenMenu closeMenu = AddNode<OpenMenu>(graph);
        closeMenu.menuToOpen = GameplayMenuManager.GameplayMenuState.InteractuableZoom;
        MenuEvents menuEvents = AddNode<MenuEvents>(graph);
        Connect(menuEvents, "OnUserTriggerExit", closeMenu, "CloseMenuEvent");
        Connect(menuEvents, "OnUserTriggerExit", toRoomCamera, "SetDefaultVirtualCamera");

        // The drawer clicked with nothing on the cursor says it is locked; with another item than
        // its key, that it does not fit; with its key (once the game has dropped the pointer and
        // taken the key), it opens as the combination opens it (below).
        CursorWithItemEvent drawerClicked = AddNode<CursorWithItemEvent>(graph);
        drawerClicked.checkCorrectItem = true;
        drawerClicked.CorrectItem = DrawerKeyItem;
        Connect(drawer, "ActorSelected", drawerClicked, "Actor");
        TriggerDescriptionText locked = AddNode<TriggerDescriptionText>(graph);
        locked.commentaryID = HallDrawerLocked;
        Connect(drawerClicked, "OnWrongItemEmptyHand", locked, "FlowChangeState");
        TriggerDescriptionText noFit = AddNode<TriggerDescriptionText>(graph);
        noFit.commentaryID = HallDrawerWrongItem;
        Connect(drawerClicked, "OnWrongItem", noFit, "FlowChangeState");

        // The padlock reports each new combination; the right one solves the puzzle.
        DataComparer check = AddNode<DataComparer>(graph);
        VariableSimpleString solution = AddNode<VariableSimpleString>(graph);
        solution.Value = HallCombination;
        Connect(padlockNode, "ReturnedCombination", check, "FirstData");
        Connect(solution, "get", check, "SecondData");
        Connect(padlockNode, "OnCombinationChanged", check, "TriggeringEvent");

        Connect(check, "TrueFlow", closeMenu, "CloseMenuEvent");
        Connect(drawerClicked, "OnCorrectItem", closeMenu, "CloseMenuEvent");
        PuzzleVariable drawerOpenWrite = AddNode<PuzzleVariable>(graph);
        Connect(drawerOpenData, "DataSelected", drawerOpenWrite, "puzzleData");
        Connect(on, "get", drawerOpenWrite, "setValue");
        Connect(check, "TrueFlow", drawerOpenWrite, "setEvent");
        Connect(drawerClicked, "OnCorrectItem", drawerOpenWrite, "setEvent");

        ActorAnimator openDrawer = AddNode<ActorAnimator>(graph);
        openDrawer.AnimationName = "Open";
        Connect(drawer, "ActorSelected", openDrawer, "ActorSelected");
        Connect(drawerOpenWrite, "OnValueChange", openDrawer, "FlowChangeState");
        SetDoor openDoor = AddNode<SetDoor>(graph);
        openDoor.DoorID = HallDoor;
        openDoor.SetStatus = true;
        Connect(openDrawer, "OnAnimationFinished", openDoor, "TriggerFlow");
        SaveGame save = AddNode<SaveGame>(graph);
        Connect(openDoor, "OnSetReady", save, "TriggerFlow");
        ActorFlowTrigger triggerOff = AddNode<ActorFlowTrigger>(graph);
        Connect(trigger, "ActorSelected", triggerOff, "ActorSelected");
        Connect(off, "get", triggerOff, "ActorStateToSet");
        Connect(save, "OnSaveReady", triggerOff, "ActorSetStateEvent");
        Connect(save, "OnSaveFailed", triggerOff, "ActorSetStateEvent");
        Connect(triggerOff, "OnStateChange", toRoomCamera, "SetDefaultVirtualCamera");
        return graph;
    }

    // The reusable wall switch: its one actor is the graph's own id, translated to and from the
    // scene's actor of each placed copy.
    static FD_Graph_BaseGraph WallSwitchGraph()
    {
        FD_Graph_BaseGraph graph = Build.Asset<FD_Graph_BaseGraph>("WallSwitch");
        graph.connector.PuzzleSetData(SwitchFlowGraph, null, "WallSwitch");
        graph.connector.isFlowGraph = true;
        graph.connector.flowGraphActorTranslation = new DictionaryString { { OfficeSwitchActor, SwitchGraphActor } };

        ActorSelection trigger = Actor(graph, SwitchGraphActor);
        PuzzleActivateEvent activate = AddNode<PuzzleActivateEvent>(graph);
        Connect(trigger, "ActorSelected", activate, "triggerActor");
        SetGlobalLights lights = AddNode<SetGlobalLights>(graph);
        lights.setValue = true;
        Connect(activate, "OnPuzzleActivate", lights, "FlowInput");
        PlaySFX click = AddNode<PlaySFX>(graph);
        click.SFXId = SwitchSound;
        Connect(activate, "OnPuzzleActivate", click, "InputEvent");
        PuzzleExitEvent exit = AddNode<PuzzleExitEvent>(graph);
        Connect(click, "OnSFXFinished", exit, "TriggerPuzzleExit");
        return graph;
    }

    // ---- the scenes' side ----

    static SceneFlowActor FlowActor(GameObject go, string id, params SceneActorEvent[] events)
    {
        SceneFlowActor actor = go.AddComponent<SceneFlowActor>();
        actor.id = id;
        actor.refName = go.name;
        actor.actorEvent = new List<SceneActorEvent>(events);
        return actor;
    }

    // A flow trigger zone: a low trigger the player walks into (PlayerDetector) and its hint mark.
    static GameObject TriggerZone(string name, Transform parent, Vector3 position, out ActorEvent_TriggerFlow triggerFlow)
    {
        GameObject go = Build.Go(name, parent);
        go.transform.position = position;
        GameObject detectorGo = Build.Go("PlayerDetector", go.transform);
        detectorGo.transform.localPosition = new Vector3(0f, 1.25f, 0f);
        BoxCollider box = detectorGo.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2f, 2.5f, 2f);
        HintPlayerDetector hint = go.AddComponent<HintPlayerDetector>();
        hint.playerDetector = detectorGo.AddComponent<PlayerDetector>();
        hint.hintMark = Build.Go("HintMark", go.transform);
        hint.hintMark.AddComponent<SpriteRenderer>();
        triggerFlow = go.AddComponent<ActorEvent_TriggerFlow>();
        triggerFlow.hintPlayerDetector = hint;
        return go;
    }

    static SceneFlowDirector HallFlow()
    {
        SceneFlowDirector director = Build.Add<SceneFlowDirector>("SceneFlowDirector");

        GameObject desk = Build.Go("Desk");
        desk.transform.position = new Vector3(-4f, 0f, 3f);

        // Off until the graph's setup switches it on; its mark shows only while the player is in it.
        GameObject triggerGo = TriggerZone("DeskTrigger", desk.transform, new Vector3(-3f, 0f, 3f), out ActorEvent_TriggerFlow triggerFlow);
        triggerGo.GetComponentInChildren<BoxCollider>().enabled = false;
        triggerFlow.forceHintMarkOff = true;
        SceneFlowActor trigger = FlowActor(triggerGo, HallTriggerActor, triggerFlow);

        // The desk camera: beside the desk, looking at the padlock from the side, so its drums
        // stand right of the inventory on the screen. Not live until the puzzle moves to it.
        GameObject cameraGo = Build.Go("DeskCamera", desk.transform);
        cameraGo.transform.position = new Vector3(-2f, 1f, 1.8f);
        cameraGo.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        ActorEvent_VirtualCamera cameraEvent = cameraGo.AddComponent<ActorEvent_VirtualCamera>();
        cameraEvent.virtualCamera = cameraGo.AddComponent<Cinemachine.CinemachineVirtualCamera>();
        cameraEvent.virtualCamera.m_Priority = 0;
        SceneFlowActor deskCamera = FlowActor(cameraGo, HallDeskCameraActor, cameraEvent);

        // The drawer's padlock: four drums the fake cursor clicks.
        GameObject padlockGo = Build.Go("DrawerPadlock", desk.transform);
        padlockGo.transform.position = new Vector3(-4f, 1f, 3f);
        ActorEvent_Padlock padlockEvent = padlockGo.AddComponent<ActorEvent_Padlock>();
        List<PadlockDrumItem> drums = new List<PadlockDrumItem>();
        for (int i = 0; i < 4; i++)
        {
            GameObject drumGo = Build.Go("Drum" + i, padlockGo.transform);
            drumGo.layer = PuzzleItemLayer;
            drumGo.transform.localPosition = new Vector3(0f, 0f, -0.15f + 0.1f * i);
            BoxCollider drumBox = drumGo.AddComponent<BoxCollider>();
            drumBox.size = new Vector3(0.08f, 0.08f, 0.08f);
            PadlockDrumItem drum = drumGo.AddComponent<PadlockDrumItem>();
            Build.Set(drum, "m_Collider", drumBox);
            drums.Add(drum);
        }
        Build.Set(padlockEvent, "Padlocks", drums);
        SceneFlowActor padlock = FlowActor(padlockGo, HallPadlockActor, padlockEvent);

        // The drawer: an animator with its closed and open states.
        GameObject drawerGo = Build.Go("Drawer", desk.transform);
        drawerGo.transform.position = new Vector3(-4f, 0.8f, 3f);
        ActorEvent_Animator drawerEvent = drawerGo.AddComponent<ActorEvent_Animator>();
        drawerEvent.m_anim = drawerGo.AddComponent<Animator>();
        drawerEvent.m_anim.runtimeAnimatorController = DoorAnimator();
        // Below the padlock, the drawer's front takes the fake cursor's clicks too.
        drawerGo.layer = PuzzleItemLayer;
        drawerGo.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.15f, 0.6f);
        ActorEvent_FakeCursorRaycastReceiver drawerClicks = drawerGo.AddComponent<ActorEvent_FakeCursorRaycastReceiver>();
        SceneFlowActor drawer = FlowActor(drawerGo, HallDrawerActor, drawerEvent, drawerClicks);

        director.m_sceneActors.Add(HallTriggerActor, trigger);
        director.m_sceneActors.Add(HallPadlockActor, padlock);
        director.m_sceneActors.Add(HallDrawerActor, drawer);
        director.m_sceneActors.Add(HallDeskCameraActor, deskCamera);
        SavePointActor(director);
        return director;
    }

    static SceneFlowDirector OfficeFlow()
    {
        SceneFlowDirector director = Build.Add<SceneFlowDirector>("SceneFlowDirector");

        // The placed copy of the wall switch graph, with its actor's id translated.
        SceneFlowGraph instance = Build.Add<SceneFlowGraph>("WallSwitch", director.transform);
        instance.flowGraphDataUID = OfficeSwitchConnection;
        GameObject switchGo = TriggerZone("WallSwitchTrigger", instance.transform, new Vector3(5f, 0f, -6f), out ActorEvent_TriggerFlow triggerFlow);
        SceneFlowActor switchActor = FlowActor(switchGo, OfficeSwitchLocal, triggerFlow);
        instance.m_puzzleActors.Add(OfficeSwitchLocal, switchActor);
        instance.m_puzzleActorsExternalToLocal.Add(OfficeSwitchActor, OfficeSwitchLocal);
        return director;
    }
}
