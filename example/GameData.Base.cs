/*
 * Fills the shared SceneDataSO with the settings, menu texts, main menu music and trophy names.
 * AddBase runs the four steps, then makes sure the scene-list and scene-name assets exist so the
 * other partial parts of GameData can append to them. Texts go in as EN and ES pairs keyed by id,
 * with FR and RU added afterwards for one id. The menu's music clip is registered with the engine
 * host under the same address its music entry names, and every trophy enum value gets its own name
 * as its platform achievement name.
 */
using System;
using System.Collections.Generic;
using static SceneDataSO;

// The start's part of the data asset: the game settings (scene names, build settings), the texts the
// menus show, the main menu's music and the trophies' platform names.
public static partial class GameData
{
    /// <summary>
    /// The four steps write different fields of db, so none of them depends on another's result.
    /// </summary>
    static partial void AddBase(SceneDataSO db)
    {
        AddSettings(db);
        AddMenuTexts(db);
        AddMenuMusic(db);
        AddTrophies(db);

        // Other parts add their scenes, their scene names and their music to these.
        if (db.gameScenes == null)
        {
            db.gameScenes = Build.Asset<SceneDefinitionsSO>("GameScenes");
        }
        if (db.MultilangSceneNames == null)
        {
            db.MultilangSceneNames = Build.Asset<MultilangSceneNames>("MultilangSceneNames");
        }
    }

    // GameSettingsSO.GetCorrectSetting reads the entry of selectedBuildType; the menu's music is found
    // by the scene's build name because the boot scenes are utility scenes.
    static void AddSettings(SceneDataSO db)
    {
        GameSettingsSO settings = Build.Asset<GameSettingsSO>("GameSettings");
        settings.defaultLanguage = LanguagesEnum.EN;
        // The selected build type Full has to match the buildType of an entry in
        // buildSettingByType, which holds just that one entry.
        settings.selectedBuildType = GameSettingsSO.BuildTypes.Full;
        settings.mainMenuSceneName = Scenes.MainMenu;
        settings.buildSettingByType = new List<BuildSettings>
        {
            new BuildSettings { buildType = GameSettingsSO.BuildTypes.Full, buildPackageName = "Game" },
        };
        settings.buildSettings = new GameBuildSettings
        {
            buildName = "Game",
            buildVersion = "1.0",
            buildVersionPCGog = "1.0.0",
            utilityScenesBuildName = new[] { Scenes.Logos, Scenes.GameDB, Scenes.MainMenu, Scenes.MidLoad },
        };
        db.gameSettings = settings;
    }

    /// <summary>
    /// Every array must hold two entries, because AddMenuTexts reads index 0 for EN and index 1 for
    /// ES.
    /// </summary>
    static readonly Dictionary<string, string[]> s_menuTexts = new Dictionary<string, string[]>
    {
        // id: English, Spanish
        { "Menu_Continue", new[] { "Continue", "Continuar" } },
        { "Menu_NewGame", new[] { "New Game", "Nueva partida" } },
        { "Menu_LoadGame", new[] { "Load Game", "Cargar partida" } },
        { "Menu_Options", new[] { "Options", "Opciones" } },
        { "Menu_Exit", new[] { "Exit", "Salir" } },
        { "Menu_Back", new[] { "Back", "Volver" } },
        { "Menu_ChangeUser", new[] { "Change user", "Cambiar usuario" } },
        { "Menu_Yes", new[] { "Yes", "Sí" } },
        { "Menu_No", new[] { "No", "No" } },
        { "Menu_SubscribeDemo", new[] { "Wishlist the full game", "Añade el juego a tu lista" } },
        { "Menu_DemoVersion", new[] { "Demo version", "Versión demo" } },

        { "OptionsMenu_LeftMenu_General", new[] { "General", "General" } },
        { "OptionsMenu_LeftMenu_Graphics", new[] { "Graphics", "Gráficos" } },
        { "OptionsMenu_LeftMenu_Sound", new[] { "Sound", "Sonido" } },
        { "OptionsMenu_LeftMenu_Controllers", new[] { "Controllers", "Controles" } },

        { "Menu_Language", new[] { "Language", "Idioma" } },
        { "Menu_LanguageName", new[] { "English", "Español" } },
        { "Menu_Rumble", new[] { "Vibration", "Vibración" } },
        { "Menu_Brightness", new[] { "Brightness", "Brillo" } },
        { "Menu_BrightnessHint", new[] { "Adjust the brightness until the symbol is barely visible", "Ajusta el brillo hasta que el símbolo apenas se vea" } },
        { "Menu_TextureQuality", new[] { "Texture quality", "Calidad de texturas" } },
        { "Menu_ShadowQuality", new[] { "Shadow quality", "Calidad de sombras" } },
        { "Menu_VSync", new[] { "V-Sync", "Sincronización vertical" } },
        { "Menu_Resolution", new[] { "Resolution", "Resolución" } },
        { "Menu_Antialiasing", new[] { "Antialiasing", "Antialiasing" } },
        { "Menu_MotionBlur", new[] { "Motion blur", "Desenfoque de movimiento" } },
        { "Menu_Grain", new[] { "Film grain", "Grano" } },
        { "Menu_MusicVolume", new[] { "Music volume", "Volumen de la música" } },
        { "Menu_SFXVolume", new[] { "Effects volume", "Volumen de efectos" } },
        { "Menu_ControllerLayout", new[] { "Button layout", "Esquema de botones" } },

        // Values the option panels show by id.
        { "Menu_On", new[] { "On", "Sí" } },
        { "Menu_Off", new[] { "Off", "No" } },
        { "Menu_VeryHigh", new[] { "Very high", "Muy alta" } },
        { "Menu_High", new[] { "High", "Alta" } },
        { "Menu_Mid", new[] { "Medium", "Media" } },
        { "Menu_Low", new[] { "Low", "Baja" } },
        { "Menu_None", new[] { "None", "Ninguno" } },
        { "Menu_FXAA", new[] { "FXAA", "FXAA" } },
        { "Menu_SMAA", new[] { "SMAA", "SMAA" } },
        { "Menu_TAA", new[] { "TAA", "TAA" } },
        { "720P", new[] { "1280x720", "1280x720" } },
        { "1080P", new[] { "1920x1080", "1920x1080" } },
        { "1440P", new[] { "2560x1440", "2560x1440" } },
        { "4K", new[] { "3840x2160", "3840x2160" } },

        // The controller panel's action names.
        { "Input_Aim", new[] { "Aim", "Apuntar" } },
        { "Tank_Controls", new[] { "Tank controls", "Control tanque" } },
        { "Directional_Control", new[] { "Directional controls", "Control direccional" } },
        { "Input_Menu", new[] { "Menu", "Menú" } },
        { "Input_Inventory", new[] { "Inventory", "Inventario" } },
        { "Input_Run", new[] { "Run", "Correr" } },
        { "Input_Reload", new[] { "Reload", "Recargar" } },
        { "Helper_Interact", new[] { "Interact", "Interactuar" } },
        { "Helper_Rotate", new[] { "Rotate", "Rotar" } },
        { "Input_Map", new[] { "Map", "Mapa" } },
        { "Input_Shoot", new[] { "Shoot", "Disparar" } },
        { "Input_Cancel", new[] { "Cancel", "Cancelar" } },

        // The load screen.
        { "Menu_LoadTitle", new[] { "Load game", "Cargar partida" } },
        { "Menu_SaveTitle", new[] { "Save game", "Guardar partida" } },
        { "Menu_EmptySlot", new[] { "Empty slot", "Espacio vacío" } },
        { "UI_SAVE_SLOTPREFIX", new[] { "Slot", "Espacio" } },
        { "Menu_OverwriteWarning", new[] { "Overwrite this save?", "¿Sobrescribir esta partida?" } },
        { "Menu_LoseDataWarning", new[] { "Unsaved progress will be lost. Continue?", "Se perderá el progreso no guardado. ¿Continuar?" } },
    };

