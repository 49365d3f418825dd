/*
 * Resolves an interactive zoom puzzle interactuable by finding the id among the current scene's
 * interactive zooms in the scene data. It returns null when the scene has no zoom with that id.
 */
using UnityEngine;

public class InteractiveZoomManager : InteractuableType
{
    public override InteractuableManager.Interactuable GetInteractuable(string id)
    {
        SceneDataSO sceneDataSO = m_interactuableManager.mGameplaySceneManager.GetSceneData();
        string currentSceneId = m_interactuableManager.mGameplaySceneManager.GetCurrentSceneID();
        InteractuableManager.Interactuable interactuable = null;
        SceneDataSO.SceneInteractivePuzzle sceneInteractive = sceneDataSO.GetSceneInteractiveZoom(currentSceneId, id);

        if (sceneInteractive != null)
            interactuable = GenerateInteractuable(id, sceneInteractive);

        return interactuable;
    }
}
