/*
 * Fills a SceneDataSO asset with the data of two playable rooms, the hall and the office, plus any
 * debug test rooms: scenes, door links, items and the pistol, enemies, commentaries, texts,
 * sounds, music, portraits and phantasm odds. AddRooms sets two game settings and then runs one
 * helper per table in a fixed order, and every helper writes into the same db. Most helpers first
 * create a missing sub-asset with Build.Asset and then append or key entries into it. Ids chosen
 * in one table (item ids, hintables, commentary keys, sound ids) must match the ids used in the
 * others. Lists are appended to and dictionaries overwritten by key, except where an entry already
 * present is kept on purpose.
 */
using System.Collections.Generic;
using FlowDirector.Data;
using TS.Items;
using UnityEngine;
using static SceneDataSO;

// The rooms' part of the data asset: scene definitions, door pairs, items, weapons, enemies,
// commentaries, music and the flow director's puzzle database.
public static partial class GameData
{
    /// <summary>
    /// Entry point for the rooms' data. The call order matters where one step writes into an asset
    /// that another step creates: AddRoomCommentaries sets db.doorData.defaultData without a null
    /// check, so AddRoomDoors must run first.
    /// </summary>
    static partial void AddRooms(SceneDataSO db)
    {
        // New Game loads gameSettings.firstGameplayScene by its build name. The photo camera (a
        // second controller, player 1) is on in this build.
        if (db.gameSettings != null)
        {
            // Applied only when gameSettings exists; otherwise both settings are skipped and the
            // rest of the data is still added.
            db.gameSettings.firstGameplayScene = Rooms.HallBuild;
            // The flag is set on whichever settings object GetCorrectSetting returns, not on
            // gameSettings itself.
            db.gameSettings.GetCorrectSetting().testingSettings.enabledCameraCompanion = true;
        }

        AddRoomScenes(db);
        // Must stay ahead of AddRoomCommentaries, which relies on the door table created here.
        AddRoomDoors(db);
        AddRoomItems(db);
        AddRoomEnemies(db);
        AddRoomCommentaries(db);
        AddRoomMusic(db);
        AddRoomPhantasm(db);
        AddRoomTexts(db);
        AddRoomSounds(db);
        AddRoomCharacters(db);
        AddRoomEmptyTables(db);
        AddRoomZooms(db);
        Rooms.AddPuzzleDatabase(db);
    }

    /// <summary>
    /// Registers the hall, the office and each debug test room as normal scenes, makes sure the
    /// Normal scene type has a post-processing profile, and names the two rooms in both languages.
    /// It uses db.gameScenes and db.MultilangSceneNames as they are, with no null check, so both
    /// must already exist.
    /// </summary>
    static void AddRoomScenes(SceneDataSO db)
    {
        // The save-slot image is the sprite "Save_" plus the room's name.
        db.gameScenes.scenes.Add(Rooms.Serialized(new SceneDefinition { Name = Rooms.HallId, SceneBuildName = Rooms.HallBuild, sceneType = SceneType.Normal, sceneSaveImage = Build.Sprite("Save_Hall") }));
        db.gameScenes.scenes.Add(Rooms.Serialized(new SceneDefinition { Name = Rooms.OfficeId, SceneBuildName = Rooms.OfficeBuild, sceneType = SceneType.Normal, sceneSaveImage = Build.Sprite("Save_Office") }));
        // Each test room is registered under the id "Test_" plus its build name, with the save
        // image "Save_" plus its build name; a build name Lab gives the id Test_Lab and the sprite
        // Save_Lab. AddRoomPhantasm builds the same ids, so both loops must stay in step.
        foreach (string room in DebugTools.NormalTestRooms)
        {
            db.gameScenes.scenes.Add(Rooms.Serialized(new SceneDefinition { Name = "Test_" + room, SceneBuildName = room, sceneType = SceneType.Normal, sceneSaveImage = Build.Sprite("Save_" + room) }));
        }

        // The camera manager sets the profile of the room's scene type.
        if (db.sceneSettingsByType == null)
        {
            db.sceneSettingsByType = Build.Asset<SceneTypeSettingsSO>("SceneTypeSettings");
        }
        // Adds the Normal profile only when no entry for that type exists, so a profile already in
        // the asset is kept and a second run adds no duplicate.
        if (!db.sceneSettingsByType.settings.Exists(s => s.sceneType == SceneType.Normal))
        {
            db.sceneSettingsByType.settings.Add(new SceneTypeSettings { sceneType = SceneType.Normal, profile = Build.Asset<UnityEngine.Rendering.PostProcessing.PostProcessProfile>("NormalProfile") });
        }

        // The loading curtain names the room by build name, the save slots by scene id.
        foreach (string key in new[] { Rooms.HallId, Rooms.HallBuild })
        {
            db.MultilangSceneNames.scenes[key] = new MultilangSceneNames.SceneLocalizedName { { LanguagesEnum.EN, "Hall" }, { LanguagesEnum.ES, "Vestíbulo" } };
        }
        foreach (string key in new[] { Rooms.OfficeId, Rooms.OfficeBuild })
        {
            db.MultilangSceneNames.scenes[key] = new MultilangSceneNames.SceneLocalizedName { { LanguagesEnum.EN, "Office" }, { LanguagesEnum.ES, "Oficina" } };
        }
    }

