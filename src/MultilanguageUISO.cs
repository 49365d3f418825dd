/*
 * Asset of localized UI strings, keyed by text ID and then by language.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "MultilanguageTextUI", menuName = "SceneDataSO/MultilanguageTextUI")]
public class MultilanguageUISO : SerializedScriptableObject
{
    [BoxGroup("MultilanguageUI Text List")]
    public Dictionary<string, Dictionary<SceneDataSO.LanguagesEnum, string>> uiTexts = new Dictionary<string, Dictionary<SceneDataSO.LanguagesEnum, string>>();

    public Dictionary<SceneDataSO.LanguagesEnum, string> GetText(string id)
    {
        Dictionary<SceneDataSO.LanguagesEnum, string> newMLText = uiTexts[id];

        // For this one ID, the FR and RU entries are overwritten with fixed strings in the stored
        // dictionary itself before it is returned. A missing ID or language key throws
        // KeyNotFoundException.
        if (id== "OptionsMenu_LeftMenu_Controllers")
        {
            if (newMLText[SceneDataSO.LanguagesEnum.FR]!= "Controls")
            {
                newMLText[SceneDataSO.LanguagesEnum.FR] = "Controls";
            }

           
            if (newMLText[SceneDataSO.LanguagesEnum.RU] != "Контроллер")
            {
                newMLText[SceneDataSO.LanguagesEnum.RU] = "Контроллер";
            }
            
        }

        return newMLText;
    }
}
