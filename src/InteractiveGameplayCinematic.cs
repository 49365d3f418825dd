/*
 * Resolves a cinematic interactuable by looking up the id in the scene data's cinematic info for
 * the current scene ID. An interactuable is generated only when that info is found; otherwise null
 * is returned.
 */
using UnityEngine;

public class InteractiveGameplayCinematic : InteractuableType
{
    public override InteractuableManager.Interactuable GetInteractuable(string id)
    {
        SceneDataSO sceneDataSO = m_interactuableManager.mGameplaySceneManager.GetSceneData();
        string currentSceneId = m_interactuableManager.mGameplaySceneManager.GetCurrentSceneID();
        InteractuableManager.Interactuable interactuable = null;
        SceneDataSO.CinematicGlobalnfo sceneCinematicData =
            sceneDataSO.GetSingleCinematicGlobalInfo(currentSceneId, id);

        if (sceneCinematicData != null)
            interactuable = GenerateInteractuable(id, sceneCinematicData);

        return interactuable;
    }
}