    // The hall's door leads to the office's and back; the office's dark corner holds the electric
    // door to the chapel, which opens only while the lights are on.
    static void AddRoomDoors(SceneDataSO db)
    {
        // The door table is created here if missing; AddRoomCommentaries later writes to it
        // without its own check.
        if (db.doorData == null)
        {
            db.doorData = Build.Asset<DoorDataSO>("DoorData");
        }
        // A connector's DoorToTeleport names the door in the SceneIdOnOpen room where the player
        // comes out, so each pair points at the other: HallDoor leads to OfficeDoor, and
        // OfficeDoor back to HallDoor. Renaming one door id means changing its partner's connector
        // too.
        db.doorData.doorsByScene.Add(new SceneTeleportDoor
        {
            SceneID = Rooms.HallId,
            SceneDoors = new[] { Rooms.Serialized(new DoorConnector { DoorID = Rooms.HallDoor, SceneIdOnOpen = Rooms.OfficeId, DoorToTeleport = Rooms.OfficeDoor, SoundType = DoorSoundType.Default }) }
        });
        // The office holds two connectors; the chapel one is marked Electric, and its partner in
        // the chapel's entry is Electric as well, so both sides follow the same rule.
        db.doorData.doorsByScene.Add(new SceneTeleportDoor
        {
            SceneID = Rooms.OfficeId,
            SceneDoors = new[]
            {
                Rooms.Serialized(new DoorConnector { DoorID = Rooms.OfficeDoor, SceneIdOnOpen = Rooms.HallId, DoorToTeleport = Rooms.HallDoor, SoundType = DoorSoundType.Default }),
                Rooms.Serialized(new DoorConnector { DoorID = Rooms.OfficeChapelDoor, SceneIdOnOpen = Rooms.ChapelId, DoorToTeleport = Rooms.ChapelDoor, DoorType = DoorType.Electric, SoundType = DoorSoundType.Default }),
            }
        });
        // The chapel side returns to OfficeChapelDoor, the office's second connector, not to
        // OfficeDoor.
        db.doorData.doorsByScene.Add(new SceneTeleportDoor
        {
            SceneID = Rooms.ChapelId,
            SceneDoors = new[] { Rooms.Serialized(new DoorConnector { DoorID = Rooms.ChapelDoor, SceneIdOnOpen = Rooms.OfficeId, DoorToTeleport = Rooms.OfficeChapelDoor, DoorType = DoorType.Electric, SoundType = DoorSoundType.Default }) }
        });
    }

