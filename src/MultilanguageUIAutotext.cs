/*
 * Shows a localized string in a TextMeshPro label: the ID is looked up through
 * MultilanguageUIManager, the current language's entry plus an optional suffix is written, and
 * Update re-applies it whenever the ID or the manager's language changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MultilanguageUIAutotext : MonoBehaviour                      
{
    //This class returns depending on current language the best equivalent of text

    public bool isItemGridObject = false; 

    public TextMeshProUGUI tmpText;
    public string id;
    /// <summary>
    /// Last ID applied; Setup sets both so Update does not look the same ID up again.
    /// </summary>
    string oldId = "";

    public Dictionary<SceneDataSO.LanguagesEnum, string> data;
    SceneDataSO.LanguagesEnum oldLanguage;
    string endText;
    bool textCantBeFound;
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
        oldId = newId;

        SetText();
    }

    public void SetText()
    {
        var manager = MultilanguageUIManager.Instance;
        // Without an ID or a manager instance the label keeps its current text.
        if ((string.IsNullOrEmpty(id) || manager == null))
        {
            return;
        }
        
        // Item grid objects read the object-name table; everything else reads the general text
        // table.
        data = isItemGridObject? manager.GetObjectNameText(id) : manager.GetText(id);

        if (data == null)
        {
            Debug.LogError("OnObject: " + gameObject.name);
            return;
        } 
        var currentLanguage = manager.GetCurrentLanguage();

        // A language with no entry leaves the previous text in place.
        if (data.ContainsKey(currentLanguage))
        {
            tmpText.text = data[currentLanguage] + endText;
        }
    }

    public void Update()
    {
        // check if the Id changed, due to game data initialization change if needed
        if (id != oldId)
        {
            oldId = id;
            SetText();
        }

        // If language changed
        if (MultilanguageUIManager.Instance != null && oldLanguage != MultilanguageUIManager.Instance.GetCurrentLanguage())
        {
            oldLanguage = MultilanguageUIManager.Instance.GetCurrentLanguage();
            SetText();
        }
    }

    /// <summary>
    /// Replaces, rather than extends, any earlier suffix.
    /// </summary>
    public void AddOnEnd(string suffix)
    {
        endText = suffix;

        SetText();
    }

    void OnDestroy()
    {
        tmpText = null;
        id = null;
        oldId = null;
        data = null;
        endText = null;
    }
}
