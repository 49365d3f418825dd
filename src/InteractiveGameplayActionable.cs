/*
 * Resolves an actionable interactuable by finding the id among the current scene's actionables in
 * the scene data. It returns null when the current scene has no such entry, so callers must handle
 * a missing result.
 */
using UnityEngine;

public class InteractiveGameplayActionable : InteractuableType
{
    public override InteractuableManager.Interactuable GetInteractuable(string id)
    {
        SceneDataSO sceneDataSO = m_interactuableManager.mGameplaySceneManager.GetSceneData();
        string currentSceneId = m_interactuableManager.mGameplaySceneManager.GetCurrentSceneID();
        InteractuableManager.Interactuable interactuable = null;
        SceneDataSO.SceneActionable sceneActionable = sceneDataSO.GetSceneActionable(currentSceneId, id);

        if (sceneActionable != null)
            interactuable = GenerateInteractuable(id, sceneActionable);

        return interactuable;
    }
}
