/*
 * Resolves a video zoom interactuable by finding the id among the current scene's videos in the
 * scene data. It builds the interactuable from the scene video when one is found, and returns null
 * otherwise.
 */
using UnityEngine;

public class InteractiveGameplayVideozoom : InteractuableType
{
    public override InteractuableManager.Interactuable GetInteractuable(string id)
    {
        SceneDataSO sceneDataSO = m_interactuableManager.mGameplaySceneManager.GetSceneData();
        string currentSceneId = m_interactuableManager.mGameplaySceneManager.GetCurrentSceneID();
        InteractuableManager.Interactuable interactuable = null;
        SceneDataSO.SceneVideo sceneVideo = sceneDataSO.GetSceneVideo(currentSceneId, id);

        if (sceneVideo != null)
            interactuable = GenerateInteractuable(id, sceneVideo);

        return interactuable;
    }
}
