/*
 * Trophy manager that talks to no platform: it only logs calls, reports every trophy as unlocked
 * and returns a fixed user name.
 */
using UnityEngine;

public class DummyPlatformTrophyManager : MonoBehaviour, ITrophyManager
{
    public string GetUserName()
    {
        return "DummyName";
    }

    /// <summary>
    /// Ignores the scene data, so the other methods need nothing to run first.
    /// </summary>
    public void Initialize(SceneDataSO sceneData)
    {
        Debug.Log("Initialize dummy trophy manager");
    }

    public bool IsTrophyUnlocked(TrophiesSO.TrophyDefinition id)
    {
        return true;
    }

    public void ResetAllTrophies(bool trophiesToo = true)
    {
        Debug.Log("dummy - reset all trophies");
    }

    public void ResetTrophy(TrophiesSO.TrophyDefinition id)
    {
        Debug.Log("dummy - reset single trophy");
    }

    public void UnlockTrophy(TrophiesSO.TrophyDefinition id)
    {
        Debug.Log("dummy - unlock trophy");
    }
}
