/*
 * Asset created from the Unity asset menu that stores a list of per-scene video entries, filled by
 * PopulateData.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneDataSO;

[CreateAssetMenu(fileName = "CinematicVideosSO", 
    menuName = "ScriptableObjects/CinematicVideosSO", 
    order = 1)]
public class CinematicVideosSO : ScriptableObject
{
    public List<SceneVideos> videosByScene;
    public void PopulateData(SceneVideos[] videos)
    {
        // Builds a new list from the array, so later edits to the passed array leave the stored
        // list unchanged.
        videosByScene = new List<SceneVideos>(videos);
    }
}