    // The hall holds a pistol and its ammo to pick up; the weapon's id is its item's id.
    static void AddRoomItems(SceneDataSO db)
    {
        if (db.collectableDefinition == null)
        {
            db.collectableDefinition = Build.Asset<CollectablesSO>("Collectables");
        }
        // Items are keyed in itemsDB by the same id passed to Rooms.Item, so a lookup by id finds
        // the object built for it. Only the pistol is built with weapon: true, which pairs with
        // the weapon entry added at the end of this method.
        ItemSO pistol = Rooms.Item(Rooms.PistolItem, CollectableItem.ItemType.Item, weapon: true, description: "A small pistol. It holds six rounds.");
        // Only the ammo gets a stack value, 12, and the Resources type; the hall places 6 of it,
        // one full load of the pistol's six-round magazine.
        ItemSO ammo = Rooms.Item(Rooms.AmmoItem, CollectableItem.ItemType.Resources, stack: 12, description: "Rounds for the pistol.");
        ItemSO key = Rooms.Item(Rooms.KeyItem, CollectableItem.ItemType.Item, description: "A small brass key.");
        // Dictionary assignment, so a rerun replaces each item instead of duplicating it.
        db.collectableDefinition.itemsDB[Rooms.PistolItem] = pistol;
        db.collectableDefinition.itemsDB[Rooms.AmmoItem] = ammo;
        db.collectableDefinition.itemsDB[Rooms.KeyItem] = key;
        // The kit is the only item here flagged IsHealth, with a HealAmount of 50.
        ItemSO firstAid = Rooms.Item(Rooms.FirstAidItem, CollectableItem.ItemType.Item, description: "A first-aid kit. It heals half of her wounds.");
        firstAid.ItemData.IsHealth = true;
        firstAid.ItemData.HealAmount = 50;
        db.collectableDefinition.itemsDB[Rooms.FirstAidItem] = firstAid;
        // The map is an Archives item with no folder data, unlike the letter below.
        db.collectableDefinition.itemsDB[Rooms.MapItem] = Rooms.Item(Rooms.MapItem, CollectableItem.ItemType.Archives, description: "A map of the ward: the hall, the office and the chapel.");
        // The hall's letter, a file of one part: its page's text (an item observation text) opens
        // in pages.
        ItemSO letter = Rooms.Item(Rooms.LetterItem, CollectableItem.ItemType.Archives, description: "A letter, folded twice.");
        // The folder holds one file keyed by Rooms.LetterPart, and the hall's placement of the
        // letter names the same part in FolderArchiveFile. The file's page list holds
        // Rooms.LetterText, which is also the key of the letter's popup text in
        // ItemObservationTexts, so these three ids must agree.
        letter.ItemData.ArchiveFolderData = new ArchiveFolder { { Rooms.LetterPart, Rooms.Serialized(new ItemObservation.ArchiveFileText { textOnPageList = new List<string> { Rooms.LetterText } }) } };
        // The prefab is registered under the path "Items/" plus the item id plus ".prefab", so
        // changing the id also changes the path it is found by.
        EngineHost.RegisterAsset("Items/" + Rooms.LetterItem + ".prefab", Rooms.LetterPrefab());
        db.collectableDefinition.itemsDB[Rooms.LetterItem] = letter;
        // The office chest's padlock, opened in the examine view from its zoom, never picked up.
        db.collectableDefinition.itemsDB[Rooms.PadlockItem] = Rooms.Item(Rooms.PadlockItem, CollectableItem.ItemType.Item, description: "A padlock with four drums.");
        // Same path rule as the letter's prefab.
        EngineHost.RegisterAsset("Items/" + Rooms.PadlockItem + ".prefab", Rooms.PadlockPrefab());
        // Each half of the drawer's key names the other and the key they make.
        ItemSO handle = Rooms.Item(Rooms.KeyHandleItem, CollectableItem.ItemType.Item, description: "The handle of a broken key.");
        ItemSO blade = Rooms.Item(Rooms.KeyBladeItem, CollectableItem.ItemType.Item, description: "The blade of a broken key.");
        // Each half names the other as its mix partner, so combining works whichever half is
        // chosen first.
        handle.ItemData.InteractuableToMixID = Rooms.KeyBladeItem;
        blade.ItemData.InteractuableToMixID = Rooms.KeyHandleItem;
        // The chained assignment gives both halves the same result, DrawerKeyItem, which is
        // registered as its own item just after.
        handle.ItemData.InteractuableOnMixID = blade.ItemData.InteractuableOnMixID = Rooms.DrawerKeyItem;
        db.collectableDefinition.itemsDB[Rooms.KeyHandleItem] = handle;
        db.collectableDefinition.itemsDB[Rooms.KeyBladeItem] = blade;
        db.collectableDefinition.itemsDB[Rooms.DrawerKeyItem] = Rooms.Item(Rooms.DrawerKeyItem, CollectableItem.ItemType.Item, description: "A small key, whole again.");
        // Caroline's default costume: every new game's inventory holds it.
        ItemSO costume = Rooms.Item("Costume_A", CollectableItem.ItemType.Item, description: "Caroline's everyday clothes.");
        // The id "Costume_A" is a literal and is repeated in the item texts, so both places must
        // change together.
        costume.ItemData.isSkin = true;
        db.collectableDefinition.itemsDB["Costume_A"] = costume;

        if (db.itemsByScene == null)
        {
            db.itemsByScene = Build.Asset<ItemsBySceneSO>("ItemsByScene");
        }
        // Each placement ties a hintable in the scene to an item id and a quantity. The item ids
        // must be keys of itemsDB above. Both halves of the drawer key lie in the hall, while the
        // office holds the office key, the kit and the map.
        db.itemsByScene.itemsByScene.Add(new InteractableGameplayItemsByScene
        {
            SceneID = Rooms.HallId,
            ItemsList = new List<InteractableGameplayItemInfo>
            {
                Rooms.Serialized(new InteractableGameplayItemInfo { hintableID = Rooms.PistolHintable, ItemID = Rooms.PistolItem, Quantity = 1 }),
                Rooms.Serialized(new InteractableGameplayItemInfo { hintableID = Rooms.AmmoHintable, ItemID = Rooms.AmmoItem, Quantity = 6 }),
                Rooms.Serialized(new InteractableGameplayItemInfo { hintableID = Rooms.KeyHandleHintable, ItemID = Rooms.KeyHandleItem, Quantity = 1 }),
                Rooms.Serialized(new InteractableGameplayItemInfo { hintableID = Rooms.KeyBladeHintable, ItemID = Rooms.KeyBladeItem, Quantity = 1 }),
                Rooms.Serialized(new InteractableGameplayItemInfo { hintableID = Rooms.LetterHintable, ItemID = Rooms.LetterItem, Quantity = 1, FolderArchiveFile = Rooms.LetterPart }),
            }
        });
        db.itemsByScene.itemsByScene.Add(new InteractableGameplayItemsByScene
        {
            SceneID = Rooms.OfficeId,
            ItemsList = new List<InteractableGameplayItemInfo>
            {
                Rooms.Serialized(new InteractableGameplayItemInfo { hintableID = Rooms.KeyHintable, ItemID = Rooms.KeyItem, Quantity = 1 }),
                Rooms.Serialized(new InteractableGameplayItemInfo { hintableID = Rooms.FirstAidHintable, ItemID = Rooms.FirstAidItem, Quantity = 1 }),
                Rooms.Serialized(new InteractableGameplayItemInfo { hintableID = Rooms.MapHintable, ItemID = Rooms.MapItem, Quantity = 1 }),
            }
        });

        if (db.ItemDefinitions == null)
        {
            db.ItemDefinitions = Build.Asset<GameItemsSO>("GameItems");
        }
        // weaponAmmoId links the pistol to the ammo item by id, and weaponId equals the pistol
        // item's id.
        db.ItemDefinitions.weapons.Add(Rooms.Serialized(new GameItem_Weapon
        {
            weaponId = Rooms.PistolItem,
            weaponObject = Rooms.PistolPrefab(),
            weaponAmmoId = Rooms.AmmoItem,
            weaponType = WeaponType.OneHanded,
            weaponDamage = 40f,
            attackRange = 10f,
            maxDamageDistance = 10f, // full damage over the whole range: three hits fell an enemy
            critProbability = 0f,
            magazineMaxRounds = 6,
        }));
    }

