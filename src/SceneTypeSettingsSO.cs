/*
 * A ScriptableObject that stores a list of scene type settings; PopulateData replaces it with a
 * new list copied from the caller's.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneTypeSettingsSO : ScriptableObject
{
    public List<SceneDataSO.SceneTypeSettings> settings;

    public void PopulateData(List<SceneDataSO.SceneTypeSettings> sceneDefinitions)
    {
        // Because the list is copied, adding to or removing from the caller's list afterwards does
        // not change settings.
        settings = new List<SceneDataSO.SceneTypeSettings>(sceneDefinitions);
    }
}
