/*
 * Loads an audio clip through Addressables and plays it. Start waits for Addressables to finish
 * initializing, then Load requests the clip named by assetToLoad.
 */
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets;
using Sirenix.OdinInspector;

public class AdressableTest : MonoBehaviour
{
    public AudioSource source;
    public string assetToLoad = "Odisea";

    [Button("Load Audio Clip")]
    void Load()
    {
        // The clip is assigned and played only in the completion callback, so source keeps its
        // previous clip until the load finishes.
        Addressables.LoadAssetAsync<AudioClip>(assetToLoad).Completed += (AsyncOperationHandle<AudioClip> asyncOperation) =>
        {

            source.clip = asyncOperation.Result;
            source.Play();
        };
    }

    void Start()
    {
        Addressables.InitializeAsync().Completed += (AsyncOperationHandle<UnityEngine.AddressableAssets.ResourceLocators.IResourceLocator> handle) =>
        {
            Load();
        };
    }
}
