/*
 * Asset holding localized object names, keyed by text ID and then by language.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MultilanguageObjectsName", menuName = "SceneDataSO/MultilanguageObjectsName")]
public class MultilanguageObjectsName : SerializedScriptableObject
{
    [BoxGroup("MultilanguageObjectsName Text List")]
    public Dictionary<string, Dictionary<SceneDataSO.LanguagesEnum, string>> texts = new Dictionary<string, Dictionary<SceneDataSO.LanguagesEnum, string>>();
}
