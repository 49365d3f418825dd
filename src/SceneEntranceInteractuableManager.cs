/*
 * Builds the interactable for a scene entrance. It asks the scene data for the door connector that
 * matches the current scene ID and the given ID. If one is found it wraps it with
 * GenerateInteractuable, and it returns null when there is no match.
 */
using UnityEngine;

public class SceneEntranceInteractuableManager : InteractuableType
{
    public override InteractuableManager.Interactuable GetInteractuable(string id)
    {
        var sceneData = m_interactuableManager.mGameplaySceneManager.GetSceneData();
        var curr_id = m_interactuableManager.mGameplaySceneManager.GetCurrentSceneID();
        InteractuableManager.Interactuable interactuable = null;

        var connector = sceneData.GetDoorConnector(curr_id, id);

        if (connector != null)
        {
            interactuable = GenerateInteractuable(id, connector);
        }

        return interactuable;
    }
}