    // The office holds two patrolling enemies, one a wave.
    static void AddRoomEnemies(SceneDataSO db)
    {
        if (db.enemiesDefinition == null)
        {
            db.enemiesDefinition = Build.Asset<EnemiesDefinitionSO>("EnemiesDefinition");
        }
        // One enemy type is defined here, and both office instances refer to it through EnemyId
        // and the shared ref name "Monster". Its IntialHealth of 100 against the pistol's 40
        // damage gives three hits per enemy (60 left, then 20, then below zero), so the six-round
        // magazine is just enough for the two.
        db.enemiesDefinition.enemies.Add(Rooms.Serialized(new Enemies { refNameEnemy = "Monster", enemyId = Rooms.EnemyType, StartState = EnemyController.EnemyStates.Idle, IntialHealth = 100 }));

        if (db.enemiesOnScene == null)
        {
            db.enemiesOnScene = Build.Asset<EnemiesBySceneSO>("EnemiesOnScene");
        }
        // The two instances differ only in EnemyInstanceId, which keeps them apart; both start at
        // IntialHealthPercentage 100.
        db.enemiesOnScene.enemiesByScene.Add(new EnemiesByScene
        {
            SceneID = Rooms.OfficeId,
            enemiesList = new[]
            {
                Rooms.Serialized(new EnemyInfo { EnemyRefName = "Monster", EnemyInstanceId = Rooms.EnemyInstance, EnemyId = Rooms.EnemyType, IntialHealthPercentage = 100 }),
                Rooms.Serialized(new EnemyInfo { EnemyRefName = "Monster", EnemyInstanceId = Rooms.SecondEnemyInstance, EnemyId = Rooms.EnemyType, IntialHealthPercentage = 100 }),
            }
        });
    }

