/*
 * Looks up localized UI texts, object names and scene names in the scene data, keyed by a text id
 * and the current language that the user data manager stores. InitialSetup takes the scene data
 * and data manager from ManagerRefs and sets the static Instance. OnSceneEnter then refreshes the
 * on-screen texts. The static helpers all reach the data through Instance, so they depend on
 * InitialSetup having run first. Language cycling walks the enabled-language list with wraparound
 * and then saves.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MultilanguageUIManager : TormentedManager
{
    public static MultilanguageUIManager Instance;
    public SceneDataSO AllScenesData;
    public UserDataManager dataManager;
   
    





    public List<MultilanguageUIAutotext> multilanguageObjects;

    public override void InitialSetup(ManagerRefs managerRefs, System.Action<bool> onManagerReady)
    {
        // The base class gets a null callback, so readiness is reported only once, after the
        // fields below are filled.
        base.InitialSetup(managerRefs, null);
        AllScenesData = managerRefs.gameplaySceneManager.GetSceneData();
        dataManager = managerRefs.userDataManager;

        // Start also sets Instance, but AllScenesData and dataManager are filled only here.
        Instance = this;
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneEnter(System.Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        SetAllTexts();
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneExit(System.Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        onManagerReady?.Invoke(true);
    }

    public void SetAllTexts()
    {
        // Searches the loaded scenes on every call instead of reading the multilanguageObjects
        // list, so each active MultilanguageUIAutotext re-reads its text.
        MultilanguageUIAutotext[] _texts = FindObjectsOfType<MultilanguageUIAutotext>();
        for (int i = 0; i < _texts.Length; i++)
        {
            
            _texts[i].SetupText();
        }
    }

    private void Start()
    {
        Instance = this;
    }

    public Dictionary<SceneDataSO.LanguagesEnum, string> GetText(string id)
    { 
        // Checking the key first means an unknown id logs an error and yields null instead of
        // throwing.
        if (AllScenesData.MultilanguageUITexts.uiTexts.ContainsKey(id))
        {
            return AllScenesData.MultilanguageUITexts.GetText(id);
        }
        else
        {
            Debug.LogError("MultilanguageUI Text Not Found!:" + id);
        }

        return null;
    }
    
    public static string GetSceneLocalized(string id)
    {

        // Any exception is swallowed, for example when Instance is not set yet or the lookup
        // fails, and "Default" is returned instead.
        string tmp = "Default";
        try
        {
            tmp = Instance.AllScenesData.MultilangSceneNames.GetName(id,Instance.GetCurrentLanguage());

        }
        catch (System.Exception)
        {
        }

        return tmp;
    }

    /// <summary>
    /// Get the text in the current language identified by textId. Return null if id is not found
    /// </summary>
    public static string GetTextInCurrentLang(string textId)
    {
        // Returns null for a null or empty id, for an unknown id, or when the id has no entry for
        // the current language, because TryGetValue leaves tmp null.
        if (string.IsNullOrEmpty(textId))
            return null;
        Dictionary<SceneDataSO.LanguagesEnum, string> textList = Instance.GetText(textId);
        if (textList == null)
            return null;
        SceneDataSO.LanguagesEnum tmpLang = Instance.GetCurrentLanguage();

        string tmp = null;
        textList.TryGetValue(tmpLang,out tmp);
        return tmp;



    }
    public Dictionary<SceneDataSO.LanguagesEnum, string> GetObjectNameText(string id)
    {
        // Follows the same pattern as GetText, but indexes the object-name dictionary directly.
        if (AllScenesData.MultilanguageObjectsNames.texts.ContainsKey(id))
        {
            return AllScenesData.MultilanguageObjectsNames.texts[id];
        }
        else
        {
            Debug.LogError("MultilanguageObjectName Text Not Found!:" + id);

        }
        return null;
    }

    public SceneDataSO.LanguagesEnum GetCurrentLanguage()
    {
        return dataManager.GetCurrentLanguage();
    }

    public void SetCurrentLanguage(SceneDataSO.LanguagesEnum lang)
    {
        dataManager.SetCurrentLanguage(lang);
    }

    /// <summary>
    /// Iterate language code
    /// </summary>
    /// <param name="direction">1 UP, -1 Down</param>
    public void IterateLanguage(int direction)
    {
        // Only stores and saves the language; the texts on screen change when SetAllTexts runs,
        // for example on the next scene enter.
        SceneDataSO.LanguagesEnum nextLang = GetNextLang(direction);
        dataManager.SetCurrentLanguage(nextLang);

        QualitySettingsManager.instance.Save();

    }

    /// <summary>
    /// Get The Next Language Code
    /// </summary>
    /// <param name="direction">1 UP, -1 Down</param>
    public SceneDataSO.LanguagesEnum GetNextLang(int direction)
    {
        // Example with enabled [EN, ES, FR]: from FR at index 2 with direction 1, the next index
        // is 3, which is at least Count, so it returns EN. From EN with direction -1, the index is
        // -1, so it returns FR. Any overshoot wraps to the first or last entry rather than by
        // modulo. If the current language is not in the list, the result is EN whatever the
        // direction.
        SceneDataSO.LanguagesEnum tLang = GetCurrentLanguage();

        int currentLangIndex = 0;
        int nextLang;
        bool langFound = false;
        List<SceneDataSO.LanguagesEnum> languagesEnabled =SceneDataSO.GetEnabledLangList();
        foreach (var lang in languagesEnabled)
        {

            if (tLang == lang)
            {
                langFound = true;
                break;
            }
            else
            {
                currentLangIndex++;
            }
        }

        if(!langFound)
		{
            return SceneDataSO.LanguagesEnum.EN;
        }

        nextLang = currentLangIndex + direction;

        if (nextLang >= languagesEnabled.Count)
        {
            return languagesEnabled[0];
        }
        else if (nextLang < 0)
        {
            return languagesEnabled[languagesEnabled.Count - 1];
        }
        else
        {
            return languagesEnabled[nextLang];

        }
    }


    private void Update()
    {
      
    }

    public static string GetSceneNameByID(string sceneID)
    {
        string tmp = "Tormented Souls";
        // Checks for null instead of catching, and keeps the fixed title when there is no Instance
        // or no scene-name table.
        if (Instance != null && Instance.AllScenesData.MultilangSceneNames != null)
            tmp = Instance.AllScenesData.MultilangSceneNames.GetName(sceneID, Instance.GetCurrentLanguage());
        return tmp;
    }
}
