/*
 * Resolves a commentary interactuable for the current scene by asking the gameplay scene manager
 * directly for the commentary, and builds one only when a commentary exists, so unknown ids give
 * null.
 */
using UnityEngine;

public class InteractiveGameplayCommentary : InteractuableType
{
    public override InteractuableManager.Interactuable GetInteractuable(string id)
    {
        var sceneDataSo = m_interactuableManager.mGameplaySceneManager.GetSceneData();
        var currentSceneId = m_interactuableManager.mGameplaySceneManager.GetCurrentSceneID();

        InteractuableManager.Interactuable interactuable = null;
        
        // The id comes first and the scene ID second, the reverse of the scene data lookups used
        // by the other types here.
        var sceneCommentary = m_interactuableManager.mGameplaySceneManager.GetSceneCommentary(id, m_interactuableManager.mGameplaySceneManager.GetCurrentSceneID());
        if (sceneCommentary != null)
            interactuable = GenerateInteractuable(id, sceneCommentary);

        return interactuable;
    }
}
