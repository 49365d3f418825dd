/*
 * Asset that holds a scene's actionable entries; PopulateData replaces the list with a new list
 * copied from the given array.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionablesBySceneSO : ScriptableObject
{
    public List<SceneDataSO.SceneActionables> actionables;
    public void PopulateData(SceneDataSO.SceneActionables[] actionables)
    {
        this.actionables=new List<SceneDataSO.SceneActionables>(actionables);
    }
}
