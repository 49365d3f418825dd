/*
 * Shows the localized name of scene id in a TextMeshPro label. Update polls every frame and
 * refreshes the text when the id or the current language of MultilanguageUIManager changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MultilanguageSceneNameAutotext : MonoBehaviour
{
    [SerializeField]
    public TextMeshProUGUI tmpText;
    [SerializeField]
    public string id;
    [SerializeField]
    public Dictionary<SceneDataSO.LanguagesEnum, string> data;
    /// <summary>
    /// Starts empty, so any non-empty id set in the inspector differs from it and triggers the
    /// first refresh in Update.
    /// </summary>
    private string oldId = "";

    /// <summary>
    /// Starts at the enum's zero value, so there is no refresh for language alone if the current
    /// language is also that value.
    /// </summary>
    private SceneDataSO.LanguagesEnum oldLanguage;

    public bool useParenthesis = false;
    public bool hideEnglish = false;

    void Start()
    {
    }

    public void SetupText()
    {
        SetText();
    }

    public void Setup(string newId)
    {
        id = newId;
        // oldId is set here too, so Update does not refresh the text a second time.
        oldId = newId;
        SetText();
    }

    public void SetText()
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }
        tmpText.text = MultilanguageUIManager.GetSceneLocalized(id);

        SceneDataSO.LanguagesEnum currentLang = MultilanguageUIManager.Instance.GetCurrentLanguage();

        if (useParenthesis)
        {
            tmpText.text = "("+tmpText.text+")";
        }

        // Applied after the parentheses, so English leaves the label fully empty.
        if(hideEnglish)
        {
            if(currentLang == SceneDataSO.LanguagesEnum.EN)
            {
                tmpText.text = "";
            }
        }
    }

    public void Update()
    {
        if(MultilanguageUIManager.Instance)
        {
            if (id != oldId)
            {
                oldId = id;
                SetText();
            }

            if(oldLanguage!= MultilanguageUIManager.Instance.GetCurrentLanguage())
            {
                oldLanguage = MultilanguageUIManager.Instance.GetCurrentLanguage();
                SetText();
            }
        }
    }
}
