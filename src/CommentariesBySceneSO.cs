/*
 * Asset created from the Unity asset menu that stores a list of per-scene commentary entries,
 * filled by PopulateData.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneDataSO;

[CreateAssetMenu(fileName = "CommentariesBySceneSO", 
    menuName = "ScriptableObjects/CommentariesBySceneSO", 
    order = 1)]
public class CommentariesBySceneSO : ScriptableObject
{
    public List<SceneCommentaries> comments;
    public void PopulateData(SceneCommentaries[] commentaries)
    {
        // A new list is built from the array, so the asset does not keep a reference to the
        // caller's array.
        comments = new List<SceneCommentaries>(commentaries);
    }

}