    // A scene commentary is keyed (and identified) "SC_<sceneID>_<id>" in the global
    // commentaries; the room's hintable names it by <id>.
    static void AddRoomCommentaries(SceneDataSO db)
    {
        if (db.globalComments == null)
        {
            db.globalComments = Build.Asset<GlobalCommentariesSO>("GlobalCommentaries");
        }
        // The dictionary key and the CommentaryID are the same string: for a scene id A and a
        // commentary id B both are SC_A_B.
        db.globalComments.commentaries["SC_" + Rooms.HallId + "_" + Rooms.HallCommentary] = Commentary("SC_" + Rooms.HallId + "_" + Rooms.HallCommentary,
            "A cold hall. The door on the far side leads to the office.",
            "Un vestíbulo frío. La puerta del fondo lleva a la oficina.");
        db.globalComments.commentaries["SC_" + Rooms.OfficeId + "_" + Rooms.OfficeCommentary] = Commentary("SC_" + Rooms.OfficeId + "_" + Rooms.OfficeCommentary,
            "Papers everywhere. Someone left in a hurry.",
            "Papeles por todas partes. Alguien se fue con prisa.");

        // General commentaries the gameplay shows: acting in darkness, doors that do not open, and
        // items that do not combine.
        for (int i = 1; i <= 4; i++)
        {
            // The loop yields four keys, InShadows1 to InShadows4, each with the same text.
            db.globalComments.commentaries["InShadows" + i] = Commentary("InShadows" + i, "It is too dark to do anything here.", "Está demasiado oscuro para hacer nada aquí.");
        }
        db.globalComments.commentaries["Door_Locked"] = Commentary("Door_Locked", "It's locked.", "Está cerrada.");
        db.globalComments.commentaries["Menu_CantCombine"] = Commentary("Menu_CantCombine", "These don't go together.", "Esto no se puede combinar.");
        db.globalComments.commentaries["Door_ClosedOtherSide"] = Commentary("Door_ClosedOtherSide", "It's locked from the other side.", "Está cerrada por el otro lado.");
        db.globalComments.commentaries["Door_UnlockedThisSide"] = Commentary("Door_UnlockedThisSide", "I unlocked it.", "La he abierto.");
        db.globalComments.commentaries["Door_NoLight"] = Commentary("Door_NoLight", "There is no power.", "No hay corriente.");
        // Replaces any earlier defaults wholesale and needs db.doorData to exist, which
        // AddRoomDoors ensures. The commentary ids point at the keys just added above; the sound
        // ids Door_Locked and Door_Unlock point at effects that AddRoomSounds adds.
        db.doorData.defaultData = new DoorsDefaultData
        {
            DoorBlocked_CommentaryID = "Door_Locked",
            DoorBlocked_SoundFXID = "Door_Locked",
            NormalDoor_ClosedOtherSideCommentaryID = "Door_ClosedOtherSide",
            NormalDoor_ClosedOtherSideSoundFXID = "Door_Locked",
            NormalDoor_UnlockedOnThisSideCommentaryID = "Door_UnlockedThisSide",
            NormalDoor_UnlockedOnThisSideSFXID = "Door_Unlock",
            ElectricDoor_NoLightCommentaryID = "Door_NoLight",
            ElectricDoor_NoLightSFXSoundID = "Door_Locked",
        };
    }

