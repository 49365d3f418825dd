/*
 * Keeps the game's settings and up to three gameplay save slots (A, B, C) in one lazily created
 * shared instance, and reads and writes them as JSON files under
 * Application.persistentDataPath/Saves. Loading runs as a chain of callbacks. LoadData calls
 * LoadGameplayData, which uses FillSaveSlotsHandler to read each slot file in turn, then
 * I_SelectLastSavedSlot picks the slot with the newest timestamp and copies it into the working
 * gameplay data. Selecting or saving a slot first writes the slot name into the settings and saves
 * the settings file, so settings must already be loaded (LoadSettingData) before any slot is
 * selected or saved. Files are written with type names, and on reading they go through
 * SaveTypesBinder.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using static SceneDataSO;
using Sirenix.Utilities;

/// <summary>
/// This class is declared in one script instead of 4: <see cref="PersistentData"/>, <br/>
/// <see cref="PersistentData.FillSaveSlotsHandler"/>, <br/>
/// <see cref="PersistentData.SaveSlotInfo"/>, <br/>
/// <see cref="PersistentData.SaveTypesBinder"/> <br/>
/// Created to avoid having a lot of classes declared in different places. Putting all here allow to have it grouped
/// and more organized.
/// </summary>
public class PersistentData
{
    protected static PersistentData _instance;

    protected GameplayData     m_gameplayData = null;
    protected SettingsData     m_settingsData = null;
    protected bool             m_loadedData   = false; 

    public static bool fromRecorder = false;
    protected string m_settingDataFileName = "usersettings";    
    protected string m_dataFolderName = "Saves";
    /// <summary>
    /// Null until slots are loaded or GetSaveSlotBasicInfo fills it. Keys are "A", "B" and "C", and
    /// a null value means the slot had no file.
    /// </summary>
    protected Dictionary<string, GameplayData> m_saveSlots;
    /// <summary>
    /// Null until a slot is selected. Valid values are the three names accepted by SaveSlotCorrect.
    /// </summary>
    protected string m_currSelectedSaveSlot;

    /// <summary>
    /// Recursive class to sequentially load all GameplayData in their corresponding slot define by their key in order to manage the correct and
    /// incorrect saves.
    /// </summary>
    public class FillSaveSlotsHandler
    {
        public string version = "";
        public Dictionary<string, GameplayData> dataDict = new Dictionary<string, GameplayData>();
        /// <summary>
        /// Starts at -1 so the first CallNextSlot moves it to index 0.
        /// </summary>
        int _currentIndex = -1;
        List<string> keys;
        Action<bool> OnFillFinished;
        
        public PersistentData persistentData;
        
        /// <summary>
        /// Keys are copied once here, so the slots visited are those in dataDict at this moment, in
        /// that order.
        /// </summary>
        public void StartFill(Action<bool> OnFillFinished)
        {
            this.OnFillFinished = OnFillFinished;
            keys = dataDict.Keys.ToList();
            CallNextSlot();
        }

        /// <summary>
        /// Each slot load starts only after the previous one has called back, so slots load one at
        /// a time. When the hard load answers at once, this recursion stays on the same call stack.
        /// A missing file stores null for its key. The finish callback always reports true.
        /// </summary>
        void CallNextSlot()
        {
            _currentIndex++;
            if (_currentIndex >= keys.Count)
            {
                OnFillFinished?.Invoke(true);
                return;
            }
            GameplayData currGameplayData = null;
            persistentData.GameplayHardLoad(keys[_currentIndex], version, (x) =>
                {
                    currGameplayData = x;
                    // The callback reads _currentIndex again, so it relies on no other load having
                    // advanced the index before it runs.
                    if (_currentIndex >= keys.Count)
                        return;

                    var key = keys[_currentIndex];
                    dataDict[key] = currGameplayData;
                    CallNextSlot();
                }
            );
        }
    }

    /// <summary>
    /// This class join the information of the Save slot to be easily handdable in the menu, and in a future the HUD.
    /// </summary>
    public class SaveSlotInfo
    {
        public string date;
        public string playedTime;
        public string savePointName;
        public string saveSlotName;
        public bool isEmpty;
        public Sprite saveImage;
        /// <summary>
        /// For an empty slot, only the name and isEmpty are set and the other fields keep their
        /// defaults.
        /// </summary>
        public void Set(string objKey, GameplayData objValue, Sprite saveImage)
        {
            if (objValue == null)
            {
                saveSlotName = objKey;
                isEmpty = true;
                return;
            }

            this.saveImage = saveImage;
            date = objValue.timestamp;
            
            TimeSpan t = TimeSpan.FromSeconds(objValue.playedTime);
            // For example, 3725 seconds gives "01:02:05". The hh part is the hours within a day
            // (0–23), so whole days are not shown.
            string str = t.ToString(@"hh\:mm\:ss");
            
            playedTime = str;
            string scenaName = MultilanguageUIManager.GetSceneNameByID(objValue.lastScene);
            savePointName = scenaName;
            saveSlotName = objKey;
        }
    }

    /// <summary>
    /// Save and settings files name the types they hold; only the game's own types, and the generic
    /// collections of them, are bound, so a file cannot make the loader create any other type.
    /// </summary>
    public class SaveTypesBinder : DefaultSerializationBinder
    {
        /// <summary>
        /// The base binder resolves the type first. A rejected type throws
        /// JsonSerializationException, which stops the deserialization and propagates out of the
        /// hard load that called it.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = base.BindToType(assemblyName, typeName);
            if (!IsSaveType(type))
            {
                throw new JsonSerializationException("Type not allowed in a save file: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// A generic type from System.Collections.Generic passes only if each of its type arguments
        /// passes. For example, Dictionary&lt;string, GameplayData&gt; is accepted because string
        /// and GameplayData are both accepted.
        /// </summary>
        static bool IsSaveType(Type type)
        {
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
            {
                return type.GetGenericArguments().All(IsSaveType);
            }
            return type.Assembly == typeof(GameplayData).Assembly || type.IsPrimitive || type == typeof(string);
        }
    }

    #region Instance and data management
    /// <summary>
    /// Created on first access and kept for the rest of the run; every static helper below goes
    /// through it.
    /// </summary>
    public static PersistentData instance
    {
        get
        {
            if( _instance == null )
            {
                _instance = new PersistentData();
            }
            return _instance;
        }
    }

    public static GameplayData GetCurrentGameplayData ()
    {
        return instance.m_gameplayData;
    }

    /// <summary>
    /// With hard set to true, the field ends up null, so the next LoadGameplayData reads the save
    /// files again instead of returning early.
    /// </summary>
    public static void GameplayDataReset(bool hard = false)
    {
        PersistentData.instance.m_gameplayData = new GameplayData();
        PersistentData.instance.m_gameplayData.ApplyRulesOnCreateFromMemory();

        if (hard)
        {
            PersistentData.instance.m_gameplayData = null;
        }
    }

    /// <summary>
    /// Clearing both fields makes the next LoadSettingData and LoadGameplayData go back to disk.
    /// </summary>
    public static void PurgeUserData()
    {
        if (PersistentData.instance != null)
        {
            PersistentData.instance.m_gameplayData = null;
            PersistentData.instance.m_settingsData = null;
        }
    }

    public static SettingsData GetSettingsData ()
    {
        // When nothing is loaded, a new unstored SettingsData is returned, and changes to it are
        // lost unless it is passed to SettingsSoftSave or SettingsDataHardSave.
        return PersistentData.instance.m_settingsData ?? new SettingsData();
    }

    public static void SettingsSoftSave(SettingsData settingsData)
    {
        PersistentData.instance.m_settingsData = settingsData;
    }

    public static SettingsData SettingsDataReset()
    {
        return PersistentData.instance.m_settingsData = new SettingsData();
    }

    public static void SettingsDataHardSave(SettingsData data, Action<bool> callback)
    {
        instance.m_settingsData = data;
        instance.SettingsDataHardSave(callback);
    }

    /// <summary>
    /// On success, a clone of the current data also replaces the cached slot entry, so slot info
    /// reflects the save without a reload. This needs m_saveSlots to be non-null.
    /// </summary>
    public static void GameplayDataHardSave(Action<bool> OnGameplayDataHardSave)
    {
        instance.ActualGameplayDataHardSave((value) =>
        {
            if (value)
            {

                instance.m_saveSlots[instance.m_currSelectedSaveSlot] = instance.m_gameplayData.CloneData();
            }
            OnGameplayDataHardSave?.Invoke(value);
        });
    }

    /// <summary>
    /// An invalid selection falls back to "A". The selected slot is first written into settings and
    /// saved, and only in that callback is the gameplay file written, so the callback reports the
    /// settings save result. For slot "B" the path is &lt;persistentDataPath&gt;/Saves/savefileB.
    /// </summary>
    protected virtual void ActualGameplayDataHardSave(Action<bool> OnActualGameplayDataHardSave)
    {
        if (!SaveSlotCorrect())
        {
            instance.m_currSelectedSaveSlot = "A";
        }
        string slot = instance.m_currSelectedSaveSlot;
        SetAndHardSaveSelectedSlot(slot, noError =>
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            };

            string json = JsonConvert.SerializeObject(instance.m_gameplayData, settings);

            if (false == Directory.Exists(Application.persistentDataPath + "/Saves"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Saves");
            }      
            
            File.WriteAllText(Application.persistentDataPath + "/Saves" + "/savefile" + slot, json, Encoding.Default);
            OnActualGameplayDataHardSave?.Invoke(noError);
        });
    }

    /// <summary>
    /// Writes to Saves/usersettings and always reports true; an I/O exception propagates to the
    /// caller instead.
    /// </summary>
    protected virtual void SettingsDataHardSave(Action<bool> callback)
    {
        JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Objects,           
        };

        string json = JsonConvert.SerializeObject(instance.m_settingsData, settings);

        PCSave(Application.persistentDataPath + "/" + m_dataFolderName, m_settingDataFileName, json);
        callback?.Invoke(true);
    }

    public static void PCSave(string directory,string fileName, string data)
    {
        if (false == Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        File.WriteAllText(directory + "/" + fileName, data, Encoding.Default);
    }

    /// <summary>
    /// Creates the directory even when only reading, and returns null when the file does not exist.
    /// </summary>
    public static string PCLoad(string directory, string fileName)
    {
        if (false == Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        string path = directory + "/" + fileName;

        if (!File.Exists(path))
        {
            return null;
        }

        return File.ReadAllText(path, Encoding.Default);
    }

    /// <summary>
    /// Returns at once when settings are already in memory. A missing file produces default
    /// settings and calls the language hook. The callback always gets true.
    /// </summary>
    public static void LoadSettingData(Action<bool> OnLoadSettingData)
    {
        if (instance.m_settingsData != null)
        {
            OnLoadSettingData?.Invoke(true);
            return;
        }

        instance.SettingsDataHardLoad(newSettings =>
        {
            if (newSettings != null)
            {
                instance.m_settingsData = newSettings;
            }                
            else
            {
                SettingsDataReset();
                instance.SetLanguageBasedOnSystem();
            }            

            OnLoadSettingData?.Invoke(true);
        });
    }

    protected virtual void SetLanguageBasedOnSystem()
    { }

    /// <summary>
    /// Reads the same Saves/usersettings path that SettingsDataHardSave writes, and passes null
    /// when the file is missing.
    /// </summary>
    protected virtual void SettingsDataHardLoad(Action<SettingsData> OnSettingsDataHardLoadCompleted)
    {
        if (false == Directory.Exists(Application.persistentDataPath + "/Saves"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Saves");
        }

        var folderPath = Application.persistentDataPath + "/Saves";
        var fileName = "/" + m_settingDataFileName;
        var fullPath = folderPath + fileName;
        if (File.Exists(fullPath))
        {
            string json = File.ReadAllText(fullPath, Encoding.Default);

            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects,
                SerializationBinder = new SaveTypesBinder(),
            };

            SettingsData data = JsonConvert.DeserializeObject<SettingsData>(json, settings);
          
            OnSettingsDataHardLoadCompleted?.Invoke(data);
        }
        else
        {
            OnSettingsDataHardLoadCompleted?.Invoke(null);
        }
    }

    /// <summary>
    /// Needs m_saveSlots to be loaded whenever a slot is selected, since indexing it by the slot
    /// name throws otherwise. The cached slot is cloned, so edits to the working data do not change
    /// the slot copy until the next hard save.
    /// </summary>
    public static GameplayData LoadGameplayDataFromSelectedOrNew()
    {
        if (instance.m_currSelectedSaveSlot != null && instance.m_saveSlots[instance.m_currSelectedSaveSlot] != null)
        {
            instance.m_gameplayData = CloneFromSlot(instance.m_currSelectedSaveSlot);           
        }
        else
        {
            Debug.Log("create new gameplay data-------------");
            instance.m_gameplayData = new GameplayData();
            instance.m_gameplayData.ApplyRulesOnCreateFromMemory();                       
        }
        return instance.m_gameplayData;
    }
    
    protected static GameplayData CloneFromSlot(string slot)
    {
        var currentSlot = instance.m_saveSlots[slot];

        if (currentSlot == null)
            return null;

        return currentSlot.CloneData();
    }

    /// <summary>
    /// Load data from Memory based in the version of the selected language.
    /// </summary>    
    public static void LoadData(string version, Action<bool> OnLoadData)
    {
        // Catches exceptions thrown while the load chain runs synchronously, such as a type
        // rejected by SaveTypesBinder, and reports false.
        try
        {
            LoadGameplayData(version, (x) =>
            {
                OnLoadData?.Invoke(x);
            });
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            OnLoadData?.Invoke(false);
        }
    }

    /// <summary>
    /// Data already in memory short-circuits the load, so slots are not reread. The callback is
    /// invoked without a null check on this path, so it must be non-null.
    /// </summary>
    public static void LoadGameplayData(string version, Action<bool> OnLoadGameplayData)
    {
        if (instance.m_gameplayData != null)
        {
            OnLoadGameplayData?.Invoke(true);
            return;
        }

        instance.I_LoadGameplayData(version, (x) =>
        {
            instance.I_SelectLastSavedSlot(
                        (noError) =>
                        {
                            // Covers both the case where every slot is empty and the case where a
                            // slot was already selected, because I_SelectLastSavedSlot then does
                            // not fill the data. In either case fresh default data is created.
                            if (instance.m_gameplayData == null)
                            {
                                GameplayDataReset();
                            }
                            OnLoadGameplayData.Invoke(x);
                        }
            );

        });      
    }

    /// <summary>
    /// True only when at least one loaded slot holds data marked correctSave; unloaded or all-null
    /// slots give false.
    /// </summary>
    public static bool HaveSaveData()
    {
        if (instance.m_saveSlots == null || instance.m_saveSlots.Count == 0)
        {
            return false;
        }

        var haveAnySaveData = false;
        _instance.m_saveSlots.Values.ToList().ForEach((x) =>
        {
            if (x != null && x.correctSave)
            {
                haveAnySaveData = true;
                return;
            }
        });

        return haveAnySaveData;
    }

    /// <summary>
    /// Starts from three null slots and fills them from disk, then replaces m_saveSlots as a whole,
    /// so a failed read leaves the previous slot cache in place.
    /// </summary>
    public void I_LoadGameplayData(string version, Action<bool> onDataLoaded)
    {
        var emptySlots = EmptyGameplayDataDict();
        FillSaveSlotsHandler fillSaveSlotsHandler = new FillSaveSlotsHandler();
        fillSaveSlotsHandler.version = version;
        fillSaveSlotsHandler.dataDict = emptySlots;
        fillSaveSlotsHandler.persistentData = this;
        fillSaveSlotsHandler.StartFill((x) =>
            {
                m_saveSlots = fillSaveSlotsHandler.dataDict;
                onDataLoaded.Invoke(x);
            }
        );
    }

    /// <summary>
    /// Set the save slot as Selected, the most recently updated, or if all are empty, Slot A.
    /// </summary>    
    protected void I_SelectLastSavedSlot(Action<bool> callback)
    {
        string selected;

        if (m_saveSlots != null)
        {

            selected = null;
            // Folds over the slots and keeps the key of the newest one seen so far. For example,
            // if A is empty and B and C both have timestamps with C's the later, the result is
            // "C".
            m_saveSlots.ForEach((q) =>
            {
                var slotA = selected != null && m_saveSlots.ContainsKey(selected) ? m_saveSlots[selected] : null;
                selected = CheckLastData(slotA, selected, q.Value, q.Key);
            });

            // Only applied when no slot was selected yet. If every slot is empty or has no
            // timestamp, selected stays null and nothing is loaded or saved.
            if (string.IsNullOrEmpty(m_currSelectedSaveSlot) && selected != null)
            {
                m_gameplayData = m_saveSlots[selected].CloneData();                
                SetAndHardSaveSelectedSlot(selected, callback);                
                return;
            }
        }

        callback?.Invoke(true);

    }

    protected void SetAndHardSaveSelectedSlot(string slot, Action<bool> callback)
    {
        m_currSelectedSaveSlot = slot;
        instance.m_settingsData.selectedSaveSlot = slot;
        SettingsDataHardSave(callback);
    }

    /// <summary>
    /// A slot that is null or has no timestamp always loses. When both timestamps are equal, aNum
    /// (the current candidate) is kept. Timestamps are parsed with the invariant culture, and one
    /// that cannot be parsed throws FormatException.
    /// </summary>
    protected string CheckLastData(GameplayData slotA, string aNum, GameplayData slotB, string bNum)
    {
        if (slotA == null && slotB == null)
        {
            return null;
        }
        else if (slotA == null || string.IsNullOrEmpty(slotA.timestamp))
        {
            return !(slotB == null || string.IsNullOrEmpty(slotB.timestamp)) ? bNum : null;
        }
        else if (slotB == null || string.IsNullOrEmpty(slotB.timestamp))
        {
            return !(slotA == null || string.IsNullOrEmpty(slotA.timestamp)) ? aNum : null;
        }
        else
        {
            DateTime a = DateTime.Parse(slotA.timestamp, System.Globalization.CultureInfo.InvariantCulture);
            DateTime b = DateTime.Parse(slotB.timestamp, System.Globalization.CultureInfo.InvariantCulture);

            return DateTime.Compare(a, b) < 0 ? bNum : aNum;
        }           
    }


    /// <summary>
    /// Always delegates to the shared instance, not to this object, so a subclass that overrides
    /// ActualGameplayDataHardLoad takes effect through the singleton.
    /// </summary>
    protected virtual void GameplayHardLoad(string slotName,string version, Action<GameplayData> OnHardLoadCompleted)
    {
        instance.ActualGameplayDataHardLoad(slotName,version ,OnHardLoadCompleted);        
    }
    /// <summary>
    /// A missing file gives null. Otherwise the file is deserialized through SaveTypesBinder and
    /// the data's post-load rules are applied before the callback.
    /// </summary>
    protected virtual void ActualGameplayDataHardLoad(string slotName, string version, Action<GameplayData> OnHardLoadCompleted)
    {
        if (false == Directory.Exists(Application.persistentDataPath + "/Saves"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Saves");
        }


        var folderPath = Application.persistentDataPath + "/Saves";
        var fileName = "/savefile" + slotName;
        var fullPath = folderPath + fileName;

        GameplayData data = null;
        if (File.Exists(fullPath))
        {
            string json = File.ReadAllText(fullPath, Encoding.Default);

            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Objects,
                SerializationBinder = new SaveTypesBinder(),
            };

            data = JsonConvert.DeserializeObject<GameplayData>(json, settings);

            data.OnDeserealizeApplyRules();
        }
        
        OnHardLoadCompleted?.Invoke(data);

    }

    /// <summary>
    /// Returns null before building anything when no scene manager exists. Otherwise every slot,
    /// empty ones included, gets an entry keyed by its slot name.
    /// </summary>
    public static Dictionary<string, SaveSlotInfo> GetSaveSlotBasicInfo()
    {
        Dictionary<string, SaveSlotInfo> data = new Dictionary<string, SaveSlotInfo>();

        if (instance.m_saveSlots == null)
        {
            instance.m_saveSlots = EmptyGameplayDataDict();
        }
        var sceneManager = SingletonGameplaySceneManager.Instance;
        if (sceneManager == null)
            return null;

        instance.m_saveSlots.ForEach((q) =>
        {
            var saveId = q.Value?.lastScene;
            var saveImage = sceneManager.GetSceneSaveImage(saveId);

            var info = new SaveSlotInfo();
            info.Set(q.Key, q.Value, saveImage);
            data.Add(q.Key, info);
        });

        return data;
    }

    /// <summary>
    /// The three fixed slot names; null values mark slots whose files have not been read or do not
    /// exist.
    /// </summary>
    private static Dictionary<string, GameplayData> EmptyGameplayDataDict()
    {
        return new Dictionary<string, GameplayData>
        {
            { "A",null},
            { "B",null},
            { "C",null}
        };
    }

    /// <summary>
    /// Save the selected slot as the new one which will be used in the save, load and reload processes.
    /// </summary>    
    public static void SetSaveSlotSelected(string slot, Action<bool> callback)
    {
        // An invalid name reports false and changes neither the selection nor the settings file.
        if (SaveSlotCorrect(slot))
        {
            instance.SetAndHardSaveSelectedSlot(slot, callback);
        }
        else
        {
            callback?.Invoke(false);
        }
    }

    /// <summary>
    /// Checks if the current selected save slot is correct, or checks if you can set it as the new one.
    /// </summary>    
    public static bool SaveSlotCorrect(string slotToCheck = null)
    {
        // Without an argument, the current selection is checked, so an unset selection (null)
        // gives false.
        string cs = instance.m_currSelectedSaveSlot;
        if (slotToCheck != null)
        {
            cs = slotToCheck;
        }
        return cs == "A" || cs == "B" || cs == "C";
    }
    #endregion

    /// <summary>
    /// This is not a read-only getter: it goes through LoadGameplayDataFromSelectedOrNew and
    /// replaces the working gameplay data.
    /// </summary>
    public static GameplayData GetCurrentSaveSata()
    {
        return LoadGameplayDataFromSelectedOrNew();
    }
}
