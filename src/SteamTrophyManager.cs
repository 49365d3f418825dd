/*
 * Unlocks, checks and resets Steam achievements, using names looked up from the scene's trophy
 * definitions. Initialize stores the scene data and registers a callback for achievement-stored
 * events. Every other method returns early while SteamManager reports Steam as not initialized.
 * Unlocking skips trophies that are already unlocked, sets the achievement and then calls
 * StoreStats to upload it.
 */
using System;
using UnityEngine;
using Steamworks;

public class SteamTrophyManager : MonoBehaviour, ITrophyManager
{

    private SceneDataSO m_sceneData;
    /// <summary>
    /// Set in Initialize, then cleared after the first stored event and on destroy.
    /// </summary>
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    public void Initialize(SceneDataSO sceneData)
    {
        m_sceneData = sceneData;
        var steamInit = SteamManager.Initialized;
        m_UserAchievementStored =Callback<UserAchievementStored_t>.Create(OnAchievementStored);
    }

    public void UnlockTrophy(TrophiesSO.TrophyDefinition id)
    {
        if (!SteamManager.Initialized)
        {
            Debug.Log("Steama manager not initialized");
            return;
        }
        if (IsTrophyUnlocked(id))
        {
            Debug.Log("already unlocked");
            return;
        }

        // A trophy id with no name yields null, and then nothing happens.
        if (m_sceneData.trophiesSO.GetTrophyName(id )!= null)
        {
            Debug.Log("trophy founded... trying to unlock");
            var ahName = m_sceneData.trophiesSO.GetTrophyName(id);
            Debug.Log("ahName: " + ahName);
            
            var isSet = SteamUserStats.SetAchievement(ahName);
            if (isSet)
            {
                Debug.Log("ACHIEVEMENT SET!!");
                // SetAchievement only changes local state. StoreStats sends it, and the result
                // arrives through OnAchievementStored.
                SteamUserStats.StoreStats();
            }
            else
            {
                Debug.Log("Something went wrong... Couldn't store achievement");
            }
        }

    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        Debug.Log("ACHIEVEMENT STORED!!");
        m_UserAchievementStored = null;
    }

    public bool IsTrophyUnlocked(TrophiesSO.TrophyDefinition id)
    {
        if (!SteamManager.Initialized)
        {
            return false;

        }

        Boolean getAchiev;
        var ahName = m_sceneData.trophiesSO.GetTrophyName(id);
        if (ahName != null)
        {
            // Reads the unlocked flag into getAchiev and logs it on every call.
            SteamUserStats.GetAchievement(ahName, out getAchiev);
            Debug.Log(getAchiev);
            return getAchiev;
        }


        return false;
    }

    public void ResetTrophy(TrophiesSO.TrophyDefinition id)
    {
        if (!SteamManager.Initialized) return;
        var ahName = m_sceneData.trophiesSO.GetTrophyName(id);
        if (ahName != null)
        {
            SteamUserStats.ClearAchievement(ahName);
        }
        else
        {
            Debug.LogWarning("trophy not founded... can't clear");
        }
    }

    public void ResetAllTrophies(bool trophiesToo = true)
    {
        if (!SteamManager.Initialized) return;
        // trophiesToo is passed to Steam as the flag that also resets achievements; false resets
        // only the stats.
        SteamUserStats.ResetAllStats(trophiesToo);
    }

    public string GetUserName()
    {
        if (!SteamManager.Initialized)
        {
            Debug.LogError("steam not initialized");
            return "no name";
        }
        return SteamFriends.GetPersonaName();
    }
    void OnDestroy()
    {
       
        m_UserAchievementStored = null;
    }
}