    // The HUD's health states and the item menu's options, shown by id.
    static void AddRoomTexts(SceneDataSO db)
    {
        // Uses db.MultilanguageUITexts as it is; this method does not create it.
        var texts = db.MultilanguageUITexts.uiTexts;
        // Each row is key, English text, Spanish text; the loop reads indexes 0 to 2, so every row
        // needs exactly three entries.
        string[][] pairs =
        {
            new[] { "FINE", "Fine", "Bien" },
            new[] { "CAUTION", "Caution", "Precaución" },
            new[] { "DANGER", "Danger", "Peligro" },
            new[] { "use_item", "Use", "Usar" },
            new[] { "examinate_item", "Examine", "Examinar" },
            new[] { "combine_item", "Combine", "Combinar" },
            new[] { "equip", "Equip", "Equipar" },
            new[] { "unequip", "Unequip", "Desequipar" },
            new[] { "heal", "Heal", "Curar" },
            new[] { "change_clothes", "Change clothes", "Cambiar de ropa" },
            new[] { "Menu_ExitToMainMenu", "Exit to main menu", "Salir al menú principal" },
            new[] { "Menu_ExitWarning", "Unsaved progress will be lost. Exit?", "Se perderá el progreso no guardado. ¿Salir?" },
            new[] { "Menu_Yes", "Yes", "Sí" },
            new[] { "Menu_No", "No", "No" },
            new[] { "Menu_OverwriteWarning", "Overwrite this slot?", "¿Sobrescribir este espacio?" },
            new[] { "Menu_LoseDataWarning", "Unsaved progress will be lost.", "Se perderá el progreso no guardado." },
            // The item grid names the selected item by its id, and nothing when none is selected.
            new[] { Rooms.PistolItem, "Pistol", "Pistola" },
            new[] { Rooms.AmmoItem, "Pistol ammo", "Munición de pistola" },
            new[] { Rooms.KeyItem, "Office key", "Llave de la oficina" },
            new[] { "Costume_A", "Clothes", "Ropa" },
            new[] { Rooms.FirstAidItem, "First-aid kit", "Botiquín" },
            new[] { Rooms.MapItem, "Map", "Mapa" },
            new[] { Rooms.LetterItem, "Letter", "Carta" },
            new[] { Rooms.KeyHandleItem, "Key handle", "Mango de llave" },
            new[] { Rooms.KeyBladeItem, "Key blade", "Paletón de llave" },
            new[] { Rooms.DrawerKeyItem, "Drawer key", "Llave del cajón" },
            new[] { "EmptyString", "", "" },
        };
        foreach (string[] pair in pairs)
        {
            // A key already present keeps its texts, so anything set before this runs wins over
            // the rows here.
            if (!texts.ContainsKey(pair[0]))
            {
                texts[pair[0]] = new System.Collections.Generic.Dictionary<LanguagesEnum, string> { { LanguagesEnum.EN, pair[1] }, { LanguagesEnum.ES, pair[2] } };
            }
        }

        // The items' names in the inventory grid.
        if (db.MultilanguageObjectsNames == null)
        {
            db.MultilanguageObjectsNames = Build.Asset<MultilanguageObjectsName>("MultilanguageObjectsName");
        }
        // Unlike the loop above, these assignments overwrite. Only the pistol, the ammo and the
        // office key get an entry in this table.
        db.MultilanguageObjectsNames.texts[Rooms.PistolItem] = new System.Collections.Generic.Dictionary<LanguagesEnum, string> { { LanguagesEnum.EN, "Pistol" }, { LanguagesEnum.ES, "Pistola" } };
        db.MultilanguageObjectsNames.texts[Rooms.AmmoItem] = new System.Collections.Generic.Dictionary<LanguagesEnum, string> { { LanguagesEnum.EN, "Pistol ammo" }, { LanguagesEnum.ES, "Munición de pistola" } };
        db.MultilanguageObjectsNames.texts[Rooms.KeyItem] = new System.Collections.Generic.Dictionary<LanguagesEnum, string> { { LanguagesEnum.EN, "Office key" }, { LanguagesEnum.ES, "Llave de la oficina" } };
    }

    // The sounds the rooms play by id (placeholder clips), the door sounds and the shadow and
    // phantasm music.
    static void AddRoomSounds(SceneDataSO db)
    {
        if (db.generalSoundEffects == null)
        {
            db.generalSoundEffects = Build.Asset<SoundEffectsSO>("GeneralSoundEffects");
        }
        // Each id becomes the effect's key, its sfxID and the name passed to Build.Clip.
        string[] sounds =
        {
            "LanternSwitch", "DeadByShadows", "Door_Locked", "Door_Unlock", "PasoIzquierdo", "PasoDerecho",
            "WoodStep", "TileStep", "ConcreteStep", "DefaultStep", "bathroom-a-padlock-spin",
            "nailer_hit", "shotgun_hit", "crowbar_hit", "electricstun_hit", "PistolShot", "PistolReload", "PistolEmpty",
            "MenuEntry", "MenuExit", "MenuHighlight", "MenuClick", "Seagul", "heart_high", "heart_low", "Item_Grab", Rooms.RadioSound,
        };
        foreach (string id in sounds)
        {
            // An id already in the table keeps its effect and is not replaced by this plain entry,
            // which sets no volume or pitch.
            if (!db.generalSoundEffects.effectDict.ContainsKey(id))
            {
                db.generalSoundEffects.effectDict[id] = Rooms.Serialized(new SoundEffect { sfxID = id, sfxClip = Build.Clip(id, 0.5f), category = SFXCategory.DEFAULT });
            }
        }

        if (db.doorSoundEffects == null)
        {
            db.doorSoundEffects = Build.Asset<DoorSoundsSO>("DoorSounds");
        }
        // One entry for DoorSoundType.Default serves every connector, since all doors above use
        // that type.
        db.doorSoundEffects.effects.Add(new DoorSound { SoundType = DoorSoundType.Default, clip = Build.Clip("DoorOpen", 1f), closeClip = Build.Clip("DoorClose", 1f) });

        if (db.generalMusic == null)
        {
            db.generalMusic = Build.Asset<GeneralMusicSO>("GeneralMusic");
        }
        // Appended, not keyed: running this twice leaves two entries per id.
        db.generalMusic.musicList.Add(new GeneralMusic { id = "ShadowLoop", clip = Rooms.Music("Music_ShadowLoop", 20f, 1f, 19f) });
        db.generalMusic.musicList.Add(new GeneralMusic { id = "PhantasmMusic", clip = Rooms.Music("Music_Phantasm", 20f, 1f, 19f) });
    }

