/*
 * Builds the gameplay managers. BuildComponents creates the GameplaySceneManager object, adds each
 * manager as a child of it and stores each manager in the scene manager's managerRefs. The private
 * helpers below each create and configure one manager under the parent transform they are given.
 * One data asset from GameData.Get goes to the scene manager, the query manager, the music manager
 * and the debug menu. Some steps depend on earlier ones: the gameplay menu takes the character and
 * input managers, the SFX proxy takes the SFX manager, and the phantasm is attached to the enemies
 * manager.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Video;
using XPostProcessing;
using static BootUi;

// The GameplaySceneComponents scene: the gameplay managers under one root (GameplaySceneManager
// keeps it across room loads), the music manager of the first room, the phantasm and the GOG holder.
public static partial class Rooms
{
    public static void BuildComponents()
    {
        // GameData.Get builds the asset on its first call and returns the same cached instance
        // afterwards, so every manager here shares one asset.
        SceneDataSO db = GameData.Get();

        GameObject root = Build.Go("GameplaySceneManager");
        GameplaySceneManager sceneManager = root.AddComponent<GameplaySceneManager>();
        // The field is named by a string, so the compiler does not check that it exists; renaming
        // it on the scene manager breaks this line silently.
        Build.Set(sceneManager, "m_gameDataGameplay", db);
        ManagerRefs refs = sceneManager.managerRefs;
        // Every helper below parents its object under t, so each manager sits directly under this
        // root.
        Transform t = root.transform;

        refs.userDataManager = Build.Add<UserDataManager>("UserDataManager", t);

        DataQueryManager query = Build.Add<DataQueryManager>("DataQueryManager", t);
        query.sceneData = db;
        // The query manager gets both the scene data asset and the flow director DB that
        // FlowDirectorDB builds.
        query.flowDB = FlowDirectorDB();
        refs.dataQueryManager = query;

        refs.interactableManager = Interactables(t);
        refs.qualityManager = MenuScene.Quality(t);
        refs.hintableManager = Build.Add<HintableManager>("HintableManager", t);
        refs.entranceManager = Build.Add<GameplayEntranceManager>("GameplayEntranceManager", t);
        refs.cutSceneManager = CutScenes(t);
        refs.characterManager = Build.Add<PlayerMovementManager>("PlayerMovementManager", t);
        refs.inputManager = Input(t);
        // Must follow the character and input managers, because the gameplay menu receives both;
        // moving it above them would pass them before they are set.
        refs.menuManager = BuildGameplayMenu(t, refs.characterManager, refs.inputManager);

        CinematicManager cinematics = Build.Add<CinematicManager>("CinematicManager", t);
        cinematics.m_cinemachineCurtainBlendingSetting = Build.Asset<CinemachineBlenderSettings>("CurtainBlends");
        refs.cinematicManager = cinematics;

        EnemiesManager enemies = Build.Add<EnemiesManager>("EnemiesManager", t);
        // The wave manager is added to the enemies manager's own object, and the enemies manager
        // reaches it through its m_enemyWavemanager field.
        Build.Set(enemies, "m_enemyWavemanager", enemies.gameObject.AddComponent<EnemyWaveManager>());
        refs.enemiesManager = enemies;

        refs.cameraManager = Cameras(t);
        refs.flowDirectorManager = Build.Add<FlowDirectorManager>("FlowDirectorManager", t);
        refs.lightsManager = Build.Add<LightsManager>("LightsManager", t);
        refs.multilanguageUIManager = Build.Add<MultilanguageUIManager>("MultilanguageUIManager", t);
        refs.rumbleManager = Build.Add<RumbleManager>("RumbleManager", t);
        refs.trophyManager = Build.Add<TrophyManager>("TrophyManager", t);
        // The debug menu gets the scene manager and the data asset, and is placed under the same
        // root.
        DebugTools.AddDebugMenu(sceneManager, db, t);

        // Finds the scene data through its parent GameplaySceneManager, so it sits right under it.
        refs.sfxManager = Sounds(t);
        SFXManagerProxy proxy = Build.Add<SFXManagerProxy>("SFXManagerProxy", t);
        // The proxy points at the SFX manager created just above, so it has to come after
        // Sounds(t).
        proxy.sfxManager = refs.sfxManager;

        Build.Add<UnityEngine.EventSystems.EventSystem>("EventSystem", t);

        // The first room plays this music manager; each later room gets a copy of the prefab.
        refs.musicManagerGO = MusicManagerPrefab();
        // This MusicManager object is built without a parent, outside the root; MenuScene.Music
        // fills it from the data asset before its gameplay manager link is set.
        MusicLooper music = MenuScene.Music(Build.Go("MusicManager"), db);
        music.gameplayManager = sceneManager;
        refs.musicManager = music;

        // The roaming phantasm lives outside the managers (it keeps itself across loads).
        enemies.hazardPhantasm = BuildPhantasm();

        // Holder of the GOG Galaxy connection the trophy manager adds itself to, the loading
        // curtain the room loads go through, and Rewired's input object (its layout rule sets
        // and element maps). The start's scenes hold the first of each; when the game starts in
        // a room these are the ones (a second copy removes itself).
        Build.Add<GogGalaxyManager>("GogGalaxyManager");
        LogosScene.Curtain();
        LogosScene.RewiredInput();
    }

    /// <summary>
    /// Creates nine children, each a different InteractuableType subclass. Each child is tagged
    /// with the matching K_InteractableType id, read from the manager itself, and all nine are
    /// listed in InteractuableTypesList.
    /// </summary>
    static InteractuableManager Interactables(Transform parent)
    {
        InteractuableManager manager = Build.Add<InteractuableManager>("InteractuableManager", parent);
        manager.InteractuableTypesList = new List<InteractuableType>
        {
            InteractableType<CollectablesManager>(manager, manager.K_InteractableType_Collectable),
            InteractableType<InteractiveZoomManager>(manager, manager.K_InteractableType_InteractiveZoom),
            InteractableType<SceneEntranceInteractuableManager>(manager, manager.K_InteractableType_Entrance),
            InteractableType<InteractiveGameplayCommentary>(manager, manager.K_InteractableType_GameplayCommentary),
            InteractableType<InteractiveGameplayActionable>(manager, manager.K_InteractableType_Actionable),
            InteractableType<InteractiveGameplayVideozoom>(manager, manager.K_InteractableType_Video),
            InteractableType<InteractiveGeneralCommentary>(manager, manager.K_InteractableType_GeneralCommentary),
            InteractableType<InteractiveGameplayCinematic>(manager, manager.K_InteractableType_Cinematic),
            InteractableType<InteractiveGameplayItem>(manager, manager.K_InteractableType_InteractiveGameplayItem),
        };
        return manager;
    }

    /// <summary>
    /// Names the child after its class, for example InteractiveZoomManager, sets its TypeID and
    /// returns it as the base type so it fits the list above.
    /// </summary>
    static InteractuableType InteractableType<T>(InteractuableManager manager, string typeId) where T : InteractuableType
    {
        T type = Build.Add<T>(typeof(T).Name, manager.transform);
        type.TypeID = typeId;
        return type;
    }

    /// <summary>
    /// The profile holds exactly the settings passed, in order; with none, as for the three camera
    /// effect profiles, its list is empty.
    /// </summary>
    static PostProcessProfile Profile(string name, params PostProcessEffectSettings[] settings)
    {
        PostProcessProfile profile = Build.Asset<PostProcessProfile>(name);
        profile.settings = new List<PostProcessEffectSettings>(settings);
        return profile;
    }

    /// <summary>
    /// Both buttons sit under the video texture object; the exit button starts inactive while the
    /// pre-exit button is left as created.
    /// </summary>
    static CutSceneManager CutScenes(Transform parent)
    {
        CutSceneManager cutScenes = Build.Add<CutSceneManager>("CutSceneManager", parent);
        Build.Set(cutScenes, "videoPlayer", cutScenes.gameObject.AddComponent<VideoPlayer>());
        GameObject texture = Go("VideoTexture", cutScenes.transform);
        Build.Set(cutScenes, "videoTexture", texture);
        TopPanelButton exit = TopButton("Exit", texture.transform);
        exit.gameObject.SetActive(false);
        Build.Set(cutScenes, "m_exitbutton", exit);
        Build.Set(cutScenes, "pre_exitbutton", TopButton("PreExit", texture.transform));
        return cutScenes;
    }

    /// <summary>
    /// Sets the main action sprite per controller set: the gamepad gets separate A and B sprites,
    /// the mouse set uses Key_E for both A and B, and the Switch set only gets A.
    /// </summary>
    static UserInputManager Input(Transform parent)
    {
        UserInputManager input = Build.Add<UserInputManager>("UserInputManager", parent);
        HintableMarks marks = Build.Asset<HintableMarks>("HintableMarks");
        marks.defaultJoy.A.MainActionButton = Build.Sprite("Joy_A");
        marks.defaultJoy.B.MainActionButton = Build.Sprite("Joy_B");
        marks.mouse.A.MainActionButton = Build.Sprite("Key_E");
        marks.mouse.B.MainActionButton = Build.Sprite("Key_E");
        marks.nintendoSwitch.A.MainActionButton = Build.Sprite("Switch_A");
        input.hintableMarks = marks;
        return input;
    }

    static GameplayCameraManager Cameras(Transform parent)
    {
        GameplayCameraManager cameras = Build.Add<GameplayCameraManager>("GameplayCameraManager", parent);
        PostProcessVolume shadows = Build.Add<PostProcessVolume>("ShadowsPostProcess", cameras.transform);
        shadows.isGlobal = true;
        // A global volume at weight 0 shows nothing until its weight is raised; its profile holds
        // the three glitch effects.
        shadows.weight = 0f;
        shadows.profile = Profile("ShadowsProfile", Build.Asset<GlitchAnalogNoise>("GlitchAnalogNoise"), Build.Asset<AnalogGlitch>("AnalogGlitch"), Build.Asset<GlitchImageBlock>("GlitchImageBlock"));
        cameras.ShadowsPostProcess = shadows;
        // Three camera effects, each paired with an empty profile from Profile.
        Build.Set(cameras, "postProcessDefinitions", new List<GameplayCameraManager.PostProcessType>
        {
            new GameplayCameraManager.PostProcessType { cameraEffectId = GameplayCameraManager.CameraEffects.MenuBlur, cameraProfile = Profile("MenuBlurProfile") },
            new GameplayCameraManager.PostProcessType { cameraEffectId = GameplayCameraManager.CameraEffects.InteractiveZoom, cameraProfile = Profile("InteractiveZoomProfile") },
            new GameplayCameraManager.PostProcessType { cameraEffectId = GameplayCameraManager.CameraEffects.CommentaryZoom, cameraProfile = Profile("CommentaryZoomProfile") },
        });
        // The impulse source's own signal is the hit shake (the shots set theirs before shaking).
        cameras.impulseSource = cameras.gameObject.AddComponent<CinemachineImpulseSource>();
        cameras.hitShakeRawSignal = Build.Asset<SignalSourceAsset>("HitShake");
        cameras.impulseSource.m_ImpulseDefinition.m_RawSignal = cameras.hitShakeRawSignal;
        cameras.lightShootLeftRawSignal = Build.Asset<SignalSourceAsset>("LightShootLeft");
        cameras.lightShootRightShakeRawSignal = Build.Asset<SignalSourceAsset>("LightShootRight");
        cameras.strongShootLeftRawSignal = Build.Asset<SignalSourceAsset>("StrongShootLeft");
        cameras.strongShootRightShakeRawSignal = Build.Asset<SignalSourceAsset>("StrongShootRight");

        // The photo camera: two cameras of its own, below every room camera until it is used
        // (using a mode raises its camera's priority).
        Tormented.CameraCompanion.CompanionCamera companion = Build.Add<Tormented.CameraCompanion.CompanionCamera>("CompanionCamera", cameras.transform);
        companion.OrbitCamera = Build.Add<CinemachineVirtualCamera>("OrbitCamera", companion.transform);
        companion.FreeCamera = Build.Add<CinemachineVirtualCamera>("FreeCamera", companion.transform);
        companion.OrbitCamera.Priority = 0;
        companion.FreeCamera.Priority = 0;
        // The link goes both ways: the companion holds the camera manager and the manager holds
        // the companion.
        companion.cameraManager = cameras;
        cameras.CompanionCamera = companion;
        return cameras;
    }

    static GlobalSFXManager Sounds(Transform parent)
    {
        GlobalSFXManager sounds = Build.Add<GlobalSFXManager>("GlobalSFXManager", parent);
        // Seven mixer groups are created by name, one for each group field of the SFX manager.
        sounds.defaultSFXGroup = EngineHost.CreateAudioMixerGroup("SFX");
        sounds.stepsSFXGroup = EngineHost.CreateAudioMixerGroup("Steps");
        sounds.MenuSFXGroup = EngineHost.CreateAudioMixerGroup("Menu");
        sounds.VoiceOverSFXGroup = EngineHost.CreateAudioMixerGroup("VoiceOver");
        sounds.CinematicSFXGroup = EngineHost.CreateAudioMixerGroup("Cinematic");
        sounds.CinematicMusicGroup = EngineHost.CreateAudioMixerGroup("CinematicMusic");
        sounds.DefaultMusicGroup = EngineHost.CreateAudioMixerGroup("Music");
        return sounds;
    }

    static GameObject s_musicPrefab;

    /// <summary>
    /// Creates the prefab once and caches it in s_musicPrefab, so later calls return the same
    /// object. The setup callback fills the prefab through MenuScene.Music with the shared data
    /// asset.
    /// </summary>
    static GameObject MusicManagerPrefab()
    {
        if (s_musicPrefab == null)
        {
            s_musicPrefab = EngineHost.CreatePrefab("MusicManager", go => MenuScene.Music(go, GameData.Get()));
        }
        return s_musicPrefab;
    }
}
