/*
 * Stores scene definitions so other code can look up a scene's save-slot image by name and get
 * lists of playable scene names. GetSceneSaveImage falls back to defaultSaveImage when no scene
 * matches. The two list methods leave out test scenes and four fixed cinematic or menu scenes.
 * GetRandomSceneToGO draws from the first of these lists.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Class created to save the save image info of a scene. It has the available data thru the name of a scene.
/// </summary>
public class SceneDefinitionsSO : ScriptableObject
{
    public List<SceneDataSO.SceneDefinition> scenes;

    public Sprite defaultSaveImage;

    public void PopulateData(SceneDataSO.SceneDefinition[] sceneDefinitions)
    {
        // Copies the array into a new list that replaces any earlier contents.
        scenes = new List<SceneDataSO.SceneDefinition>(sceneDefinitions);
    }

    public Sprite GetSceneSaveImage(object sceneId)
    {
        Sprite retVal = null;
        // A scene matches only when object.Equals holds between its Name and sceneId, so an id of
        // a different type than Name falls through to defaultSaveImage.
        var data = scenes.Find(q => object.Equals(q.Name, sceneId));

        if (data != null)
        {
            retVal = data.sceneSaveImage;
        }
        else
        {
            retVal = defaultSaveImage;
        }

        return retVal;
    }

    public string GetRandomSceneToGO()
    {
        List<string> list = GetScenesList();
        var count = list.Count;
        // The int overload excludes its upper bound, so n runs from 0 to count - 1; with count 3
        // it yields 0, 1 or 2. An empty list gives 0 and the indexer then throws.
        int n = UnityEngine.Random.Range(0, count);
        return list[n];
    }

    public List<String> GetScenesList()
    {
        List<string> _scenes = new List<string>();
      
        scenes.ForEach(scene =>
        {
            if (!scene.isTestScene &&
                !String.Equals(scene.Name, "EndingCinematic") &&
                !String.Equals(scene.Name, "IntroScene") &&
                !String.Equals(scene.Name, "BigHall_EndingCinematic") &&
                !String.Equals(scene.Name, "MenuCredits"))
            {
                _scenes.Add(scene.Name);
            }
            
        });

        return _scenes;
    }


    /// <summary>
    /// Uses exactly the same filter as GetScenesList.
    /// </summary>
    public List<String> GetScenesLoadTest()
    {
        List<string> _scenes = new List<string>();

        scenes.ForEach(scene =>
        {
            if (!scene.isTestScene &&
                !String.Equals(scene.Name, "EndingCinematic") &&
                !String.Equals(scene.Name, "IntroScene") &&
                !String.Equals(scene.Name, "BigHall_EndingCinematic") &&
                !String.Equals(scene.Name, "MenuCredits") )  
            {
                _scenes.Add(scene.Name);
            }

        });
        return _scenes;
    }
}