    static void AddMenuTexts(SceneDataSO db)
    {
        if (db.MultilanguageUITexts == null)
        {
            // Created only when absent, so texts already put into an existing asset are kept
            // unless an id below repeats one of them.
            db.MultilanguageUITexts = Build.Asset<MultilanguageUISO>("MultilanguageTextUI");
        }
        var texts = db.MultilanguageUITexts.uiTexts;
        foreach (KeyValuePair<string, string[]> text in s_menuTexts)
        {
            // The indexer replaces any entry that has the same id, its other languages included,
            // with a fresh dictionary holding only EN and ES.
            texts[text.Key] = new Dictionary<LanguagesEnum, string> { { LanguagesEnum.EN, text.Value[0] }, { LanguagesEnum.ES, text.Value[1] } };
        }
        // MultilanguageUISO.GetText rewrites the French and Russian entries of this one id, so they must be there.
        texts["OptionsMenu_LeftMenu_Controllers"][LanguagesEnum.FR] = "Controls";
        // These two assignments must come after the loop, which replaced this id's dictionary with
        // one that has only EN and ES.
        texts["OptionsMenu_LeftMenu_Controllers"][LanguagesEnum.RU] = "Контроллер";
    }

    // MusicLooper looks the active scene's music up by the name GetSceneName gives, and loads the clip by address.
    static void AddMenuMusic(SceneDataSO db)
    {
        if (db.sceneMusic == null)
        {
            db.sceneMusic = Build.Asset<SceneMusicSO>("SceneMusic");
        }
        const string address = "Music_MainMenu";
        // The clip is registered under the same string that adressableClipName names below, so a
        // load by that address finds it.
        UnityEngine.EngineHost.RegisterAsset(address, Build.Clip(address, 60f));
        // The loop points, 2 s to 58 s, lie inside the 60 s clip; the other clip slots get empty
        // AudioClipWithLoop objects rather than null.
        db.sceneMusic.musicList.Add(new SceneMusic
        {
            SceneID = Scenes.MainMenu,
            normalclip = new AudioClipWithLoop { adressableClipName = address, loopStartSeconds = 2, loopEndSeconds = 58 },
            battleclip = new AudioClipWithLoop(),
            puzzleclip = new AudioClipWithLoop(),
            afterAnnaClip = new AudioClipWithLoop(),
        });
    }

    // The platform service's achievement name of each trophy.
    static void AddTrophies(SceneDataSO db)
    {
        // A new asset is made on every call, unlike the null-checked assets above, so any trophy
        // asset already set on db is replaced.
        TrophiesSO trophies = Build.Asset<TrophiesSO>("TrophiesSO");
        foreach (TrophiesSO.TrophyDefinition trophy in Enum.GetValues(typeof(TrophiesSO.TrophyDefinition)))
        {
            // Each trophy's platform name is its enum name; for example, JOURNEY_TROPHY maps to
            // "JOURNEY_TROPHY".
            trophies.trophiesPC[trophy] = trophy.ToString();
        }
        db.trophiesSO = trophies;
    }
}
