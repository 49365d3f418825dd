/*
 * An asset listing enemies per scene; PopulateData copies the given array into a new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesBySceneSO : ScriptableObject
{
    public List<SceneDataSO.EnemiesByScene> enemiesByScene;

    public void PopulateData(SceneDataSO.EnemiesByScene[] enemiesList)
    {
        enemiesByScene = new List<SceneDataSO.EnemiesByScene>(enemiesList);
    }
}
