/*
 * Resolves a general commentary interactuable by id alone, with no current scene filter. It builds
 * one from the commentary the gameplay scene manager returns, or gives null when there is none.
 */
using UnityEngine;

public class InteractiveGeneralCommentary : InteractuableType
{
    public override InteractuableManager.Interactuable GetInteractuable(string id)
    {
        var sceneDataSo = m_interactuableManager.mGameplaySceneManager.GetSceneData();
        InteractuableManager.Interactuable interactuable = null;
        
        var sceneCommentary = m_interactuableManager.mGameplaySceneManager.GetGeneralCommentary(id);
        if(sceneCommentary != null)
            interactuable = GenerateInteractuable(id, sceneCommentary);

        return interactuable;
    }
}
