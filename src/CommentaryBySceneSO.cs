/*
 * Asset created from the Unity asset menu that stores commentary data for each scene in a single
 * SceneCommentaryDict.
 */
using UnityEngine;
using static SceneDataSO;

[CreateAssetMenu(fileName = "CommentaryBySceneSO", 
    menuName = "ScriptableObjects/CommentaryBySceneSO", 
    order = 1)]
public class CommentaryBySceneSO : ScriptableObject
{
    public SceneCommentaryDict commentaries;

    public void PopulateData(SceneCommentaryDict commentariesByScene)
    {
        // Unlike the list-based assets, this assigns the given dictionary directly and builds no
        // new collection.
        commentaries = commentariesByScene;
    }
}
