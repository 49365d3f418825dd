/*
 * Stores scene music entries in a ScriptableObject asset, and pairs an Addressables load handle
 * with its AudioSource and a release flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(menuName = "SO_scripts/SceneMusicSO")]
public class SceneMusicSO : ScriptableObject
{
    public List<SceneDataSO.SceneMusic> musicList;

    public void PopulateData(List<SceneDataSO.SceneMusic> sceneDefinitions)
    {
        // Copies the list, so later additions or removals on the argument don't affect it.
        musicList = new List<SceneDataSO.SceneMusic>(sceneDefinitions);
    }


}
public class ClipHandler
{
    public UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle handle;
    public AudioSource source;
    public bool markToDelete;
}
