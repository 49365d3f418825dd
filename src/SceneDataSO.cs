/*
 * Acts as the game's central data asset: it holds references to many other data assets (scenes,
 * music, doors, commentaries, items, enemies, videos, cinematics, characters and texts) and
 * answers lookups over them by scene, item and record IDs. The nested serializable classes
 * describe the records those assets store. Most lookup methods scan a list for the first entry
 * whose ID field matches and return null when none does. Scene-scoped queries first find the entry
 * for a scene ID and then search its inner list. Commentary lookups turn IDs of the form
 * SC_<scene>_<id> into scene-local IDs, and static helpers map languages onto the enabled set.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Video;
using UnityEngine.Rendering.PostProcessing;
using System.Linq;
using TS.Items;

/// <summary>
/// One asset of this type ties the data together: each public field near the end refers to a
/// separate data asset, and the lookup methods read those assets rather than holding the records
/// themselves.
/// </summary>
[CreateAssetMenu(fileName = "SceneData", menuName = "ScriptableObjects/SceneDataSO", order = 1)]
public class SceneDataSO : ScriptableObject
{  
    /// <summary>
    /// Member order matters: the default CommentaryPerLanguageList follows it, and
    /// SetGeneralCommentaryPerLanguage indexes that list by each member's numeric value, so EN is
    /// slot 0 and CHT is slot 10. Inserting or reordering members shifts those slots.
    /// </summary>
    [Serializable]
    public enum LanguagesEnum
    {
        EN,
        ES,
        GER,
        FR,
        RU,
        IT,
        POR,
        KR,
        CH,
        JP, 
        CHT
    }
    
    public enum ExpressionEnum
    {
        Default,
        Angry,
        Sad,
        Surprised,
        Scared,
        Happy,
        Disgusted,
        Wondering,
        None
    }
    
    public enum CharacterEnum
    {
        Caroline,
        Enemy1,
        Enemy2,
        Enemy3,
        None
    }
    public enum AlignEnum
    {
        Left,
        Right
    }
    
    public enum DoorSoundType
    {
        Default,
        LightWood,
        HeavyWood,
        LightMetal,
        HeavyMetal,
        Grid,
        Gate,
        Bars,        

    }

    public enum DoorType
    {
        Default,
        Electric
    }

    public enum SceneType
    {
        Normal,
        Past,
        Mirror,       
    }

    public enum SFXCategory
    {
        DEFAULT,
        CHARACTER,
        ENEMY,
        WEAPON,
        AMBIENT,
        GUI,
        CINEMATIC,
        PUZZLE,
        DIALOG,
        DIALOG_ANA,
        DIALOG_CAROLINE,
        DIALOG_NOA
    }

    //Types
    public class SceneData
    {
        /// <summary>
        /// Pairs a scene's definition with the settings for its SceneType; GetSceneData either
        /// fills both fields or returns null, so a returned instance never has one of them unset.
        /// </summary>
        public SceneDefinition definition;
        public SceneTypeSettings typeSetting;
    }
    [Serializable]
    public class SceneDefinition
    {
        public string Name;
        public string SceneBuildName;
        public bool includeOnDemo;
        public SceneType sceneType;
        public Sprite sceneSaveImage;
        public bool isTestScene;
    }
    [Serializable]
    public class SceneCommentaryDict : SerializableDictionary<string, SceneCommentary>
    {
        
    }

    [Serializable]
    public class SceneMusic
    {
        public string SceneID;
        public AudioClipWithLoop normalclip;
        public AudioClipWithLoop battleclip;
        public AudioClipWithLoop puzzleclip;
        public AudioClipWithLoop afterAnnaClip;
    }
    
    /// <summary>
    /// Refers to its clip by a name string rather than by an asset reference, and stores each loop
    /// point as three separate parts (minutes, seconds, cents); nothing in this class combines them
    /// into a single time value.
    /// </summary>
    [Serializable]
    public class AudioClipWithLoop
    {
        public string adressableClipName;
        public int loopStartMinutes;
        public int loopStartSeconds;
        public float loopStartCents;
        public int loopEndMinutes;
        public int loopEndSeconds;
        public float loopEndCents;
    }

    [Serializable]
    public class CinematicGlobalnfo
    {
        public string CinematicInSceneID;
        public bool IsEntryCinematic;
        /// <summary>
        /// The inspector shows startSceneMusic only while IsEntryCinematic is ticked; the field is
        /// still serialized while it is hidden.
        /// </summary>
        [ShowIf("IsEntryCinematic", true)]    
        public bool startSceneMusic;
        public string IntroPuzzleUID;
        public bool alwaysShowVideo;
    }
    
    [Serializable]
    public class SceneVideo
    {
        public string VideoID;
        public VideoClip VideoUrl;
        public bool isEntrySceneVideo;
        public bool alwaysShowVideo;
        public bool isSkippable;
    }

    [Serializable]
    public class DoorConnector
    {
        public string DoorID;
        public string SceneIdOnOpen;
        public string DoorToTeleport;
        public bool isLockedInThisSide;
        public bool isForceBlocked;
        public bool lockControlledByVariable;
        public DoorType DoorType;
        public DoorSoundType SoundType;
        public bool isOneSided;

        /// <summary>
        /// Builds the lookup keys for this door. Example: with scene A, DoorID d1, SceneIdOnOpen B
        /// and DoorToTeleport d2, a one-sided door gives ["A.d1"], and a two-sided door gives
        /// ["A.d1/B.d2", "B.d2/A.d1"]. Because both orders are returned, the same call made from
        /// scene B's matching connector yields the same two strings.
        /// </summary>
        public string[] GetCurrentDoorIDs(string currentSceneId)
        {
            if (isOneSided)
            {
                return new[] { currentSceneId + "." + DoorID }; // Se devuelve solo el propio ID si es de un solo lado
            }
            else
            {
                string doorId1 = currentSceneId + "." + DoorID;
                string doorId2 = SceneIdOnOpen + "." + DoorToTeleport;
                return new string[] { doorId1 + "/" + doorId2, doorId2 + "/" + doorId1 }; // Se devuelven los IDs combinados
            }
        }
    }
    [Serializable]
    public class GameItem_Weapon
    {
        public string weaponId;
        public GameObject weaponObject;
        public string weaponAmmoId;
        public ForceOfAttack forceOfAttack;
        public WeaponType weaponType;
        /// <summary>
        /// These initializers only give a new weapon entry its starting values; once the asset is
        /// saved, Unity's serialized values take their place.
        /// </summary>
        public float weaponDamage=50.0f;
        public float maxDamageDistance=2.0f;
        public float rateOfFire = 1.0f;
        public float attackRange = 10.0f;
        public float critDamageFactor = 1.0f;
        public float critProbability = 0.1f;
        public float critDamageFactorLongDistance = 0.1f;
        public float critPushForce = 100.0f;
        public int ammoUsedPerShot = 1;
        public int magazineMaxRounds = 1;
        public float AimHeightReference = 1.0f;
    }
    
    [Serializable]
    public class MainPlayerData
    {
        public float initialHealth=100;
        public float maximumHealth=100;
        public float healthThresholdCautionPercentage = 0.7f;
        public float healthThresholdDangerPercentage = 0.3f;
        [Tooltip("La distancia maxima a la que puede ser detectado un enemigo al apuntar")] //Esto no es referente a daño, solo a si puede apuntarle
        public float EnemyDetectionRange=5.0f;
    }

    //Scene Specific

    [Serializable]
    public class BaseSceneCommentary
    {
        [MultiLineProperty(4),TableList]
        public string Text;
        [EnumToggleButtons]
        public ExpressionEnum Expression;
        [EnumToggleButtons]
        public CharacterEnum Character;
        [EnumToggleButtons]
        public AlignEnum Align;
        public string audioDialogID;

        /// <summary>
        /// The expression-bodied property builds a new instance on every access, so a caller can
        /// change the result without affecting other callers; audioDialogID is left null.
        /// </summary>
        public static BaseSceneCommentary Default => new BaseSceneCommentary
        {
            Text = "DEFAULT COMMENTARY",
            Expression = ExpressionEnum.Default,
            Character = CharacterEnum.Caroline,
            Align = AlignEnum.Left,
        };
    }
    
    [Serializable]
    public class SceneCommentary
    {
        [TableColumnWidth(200, false)] 
        public string CommentaryID;

        [TableColumnWidth(130, false), VerticalGroup("Commentary Settings"), LabelWidth(100)]
        public bool showPortraits;

        [TableColumnWidth(130, false), VerticalGroup("Commentary Settings"), LabelWidth(100)]
        public bool hideModel = true;

        [VerticalGroup("Commentary Settings")]
        public bool triggerAfterOnCommentaryEnd;
        
        public bool reduceBackgroundMusic;

        [HideInInspector]
        public string[] oldCommentary;
        
        [HideInInspector]
        public ExpressionEnum[] oldExpresions;
        
        [HideInInspector]
        public CharacterEnum[] oldCharacters;

        [HideInInspector]
        public List<string> newCommentary;
        
        [HideInInspector]
        public List<ExpressionEnum> newExpresions;
        
        [HideInInspector]
        public List<CharacterEnum> newCharacters;
        
        /// <summary>
        /// A new commentary starts with one entry per language from EN to JP, in enum order, so
        /// each slot index equals that language's numeric value. CHT has no default entry, so
        /// GetCommentary returns null for it until SetGeneralCommentaryPerLanguage appends one.
        /// </summary>
        [TableColumnWidth(400), VerticalGroup("Commentaries")]
        public List<CommentaryPerLanguage> CommentaryPerLanguageList = new ()
        {
            new CommentaryPerLanguage(LanguagesEnum.EN),
            new CommentaryPerLanguage(LanguagesEnum.ES),
            new CommentaryPerLanguage(LanguagesEnum.GER),
            new CommentaryPerLanguage(LanguagesEnum.FR),
            new CommentaryPerLanguage(LanguagesEnum.RU),
            new CommentaryPerLanguage(LanguagesEnum.IT),
            new CommentaryPerLanguage(LanguagesEnum.POR),
            new CommentaryPerLanguage(LanguagesEnum.KR),
            new CommentaryPerLanguage(LanguagesEnum.CH),
            new CommentaryPerLanguage(LanguagesEnum.JP),
        };
        [HideInInspector]
        public InteractivePuzzleDirection ChainedPuzzleOnComplete;

        /// <summary>
        /// Unity does not serialize Dictionary fields, so this starts null for each loaded instance
        /// and is built from CommentaryPerLanguageList on first use. Once built it is never rebuilt
        /// here, so later edits to the list are not seen by HasLanguage or GetCommentary.
        /// </summary>
        private Dictionary<LanguagesEnum, CommentaryPerLanguage> commPerLangCache;
        
        /// <summary>
        /// Builds new BaseSceneCommentary copies of commentaryList. Each copy keeps its own audio
        /// ID, or, when that ID is null or empty, takes the ID from the English entry at the same
        /// position. The lists are matched by index, so the English list must have at least that
        /// many entries whenever a line lacks an ID. Example: if entry 2 has an empty
        /// audioDialogID, its copy uses engCommentaryCommentaryList[2].audioDialogID.
        /// </summary>
        public List<BaseSceneCommentary> CloneAudioIDS (List<BaseSceneCommentary> commentaryList, List<BaseSceneCommentary> engCommentaryCommentaryList)
        {
            var audioIds = new List<BaseSceneCommentary> ();
            var counter = 0;
            foreach (var comment in commentaryList)
            {
                var localComm = new BaseSceneCommentary ();
                localComm.Align = comment.Align;
                localComm.Character = comment.Character;
                localComm.Expression = comment.Expression;
                localComm.Text = comment.Text;
                localComm.audioDialogID = string.IsNullOrEmpty(comment.audioDialogID) == false ? comment.audioDialogID : engCommentaryCommentaryList [counter].audioDialogID;
                counter++;
                audioIds.Add (localComm);
            }
            return audioIds;
        }

        /// <summary>
        /// Builds the cache on first call, then answers from it.
        /// </summary>
        public bool HasLanguage(LanguagesEnum lang)
        {
            GenerateLangDict();            
            return commPerLangCache.ContainsKey(lang);
        }

        /// <summary>
        /// Returns null for a language that is absent from the list. The HasLanguage call repeats
        /// the cache check, which returns at once after the first build.
        /// </summary>
        public CommentaryPerLanguage GetCommentary(LanguagesEnum lang)
        {
            GenerateLangDict();            
            return HasLanguage(lang) == false ? null : commPerLangCache[lang];
        }

        /// <summary>
        /// Keeps the first entry for each language; a later duplicate is logged as an error and
        /// skipped. With two EN entries, for example, GetCommentary(EN) returns the earlier one.
        /// </summary>
        private void GenerateLangDict()
        {
            if (commPerLangCache != null) return;
            
            commPerLangCache = new Dictionary<LanguagesEnum, CommentaryPerLanguage>();
            foreach (var commentaryPerLanguage in CommentaryPerLanguageList)
            {
                if (commPerLangCache.ContainsKey(commentaryPerLanguage.languageID))
                {
                    Debug.LogError("Repeated lang");
                    continue;
                }
                
                commPerLangCache.Add(commentaryPerLanguage.languageID, commentaryPerLanguage);                
            }
        }
    }

    [Serializable]
    public class CommentaryPerLanguage
    {
        public LanguagesEnum languageID;
        public List<BaseSceneCommentary> CommentaryList;
        public List<string> CommentaryID;
        /// <summary>
        /// The constructor sets only the language; CommentaryList and CommentaryID stay null until
        /// the caller or Unity's serializer fills them.
        /// </summary>
        public CommentaryPerLanguage(LanguagesEnum lang) => languageID = lang;
    }
    
    [Serializable]
    public class SceneActionable
    {
        public string ActionableID; 
        public InteractivePuzzleDirection ChainedPuzzleOnComplete;
    }
    
    [Serializable]
    public class InteractableGameplayItemInfo
    {
        /// <summary>
        /// This is the field GetSingleInteractableGameplayItemInfo matches against, not ItemID.
        /// </summary>
        public string hintableID;
        public string ItemID;
        public int Quantity;
        public string FolderArchiveFile;
    }
    
    [Serializable]
    public class SceneActionables
    {
        public string SceneID;
        public List<SceneActionable> ActionableList;
    }

    [Serializable]
    public class SoundEffect : IValueInDictionary
    {
        public string sfxID;
        public AudioClip sfxClip;
        public float volume = 1.0f;
        public float pitch = 1.0f;
        public float spatialBlend = 1.0f;
        public float minDistance = 1.0f;
        public float maxDistance = 10.0f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Linear;
        public float spread;
        public AudioMixerGroup mixerGroup;
        public SFXCategory category;
        public string tag;

        /// <summary>
        /// Supplies sfxID as the key that IValueInDictionary requires, so an effect's key changes
        /// whenever its sfxID changes.
        /// </summary>
        public string GetKey()
        {
            return sfxID;
        }
    }
    
    [Serializable]
    public class DoorSound
    {
        public DoorSoundType SoundType;
        public AudioClip clip;
        public AudioClip closeClip;       
    }
    
    [Serializable]
    public class GeneralMusic
    {
        public string id;
        public AudioClipWithLoop clip;
    }

    [Serializable]
    public class SceneTypeSettings
    {
        public SceneType sceneType;
        public PostProcessProfile profile;
    }
    
    [Serializable]
    public class Enemies
    {
        [Tooltip ("Not used, only for reference")] public string refNameEnemy; //Para saber cual es el enemigo.
        public string enemyId; //Codigo identificador del enemigo.
        public EnemyController.EnemyStates StartState; //Estado inicial de este enemigo.
        public int IntialHealth = 100; //Vida inicial del enemigo.
        /// <summary>
        /// Hashed once when the object is created; a value already saved in the asset takes the
        /// place of this initializer.
        /// </summary>
        public int StartStateHash = Animator.StringToHash ("Idle");
    }

    //Video specific
    [Serializable]
    public class SceneVideos
    {
        public string SceneID;
        public SceneVideo[] VideoList;
    }

    [Serializable]
    public class CinematicsByScene
    {
        public string SceneID;
        public CinematicGlobalnfo[] CinematicsList;
    }

    [Serializable]
    public class SceneCommentaries
    {
        public string SceneID;
        public List<SceneCommentary> CommentaryList;
    }

    [Serializable]
    public class DoorsDefaultData
    {
        /// <summary>
        /// Each pair names the sound effect ID and the commentary ID for one door situation: an
        /// electric door without light, a normal door closed from the other side, a normal door
        /// unlocked on this side, and a blocked door.
        /// </summary>
        public string ElectricDoor_NoLightSFXSoundID;
        public string ElectricDoor_NoLightCommentaryID;

        public string NormalDoor_ClosedOtherSideSoundFXID;
        public string NormalDoor_ClosedOtherSideCommentaryID;
        public string NormalDoor_UnlockedOnThisSideCommentaryID;
        public string NormalDoor_UnlockedOnThisSideSFXID;

        public string DoorBlocked_SoundFXID;
        public string DoorBlocked_CommentaryID;

    }

    [Serializable]
    public class SceneTeleportDoor
    {
        /// <summary>
        /// Drawn as a table with the scene ID and its doors in separate columns; GetDoorConnector
        /// searches these entries first by SceneID and then by DoorID.
        /// </summary>
        [TableColumnWidth(180, false), VerticalGroup("Scene ID"), HideLabel]
        public string SceneID;
        [VerticalGroup("Door List")]
        public DoorConnector[] SceneDoors;
    }
    
    [Serializable]
    public class EnemiesByScene
    {
        public string SceneID; //ID de la escena.
        public EnemyInfo[] enemiesList; //Cada uno de los elementos es uno de los enemigos de esta escena.
    }

    [Serializable]
    public class EnemyInfo
    {
        public string EnemyRefName; //Para tener constancia de a que le se esta referenciando
        /// <summary>
        /// GetSingleEnemyInfo matches this instance ID, while EnemyId is the key GetEnemyData looks
        /// up in the enemy definitions.
        /// </summary>
        public string EnemyInstanceId;
        public string EnemyId; // ID del enemigo en el archivo de data de SceneDataSo
        public int IntialHealthPercentage; // Porcentaje de vida que tendrá el enemigo.
    }

    [Serializable]
    public class Character
    {
        public CharacterEnum character;
        public List<Expression> expressions;
    }
    
    [Serializable]
    public class Expression
    {
        public ExpressionEnum expression;
        public Sprite image;
    }

    [Serializable]
    public class GameItems
    {
        public GameItem_Weapon[] Weapons;
    }

    [Serializable]
    public class InteractivePuzzleDirection
    {
        public string SceneId;
        public string PuzzleId;
    }

    //DATA SO Description
    
    //Globals
    [Serializable]
    public class GameGlobals
    {
        public bool allDoorsOpen = true;
        public LanguagesEnum defaultLanguage;
        public string mainMenuSceneName;
        public string loseMenuSceneName;
        public string creditsMenuSceneName;
        public string shadowsSceneName;
        public bool shadowsKills;
    }

    [Serializable]
    public class ScenePhantasmData
    {
        public string sceneName;
        public float probability;
    }


    
    [Serializable]
    public class SceneInteractivePuzzle
    {
        public string PuzzleId;
        public SceneInteractivePuzzle_Clickeable[] ClickeablePoints;
        public InteractivePuzzleDirection ChainedPuzzleOnComplete;
    }
    
    [Serializable]
    public class SceneInteractivePuzzle_Clickeable
    {
        public string InteractuableId;
        /// <summary>
        /// Empty action strings here are filled from the default puzzle's first clickable by
        /// GetSceneInteractiveZoom.
        /// </summary>
        public string OnItemCorrect;
        public string OnItemWrong;
        public string OnItemBareHand;
    }

    [Serializable]
    public class SceneInteractiveZooms
    {
        public string SceneID;
        public SceneInteractivePuzzle[] PuzzleList;
    }

    [Serializable]
    public class SceneDataInteractiveZoom
    {
        /// <summary>
        /// Only ClickeablePoints[0] of this default puzzle is read, and only as the source for
        /// empty action strings.
        /// </summary>
        public SceneInteractivePuzzle DefaultPuzzle;
        public SceneInteractiveZooms[] SceneInteractiveZooms;        
    }

    [Serializable]
    public class InteractableGameplayItemsByScene
    {
        public string SceneID;
        public List<InteractableGameplayItemInfo> ItemsList;
    }

    [Serializable]
    public class GameBuildSettings
    {
        public string buildName;
        public string buildVersion;
        public string buildLocation;
        public string[] utilityScenesBuildName;
        public bool buildScenesOnSceneDefinition;
        public string[] scenesIDInBuild;
        public bool shadowsKills;
        public bool allDoorsOpen = true;
    }

    [Serializable]
    public class SceneInteractuables
    {
        public string SceneID;
        public InteractuableCollectables[] Collectables;
    }

    [Serializable]
    public class InteractuableCollectables
    {
        [TableList(ShowPaging = false)]
        public List<CollectableItem> items;
        [TableList(ShowPaging = false)]
        public List<CollectableItem> newArchives;
    }

    [Serializable]
    public class ObjectsCommentaries 
    {
        [TableList(AlwaysExpanded = true)]
        public SceneCommentary[] CommentaryList;
    }

    [Serializable]
    public class SoundEffectsDict : Dictionary<string, SoundEffect>
    {
        
    }

    [Serializable]
    public class BaseText
    {
        public string id;
        public string text;

        public BaseText(string newid, string newtext)
        {
            id = newid;
            text = newtext;
        }
    }

    //Data
    public MainPlayerData mainPlayerData;
    /// <summary>
    /// GetFakeItems returns this array itself, so changes made by a caller land in the asset's
    /// data.
    /// </summary>
    public string[] initialGameItems;
    public GameSettingsSO gameSettings;
    public SceneDefinitionsSO gameScenes;
    public SceneTypeSettingsSO sceneSettingsByType;
    public SceneMusicSO sceneMusic;
    public GeneralMusicSO generalMusic;
    public GlobalCommentariesSO globalComments;
    public CollectablesSO collectableDefinition;
    public DoorDataSO doorData;
    public ActionablesBySceneSO actionablesByScene;
    public InteractiveZoomSO interactiveZoom;
    public CinematicVideosSO cinematicVideos;
    public CinematicsBySceneSO cinematicDefinition;
    public ItemsBySceneSO itemsByScene;
    public EnemiesBySceneSO enemiesOnScene;
    public EnemiesDefinitionSO enemiesDefinition;
    public SoundEffectsSO generalSoundEffects;
    public DoorSoundsSO doorSoundEffects;
    public GameCharactersSO gameCharacters;
    public GameItemsSO ItemDefinitions;
    public MultilanguageUISO MultilanguageUITexts;
    public MultilanguageObjectsName MultilanguageObjectsNames;
    public MultilangSceneNames MultilangSceneNames;
    public ItemObservationTexts ItemObservationTexts;
    public TrophiesSO trophiesSO;
    public PhantasmSettingsSO phantasmSettings;
    /// <summary>
    /// When set, GetScenePhantasmData ignores phantasmData and reports probability 0 for any scene
    /// name.
    /// </summary>
    public bool hidePhantasm;
    /// <summary>
    /// The PoblateScenePhantasm context-menu action fills this with one entry per scene definition;
    /// GetScenePhantasmData looks entries up by scene name.
    /// </summary>
    public List<ScenePhantasmData> phantasmData;

    /// <summary>
    /// Linear scan that returns the first entry whose SceneID matches, or null. An entry that
    /// repeats an earlier SceneID is never reached.
    /// </summary>
    public SceneMusic GetSceneMusic(string id)
    {
        foreach (var sm in sceneMusic.musicList)
        {
            if (sm.SceneID == id)
            {
                return sm;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Same first-match scan as GetSceneMusic, keyed by GeneralMusic.id.
    /// </summary>
    public GeneralMusic GetGeneralMusic(string id)
    {
        foreach (var gm in generalMusic.musicList)
        {
            if (gm.id == id)
            {
                return gm;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Checks ContainsKey before indexing, so an unknown ID yields null rather than a lookup error.
    /// </summary>
    public SoundEffect GetSFX(string id)
    {
        if (generalSoundEffects.effectDict.ContainsKey(id))
        {
            return generalSoundEffects.effectDict[id];
        }

        return null;
    }
    
    /// <summary>
    /// Resolves the door through GetDoorConnector, then returns the first DoorSound whose SoundType
    /// equals the door's. Sounds are shared by type, so two HeavyWood doors get the same clips. If
    /// no sound of that type exists, it logs a warning and returns null.
    /// </summary>
    public DoorSound GetDoorSFX(string sceneID, string doorID)
    {
        var door = GetDoorConnector(sceneID, doorID);
        
        foreach (var sfx in doorSoundEffects.effects)
        {
            if (sfx.SoundType == door.SoundType)
            {
                return sfx;
            }
        }
        
        Debug.LogWarning("Sonido de Puerta no Encontrado!");
        return null;
    }
    
    public Enemies GetEnemyData(string enemyID)
    {
        // A null or empty ID returns null before any scan.
        if (string.IsNullOrEmpty (enemyID))
        {
            return null;
        }
        foreach (var enemies in enemiesDefinition.enemies)
        {
            if (enemies.enemyId == enemyID)
            {
                return enemies;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first entry whose sceneName equals the given name. While hidePhantasm is set,
    /// that search is skipped entirely.
    /// </summary>
    public ScenePhantasmData GetScenePhantasmData(string name)
    {
        if (hidePhantasm)
        {
            // A new object is built on every call and is not stored in phantasmData.
            return new ScenePhantasmData()
            {
                probability = 0.0f,
                sceneName = name
            };
        }
        
            foreach (var phantasm in phantasmData)
            {
                if (phantasm.sceneName == name)
                {
                    return phantasm;
                }      
            }
            
            // A missing scene is logged as an error rather than given a default, so the caller
            // receives null.
            Debug.LogError("ScenePhantasmData no encontrada!:"+name);
            return null; 
    }

    /// <summary>
    /// Function to return a enabled language
    /// </summary>
    /// <param name="langToGet"/>
    /// <returns></returns>
    public static LanguagesEnum GetEnabledLang(LanguagesEnum langToGet)
    {

        // Example: CHT becomes CH and KR becomes EN. The two checks are independent, so no input
        // is remapped twice, and every other language passes through unchanged.
        if (langToGet == LanguagesEnum.CHT)
        {
            langToGet = LanguagesEnum.CH;
        }

        if (langToGet == LanguagesEnum.KR)
        {
            langToGet = LanguagesEnum.EN;
        }

        return langToGet;
    }

    /// <summary>
    /// Get a list of enabled languages
    /// </summary>
    /// <returns></returns>
    public static List<LanguagesEnum> GetEnabledLangList()
    {
        // Walks the enum in declaration order and skips KR, JP, CH and CHT, so the result is EN,
        // ES, GER, FR, RU, IT, POR. This set differs from GetEnabledLang's mapping, which still
        // returns CH for a CH or CHT input.
        var list = new List<LanguagesEnum>();
        var langEnums = Enum.GetValues(typeof(LanguagesEnum)).Cast<LanguagesEnum>();

        foreach (var lang in langEnums)
        {
            var passedType = lang;
            
            if (passedType == LanguagesEnum.KR || passedType == LanguagesEnum.JP || passedType == LanguagesEnum.CH || passedType == LanguagesEnum.CHT)
            {
                continue;
            }

            if (list.Contains(passedType) == false)
                list.Add(passedType);
        }
        
        return list;
    }

    /// <summary>
    /// Runs from the inspector's context menu. It replaces phantasmData wholesale, resetting every
    /// probability to 0, and adds one entry per scene definition, keyed by that definition's Name.
    /// </summary>
    [ContextMenu("PoblateScenePhantasm")]
    private void PoblatePhantasmStruct()
    {
        phantasmData = new List<ScenePhantasmData>();
        foreach (var definition in gameScenes.scenes)
        {
            var phantasmDataLocal = new ScenePhantasmData();
            phantasmDataLocal.sceneName = definition.Name;
            phantasmDataLocal.probability = 0.0f;
            phantasmData.Add(phantasmDataLocal);
        }
    }


    //Data
    public string GetSceneName(string id)
    {
        // Maps a build scene name to its display Name. A utility scene's ID is returned unchanged,
        // and an ID that matches nothing gives an empty string rather than null; GetSceneIndex
        // does the reverse lookup and returns null instead.
        var sceneName = "";

        if (IsUtilityScene(id))
        {
            sceneName = id;
            return sceneName;
        }
        
        
        foreach (var scene in gameScenes.scenes)
        {
            if (scene.SceneBuildName == id)
            {
                return scene.Name;
            }
        }

        return sceneName;
    }

    public bool IsUtilityScene(string id)
    {
        // Uses Linq Contains, an exact, case-sensitive match against the build settings' utility
        // scene list.
        return gameSettings.buildSettings.utilityScenesBuildName.Contains(id);
    }
    
    public bool SceneHasTeleportDoor(string sceneID, string doorID)
    {
        if (GetDoorConnector(sceneID, doorID) != null)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Searches every entry with the given SceneID in order, so doors split across two entries for
    /// one scene are still found. The first door whose DoorID matches is returned; null means no
    /// such door exists.
    /// </summary>
    public DoorConnector GetDoorConnector(string sceneID, string doorID)
    {
        foreach (var doors in doorData.doorsByScene)
        {
            if (doors.SceneID == sceneID)
            {
                foreach (var roomDoor in doors.SceneDoors)
                {
                    if (roomDoor.DoorID == doorID)
                    {
                        return roomDoor;
                    }
                }
            }
        }

        return null;
    }
    
    public bool SceneHasCommentary(string sceneID, string commentaryID)
    {
        if (GetSceneCommentary(sceneID, commentaryID) != null)
        {
            return true;
        }

        return false;
    }
    
     /// <summary>
     /// A global commentary belongs to a scene when its ID starts with SC_, then the scene ID, then
     /// an underscore. Example: for scene Hall, SC_Hall_Door matches but SC_Hallway_Door does not,
     /// because the underscore must follow the scene ID directly.
     /// </summary>
     public static bool GlobalCommIsSceneComm(string sceneID,string GlobalComm)
    {
        //sceneID and GlobalComm can not be null or empty, you can have no GlobalComm
        if(string.IsNullOrEmpty(sceneID)||string.IsNullOrEmpty(GlobalComm))
        {
            return false;
        }
        return GlobalComm.StartsWith("SC_"+sceneID+"_");
    }

    
    /// <summary>
    /// Strips the scene prefix to give the scene-local ID; for example, SC_Hall_Door with scene
    /// Hall gives Door. An ID that lacks this scene's prefix gives null.
    /// </summary>
    public static string GlobalCommentaryToSceneCommentary(string currScene, string globalCommID)
    {
        if(!GlobalCommIsSceneComm(currScene,globalCommID))
        {
            return null;
        }
        return globalCommID.Replace("SC_"+currScene+"_","");
    }

    /// <summary>
    /// Given the current scene and the commentary we are looking for, it gets the actual commentary of the scene
    /// </summary>
    /// <param name="sceneID"> Current scene that we need to get the commentary from</param>
    /// <param name="commentaryID"> The Commentary we need to get</param>
    /// <returns></returns>
    public SceneCommentary GetSceneCommentary(string sceneID, string commentaryID)
    {
        // Accepts either form of ID: a prefixed ID is first reduced to its local part, so
        // SC_Hall_Door and Door both search for Door. Only dictionary keys that carry this scene's
        // prefix are considered, and their local parts are compared. Matching is therefore by key,
        // not by the stored CommentaryID, and a commentary belonging to another scene is never
        // returned.
        var dict = globalComments.commentaries;

        var commentaryOfScene = GlobalCommentaryToSceneCommentary(sceneID,commentaryID);
        if(commentaryOfScene!=null) commentaryID = commentaryOfScene;
        var otherDict = dict.Where(p => GlobalCommIsSceneComm(sceneID,p.Key));



        if(otherDict!=null)
        {
            // FirstOrDefault over key-value pairs yields a default pair when nothing matches; its
            // Value is null, so the check below returns null.
            var othercomm = otherDict.FirstOrDefault(p=>String.Equals(commentaryID,GlobalCommentaryToSceneCommentary(sceneID,p.Key))).Value;
            if(othercomm!=null)
            {
                return othercomm;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Unlike GetSceneCommentary, this compares each stored commentary's CommentaryID field and
    /// ignores dictionary keys and scene prefixes. It returns the first match in dictionary
    /// enumeration order.
    /// </summary>
    public SceneCommentary GetGeneralCommentary(string commentaryID)
    {
        foreach (var dict in globalComments.commentaries)
        {
            if (dict.Value.CommentaryID == commentaryID)
            {
                return dict.Value;
            }
        }

        return null;
    }
    
    public void SetGeneralCommentaryPerLanguage(string commentaryID, LanguagesEnum lang, CommentaryPerLanguage l)
    {
        foreach (var dict in globalComments.commentaries)
        {
            if (dict.Value.CommentaryID == commentaryID)
            {
                // This indexes the list by the enum's numeric value, so it relies on
                // CommentaryPerLanguageList being in enum order with no gaps. A language past the
                // end of the list is appended instead. Every commentary
                // with a matching ID is overwritten, not just the first. The language cache built
                // by GenerateLangDict is not refreshed by this.
                if ((int) lang < dict.Value.CommentaryPerLanguageList.Count)
                    dict.Value.CommentaryPerLanguageList [(int) lang] = l;
                else
                    dict.Value.CommentaryPerLanguageList.Add(l);
            }
        }
    }
    
    /// <summary>
    /// Returns the SceneBuildName of the definition whose Name matches, or null; this is the
    /// inverse of GetSceneName.
    /// </summary>
    public string GetSceneIndex(string sceneID)
    {
        foreach (var sceneDefintion in gameScenes.scenes)
        {
            if (sceneDefintion.Name == sceneID)
            {
                return sceneDefintion.SceneBuildName;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Two-level search: scene entries by SceneID, then their actionables by ActionableID. The
    /// first match is returned, and null otherwise.
    /// </summary>
    public SceneActionable GetSceneActionable(string sceneId, string actionableId)
    {
        foreach (var sceneActionables in actionablesByScene.actionables)
        {
            if (sceneActionables.SceneID == sceneId)
            {
                foreach (var sceneActionable in sceneActionables.ActionableList)
                {
                    if (sceneActionable.ActionableID == actionableId)
                    {
                        return sceneActionable;
                    }                      
                }       
            }
        }

        return null;
    }

    /// <summary>
    /// Returns GetItem's result typed as CollectableBase; null passes through unchanged.
    /// </summary>
    public CollectableBase GetItemBase(string itemId)
    {
        var collectable = default(CollectableBase);
        collectable = GetItem(itemId);
        if (collectable != null) return collectable;
        return null;
    }

    /// <summary>
    /// Matches interactableID over the collection that GetCollectableList provides, returning the
    /// first hit or null.
    /// </summary>
    public CollectableItem GetItem(string itemId)
    {
        foreach (var item in collectableDefinition.GetCollectableList())
        {
            if (item.interactableID == itemId)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Wraps the definition in a new CollectableItem through its constructor; for an unknown ID,
    /// that constructor receives null.
    /// </summary>
    public TS.Items.CollectableItem GetItemInstance(string itemDefinitionId)
    {
        return new CollectableItem(GetItem(itemDefinitionId));
    }

    /// <summary>
    /// Finds the puzzle by scene and PuzzleId, and before returning it fills any empty
    /// OnItemCorrect, OnItemWrong or OnItemBareHand string from the default puzzle's first
    /// clickable.
    /// </summary>
    public SceneInteractivePuzzle GetSceneInteractiveZoom(string currScene, string id)
    {
        foreach (var puzzle in interactiveZoom.zoomByScenes)
        {
            if (puzzle.SceneID == currScene)
            {
                foreach (var sceneInteractivePuzzle in puzzle.PuzzleList)
                {
                    if (sceneInteractivePuzzle.PuzzleId == id)
                    {
                        // Requires at least one clickable in the default puzzle; only its first
                        // entry supplies the defaults.
                        var defaultClickeable = interactiveZoom.defaultData.ClickeablePoints [0];
                        var clickeables = sceneInteractivePuzzle.ClickeablePoints;

                        // These assignments write into the stored puzzle data, not a copy. After
                        // the first lookup the defaults are already in place, so a later change to
                        // the default puzzle no longer reaches these clickables.
                        foreach (var clickeable in clickeables)
                        {
                            clickeable.OnItemCorrect = clickeable.OnItemCorrect.Length == 0 ? defaultClickeable.OnItemCorrect : clickeable.OnItemCorrect;
                            clickeable.OnItemWrong = clickeable.OnItemWrong.Length == 0 ? defaultClickeable.OnItemWrong : clickeable.OnItemWrong;
                            clickeable.OnItemBareHand = clickeable.OnItemBareHand.Length == 0 ? defaultClickeable.OnItemBareHand : clickeable.OnItemBareHand;
                        }

                        return sceneInteractivePuzzle;
                    }                    
                }
            }
        }

        return null;
    }

    /// <summary>
    /// First weapon whose weaponId matches, or null.
    /// </summary>
    public GameItem_Weapon GetGameItemWeapon(string id)
    {
        foreach (var w in ItemDefinitions.weapons)
        {
            if (w.weaponId == id)
            {
                return w;
            }
        }

        return null;
    }

    public string[] GetFakeItems()
    {
        return initialGameItems;
    }

    //Video
    public SceneVideo[] GetSceneVideos(string sceneId)
    {
        // Returns the scene's stored VideoList array itself, or null when the scene has no entry.
        foreach (var videos in cinematicVideos.videosByScene)
        {
            if (sceneId == videos.SceneID)
            {
                return videos.VideoList;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Null when either the scene or the video ID is missing; the first video with a matching
    /// VideoID wins.
    /// </summary>
    public SceneVideo GetSceneVideo(string sceneId, string videoId)
    {
        var videos = GetSceneVideos(sceneId);
        if (videos != null)
        {
            foreach (var video in videos)
            {
                if (video.VideoID == videoId)
                {
                    return video;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Here a missing cinematics asset or list is tolerated: the case is logged and null is
    /// returned.
    /// </summary>
    public CinematicGlobalnfo[] GetAllCinematicsFromScene(string sceneId)
    {
        if (cinematicDefinition == null || cinematicDefinition.cinematics == null)
        {
            Debug.Log("get all cinematic from scene, cinematics by scene null");
            return null;   
        }
        
        foreach (var cinematic in cinematicDefinition.cinematics)
        {
            if (sceneId == cinematic.SceneID)
            {
                return cinematic.CinematicsList;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Matches CinematicInSceneID within the scene's list; a null list from the scene lookup gives
    /// null.
    /// </summary>
    public CinematicGlobalnfo GetSingleCinematicGlobalInfo(string sceneId, string cinematicIDName)
    {
        var cinematics = GetAllCinematicsFromScene(sceneId);
        if (cinematics != null)
        {
            foreach (var cinematicInfo in cinematics)
            {
                if (cinematicInfo.CinematicInSceneID == cinematicIDName)
                {
                    return cinematicInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same pattern as the cinematics lookup: a missing asset or list is logged and yields null, as
    /// does an unknown scene.
    /// </summary>
    public EnemyInfo[] GetAllSceneEnemies(string sceneID)
    {
        if (enemiesOnScene == null || enemiesOnScene.enemiesByScene == null)
        {
            Debug.Log("get all enemies from scene, enemies by scene null");
            return null;   
        }
        
        foreach (var enemies in enemiesOnScene.enemiesByScene)
        {
            if (enemies.SceneID == sceneID)
            {
                return enemies.enemiesList;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches EnemyInstanceId, the per-placement ID, not the EnemyId of the enemy definition.
    /// </summary>
    public EnemyInfo GetSingleEnemyInfo(string sceneId, string enemyId)
    {
        var enemies = GetAllSceneEnemies(sceneId);
        if (enemies != null)
        {
            foreach (var enemyInfo in enemies)
            {
                if (enemyInfo.EnemyInstanceId == enemyId)
                {
                    return enemyInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first cinematic flagged IsEntryCinematic; if several are flagged, the earliest
    /// in the list wins.
    /// </summary>
    public CinematicGlobalnfo GetEntryCinematicGlobalInfo(string sceneId)
    {
        var cinematics = GetAllCinematicsFromScene(sceneId);
        if (cinematics != null)
        {
            foreach (var cinematicInfo in cinematics)
            {
                if (cinematicInfo.IsEntryCinematic)
                {
                    return cinematicInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// ToArray builds a new array on each call, so changing the returned array leaves ItemsList
    /// unchanged, although its elements are the same objects.
    /// </summary>
    public InteractableGameplayItemInfo[] GetAllInteractableGameplayItemsFromScene(string sceneID)
    {
        if (itemsByScene == null || itemsByScene.itemsByScene == null)
        {
            return null;
        }
        
        foreach (var items in itemsByScene.itemsByScene)
        {
            if (sceneID == items.SceneID)
            {
                return items.ItemsList.ToArray();
            }
        }

        return null;
    }

    /// <summary>
    /// Matches hintableID, not ItemID, so callers must pass the hintable ID.
    /// </summary>
    public InteractableGameplayItemInfo GetSingleInteractableGameplayItemInfo(string sceneID, string itemID)
    {
        var items = GetAllInteractableGameplayItemsFromScene(sceneID);
        if (items == null)
        {
            return null;
        }
        
        foreach (var itemInfo in items)
        {
            if (itemInfo.hintableID == itemID)
            {
                return itemInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the image of the first expression entry that matches both the character and the
    /// expression. The character check sits in the inner loop, so the expressions of non-matching
    /// characters are also walked.
    /// </summary>
    public Sprite GetCharacterPortrait(CharacterEnum wantedCharacter, ExpressionEnum wantedExpression)
    {
        foreach (var character in gameCharacters.characters)
        {
            foreach (var expression in character.expressions)
            {
                if (character.character == wantedCharacter && wantedExpression == expression.expression)
                {
                    return expression.image;
                }
            }
        }

        return null;
    }
    
    #region Scenedefintion/settings methods

    /// <summary>
    /// Looks the scene up by Name, not SceneBuildName, then finds the type settings for that
    /// definition's SceneType. If either lookup fails, it logs an error and returns null, so no
    /// half-filled SceneData is handed out.
    /// </summary>
    public SceneData GetSceneData(string currScene)
    {
        var foundedSceneDef = gameScenes.scenes.FirstOrDefault(s => string.Equals(s.Name, currScene));
        if (foundedSceneDef == null)
        {
            Debug.LogError("Scene definition not found with id: " + currScene);
            return null;
        }

        var sceneData = new SceneData();
        
        sceneData.definition = foundedSceneDef; //Podriamos concatenar pero ya es overengineering
        
        var foundedSceneTypeSettings = sceneSettingsByType.settings.FirstOrDefault(s => s.sceneType == foundedSceneDef.sceneType);
        
        if (foundedSceneTypeSettings == null)
        {
            Debug.LogError("Scene setting not found on scenedef: " + currScene + " with settingtype: " + foundedSceneDef.sceneType.ToString());
            return null;            
        }
        
        sceneData.typeSetting = foundedSceneTypeSettings;
        
        return sceneData;
    }

    #endregion

    /// <summary>
    /// An empty or unknown key returns the Wrong value rather than null; otherwise the stored entry
    /// produces the text for the given language.
    /// </summary>
    public ItemObservation.ConsolidatedLocalizedText GetItemObsText(string itemObsText, LanguagesEnum lang)
    {
        if (string.IsNullOrEmpty(itemObsText) || !ItemObservationTexts.itemTexts.ContainsKey(itemObsText))
            return ItemObservation.ConsolidatedLocalizedText.Wrong;
        
        return ItemObservationTexts.itemTexts[itemObsText].GetLocalizedText(itemObsText, lang);
    }
}
