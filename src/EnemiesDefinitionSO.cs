/*
 * An asset listing enemy definitions, filled by copying the given array into a new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesDefinitionSO : ScriptableObject
{
    public List<SceneDataSO.Enemies> enemies;

    public void PopulateData(SceneDataSO.Enemies[] enemiesList)
    {
        enemies = new List<SceneDataSO.Enemies>(enemiesList);
    }
}