    // Caroline's portraits for the commentaries.
    static void AddRoomCharacters(SceneDataSO db)
    {
        if (db.gameCharacters == null)
        {
            db.gameCharacters = Build.Asset<GameCharactersSO>("GameCharacters");
        }
        List<Expression> expressions = new List<Expression>();
        // One portrait per value of ExpressionEnum, in the enum's order. The sprite name is
        // "Caroline_" plus the value's name, so ExpressionEnum.Default loads Caroline_Default, and
        // a new enum value needs a sprite with the matching name.
        foreach (ExpressionEnum expression in System.Enum.GetValues(typeof(ExpressionEnum)))
        {
            expressions.Add(new Expression { expression = expression, image = Build.Sprite("Caroline_" + expression) });
        }
        // The commentaries built by Commentary speak as CharacterEnum.Caroline, which this entry
        // supplies.
        db.gameCharacters.characters.Add(new Character { character = CharacterEnum.Caroline, expressions = expressions });
    }

    // Tables a gameplay run looks in even when the rooms have nothing there (interactive zooms),
    // the item observation texts (the hall's letter's), the hall's corner cinematic, the office's
    // television video and its radio (an actionable), and the phantasm's settings.
    static void AddRoomEmptyTables(SceneDataSO db)
    {
        if (db.cinematicVideos == null)
        {
            db.cinematicVideos = Build.Asset<CinematicVideosSO>("CinematicVideos");
        }
        // The television video is keyed by the TV's hintable id. It is not marked as an entry
        // video, unlike the chapel's, and it can be skipped.
        db.cinematicVideos.videosByScene.Add(new SceneVideos
        {
            SceneID = Rooms.OfficeId,
            VideoList = new[] { new SceneVideo { VideoID = Rooms.TvHintable, VideoUrl = EngineHost.CreateVideoClip("Video_OfficeTV", 2.0), isSkippable = true } },
        });
        if (db.cinematicDefinition == null)
        {
            db.cinematicDefinition = Build.Asset<CinematicsBySceneSO>("CinematicsByScene");
        }
        db.cinematicDefinition.cinematics.Add(new CinematicsByScene
        {
            SceneID = Rooms.HallId,
            CinematicsList = new[] { Rooms.Serialized(new CinematicGlobalnfo { CinematicInSceneID = Rooms.HallCinematic }) },
        });
        if (db.actionablesByScene == null)
        {
            db.actionablesByScene = Build.Asset<ActionablesBySceneSO>("ActionablesByScene");
        }
        // The radio is the office's only actionable, registered by its hintable id.
        db.actionablesByScene.actionables.Add(Rooms.Serialized(new SceneActionables
        {
            SceneID = Rooms.OfficeId,
            ActionableList = new List<SceneActionable> { Rooms.Serialized(new SceneActionable { ActionableID = Rooms.RadioHintable }) },
        }));
        // The zoom table is created here but left empty.
        if (db.interactiveZoom == null)
        {
            db.interactiveZoom = Build.Asset<InteractiveZoomSO>("InteractiveZoom");
        }
        if (db.ItemObservationTexts == null)
        {
            db.ItemObservationTexts = Build.Asset<ItemObservationTexts>("ItemObservationTexts");
        }
        // Keyed by Rooms.LetterText, the id that the letter's archive file lists as its page; each
        // language holds three lines.
        db.ItemObservationTexts.itemTexts[Rooms.LetterText] = new ItemObservation.ItemObsText
        {
            textType = ItemObservation.TextType.LETTERPOPUP,
            locTexts = new ItemObservation.ItemObsTextLocList
            {
                { LanguagesEnum.EN, new ItemObservation.ItemObsTextLocalized { textList = new List<string> { "Dear Caroline, the ward is closing.", "Keep the office key safe.", "Do not go to the chapel at night." } } },
                { LanguagesEnum.ES, new ItemObservation.ItemObsTextLocalized { textList = new List<string> { "Querida Caroline, el pabellón va a cerrar.", "Guarda bien la llave de la oficina.", "No vayas a la capilla de noche." } } },
            },
        };
        // These values are set only when the asset is created here; an existing phantasm settings
        // asset keeps its own values.
        if (db.phantasmSettings == null)
        {
            db.phantasmSettings = Build.Asset<PhantasmSettingsSO>("PhantasmSettings");
            db.phantasmSettings.scenesToStart = 0;
            db.phantasmSettings.scenesToMaxProbability = 1;
            db.phantasmSettings.startProbability = 0.2f;
        }
    }

