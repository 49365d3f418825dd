/*
 * Asset that maps a scene ID and a language to a localized scene name.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MultilanguageSceneNames", menuName = "SceneDataSO/MultilanguageSceneNames")]
public class MultilangSceneNames : SerializedScriptableObject
{
    [BoxGroup("MultilanguageSceneNames Text List")]
    public LocalizedSceneNamesDict scenes = new LocalizedSceneNamesDict();

    /// <summary>
    /// Named dictionary subclasses give the nested maps concrete types for the serialized asset.
    /// </summary>
    public class SceneLocalizedName : Dictionary<SceneDataSO.LanguagesEnum, string> { }

    public class LocalizedSceneNamesDict : Dictionary<string, SceneLocalizedName> { }

    /// <summary>
    /// Returns "Default" when either the scene ID or its language entry is missing.
    /// </summary>
    public string GetName(string sceneID, SceneDataSO.LanguagesEnum lang)
    {
        if (scenes.ContainsKey(sceneID) && scenes[sceneID].ContainsKey(lang))
        {
            return scenes[sceneID][lang];
        }
        else
        {
            return "Default";
        }
    }
}
