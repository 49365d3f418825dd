/*
 * Asset created from the Unity asset menu that stores a list of per-scene cinematic entries,
 * filled by PopulateData.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneDataSO;

[CreateAssetMenu(fileName = "CinematicsBySceneSO", 
    menuName = "ScriptableObjects/CinematicsBySceneSO", 
    order = 1)]
public class CinematicsBySceneSO : ScriptableObject
{
    public List<CinematicsByScene> cinematics;

    public void PopulateData(CinematicsByScene[] cinematics)
    {
        // The parameter shadows the field, so the field has to be reached through this; the
        // array's elements are copied into a new list.
        this.cinematics = new List<CinematicsByScene>(cinematics);
    }
}