    /// <summary>
    /// Builds a one-line commentary under the given id, spoken by Caroline with the default
    /// expression, aligned left and without portraits. It fills each entry that the serialized
    /// commentary's CommentaryPerLanguageList already holds: a Spanish entry gets the Spanish text,
    /// and every other language gets the English one. If that list holds no entries, the commentary
    /// is returned without text.
    /// </summary>
    static SceneCommentary Commentary(string id, string english, string spanish)
    {
        SceneCommentary commentary = Rooms.Serialized(new SceneCommentary { CommentaryID = id, showPortraits = false });
        foreach (CommentaryPerLanguage perLanguage in commentary.CommentaryPerLanguageList)
        {
            string text = perLanguage.languageID == LanguagesEnum.ES ? spanish : english;
            perLanguage.CommentaryList = new List<BaseSceneCommentary>
            {
                Rooms.Serialized(new BaseSceneCommentary { Text = text, Character = CharacterEnum.Caroline, Expression = ExpressionEnum.Default, Align = AlignEnum.Left })
            };
            // Each language entry also carries the id, as a one-element list.
            perLanguage.CommentaryID = new List<string> { id };
        }
        return commentary;
    }

    // Each room's music: its clips are loaded by address (Addressables).
    static void AddRoomMusic(SceneDataSO db)
    {
        // Uses db.sceneMusic with no null check. The battle, puzzle and after clips use the same
        // addresses in every room, the chapel's included; only the normal clip differs from room
        // to room.
        db.sceneMusic.musicList.Add(new SceneMusic
        {
            SceneID = Rooms.HallId,
            normalclip = Rooms.Music("Music_Hall", 40f, 4f, 36f),
            battleclip = Rooms.Music("Music_Battle", 30f, 2f, 28f),
            puzzleclip = Rooms.Music("Music_Puzzle", 30f, 2f, 28f),
            afterAnnaClip = Rooms.Music("Music_AfterAnna", 30f, 2f, 28f),
        });
        db.sceneMusic.musicList.Add(new SceneMusic
        {
            SceneID = Rooms.OfficeId,
            normalclip = Rooms.Music("Music_Office", 40f, 4f, 36f),
            battleclip = Rooms.Music("Music_Battle", 30f, 2f, 28f),
            puzzleclip = Rooms.Music("Music_Puzzle", 30f, 2f, 28f),
            afterAnnaClip = Rooms.Music("Music_AfterAnna", 30f, 2f, 28f),
        });
    }

    // The roaming phantasm asks for each room's probability: once awake (the office's mirror), it
    // haunts the hall, appearing at its other door on every entry; never the office by itself.
    static void AddRoomPhantasm(SceneDataSO db)
    {
        // Probability 1 for the hall and 0 for the office. The phantasm table is used without a
        // null check.
        db.phantasmData.Add(Rooms.Serialized(new ScenePhantasmData { sceneName = Rooms.HallId, probability = 1f }));
        db.phantasmData.Add(Rooms.Serialized(new ScenePhantasmData { sceneName = Rooms.OfficeId, probability = 0f }));
        // Test rooms use the same Test_ ids as their scene definitions, and each gets probability
        // 0.
        foreach (string room in DebugTools.NormalTestRooms)
        {
            db.phantasmData.Add(Rooms.Serialized(new ScenePhantasmData { sceneName = "Test_" + room, probability = 0f }));
        }
    }
}
