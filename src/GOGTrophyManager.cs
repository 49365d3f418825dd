/*
 * Unlocks and resets achievements through the GOG Galaxy API, using names looked up from the
 * scene's trophy definitions. CreateInstance attaches one component to the GogGalaxyManager's
 * GameObject. While that component is enabled, it holds three Galaxy listeners that log retrieval,
 * unlock and store results. Initialize must receive the scene data before UnlockTrophy is called,
 * because the name lookup reads it. Unlock status and the user name are not queried from Galaxy.
 */
using UnityEngine;

using Galaxy.Api;
using Helpers;

public class GOGTrophyManager : MonoBehaviour, ITrophyManager
{
    private SceneDataSO m_sceneData;

    #region GOG listeners

    private UserStatsAndAchievementsRetrieveListener achievementRetrieveListener;
    private AchievementChangeListener achievementChangeListener;
    private StatsAndAchievementsStoreListener achievementStoreListener;

    #endregion

    protected static GOGTrophyManager m_instance;
    /// <summary>
    /// Returns the cached component and adds it to the Galaxy manager's GameObject on the first
    /// call. Unity's overloaded == treats a destroyed component as null, so a later call after
    /// destruction adds a new one.
    /// </summary>
    public static GOGTrophyManager CreateInstance()
    {
        if (m_instance == null)
        {
            Debug.Log("Creando Intancia GOGTrophyManager");
            m_instance = GogGalaxyManager.Instance.gameObject.AddComponent<GOGTrophyManager>();
        }
        return m_instance;
    }


    private void OnEnable()
    {
        Debug.Log("Iniciando OnEnable()");
       
        // Listeners exist only while the component is enabled. OnDisable disposes them and resets
        // the fields, so re-enabling creates fresh ones.
        ListenersInit();
    }

    private void OnDisable()
    {
        Debug.Log("Iniciando OnDisable()");
        ListenersDispose();
    }

    
    private void ListenersInit()
    {
        Listener.Create(ref achievementRetrieveListener);
        Listener.Create(ref achievementChangeListener);
        Listener.Create(ref achievementStoreListener);
    }
    
    private void ListenersDispose()
    {
        Listener.Dispose(ref achievementStoreListener);
        Listener.Dispose(ref achievementRetrieveListener);
        Listener.Dispose(ref achievementChangeListener);
    }

    private class UserStatsAndAchievementsRetrieveListener : GlobalUserStatsAndAchievementsRetrieveListener
    {
        public bool retrieved;

        public override void OnUserStatsAndAchievementsRetrieveSuccess(GalaxyID userID)
        {
            retrieved = true;
            Debug.Log($"User {userID} stats and achievements retrieved");
        }

        public override void OnUserStatsAndAchievementsRetrieveFailure(GalaxyID userID,
            IUserStatsAndAchievementsRetrieveListener.FailureReason failureReason)
        {
            retrieved = false;
            Debug.LogWarning(
                $"User {userID} stats and achievements could not be retrieved, for reason {failureReason}");
        }
    }

    private class StatsAndAchievementsStoreListener : GlobalStatsAndAchievementsStoreListener
    {
        public override void OnUserStatsAndAchievementsStoreFailure(
            IStatsAndAchievementsStoreListener.FailureReason failureReason)
        {
            Debug.LogWarning($"OnUserStatsAndAchievementsStoreFailure: {failureReason}");
        }

        public override void OnUserStatsAndAchievementsStoreSuccess()
        {
            Debug.Log($"OnUserStatsAndAchievementsStoreSuccess");
        }
    }

    private class AchievementChangeListener : GlobalAchievementChangeListener
    {
        public override void OnAchievementUnlocked(string name)
        {
            Debug.Log($"Achievement \"{name}\" unlocked");
        }
    }

    public void SetAchievement(string apiKey)
    {

        // Requests the user's stats and achievements first. The result arrives later through the
        // retrieve listener, and the set and store calls below do not wait for it.
        GalaxyInstance.Stats().RequestUserStatsAndAchievements();

        Debug.Log($"Trying to unlock achievement {apiKey}");

        try
        {
            GalaxyInstance.Stats().SetAchievement(apiKey);
            // Setting the achievement only changes local state. StoreStatsAndAchievements commits
            // it, and the outcome is reported to the store listener.
            GalaxyInstance.Stats().StoreStatsAndAchievements();
        }
        catch (GalaxyInstance.Error error)
        {
            Debug.LogWarning($"Achievement {apiKey} could not be unlocked for reason: {error}");
        }
    }


    public void ResetStatsAndAchievements()
    {
        Debug.Log($"Trying to reset user stats and achievements");

        try
        {
            GalaxyInstance.Stats().ResetStatsAndAchievements();
            Debug.Log($"User stats and achievements reset");
        }
        catch (GalaxyInstance.Error error)
        {
            Debug.LogWarning($"Could not get reset user stats and achievements for reason: {error}");
        }

    }

    public void Initialize(SceneDataSO sceneData)
    {
        m_sceneData = sceneData;
        var x = GogGalaxyManager.Instance;   
    }

    public void UnlockTrophy(TrophiesSO.TrophyDefinition id)
    {
        // Unity's bool conversion also treats a destroyed manager as absent.
        if (!GogGalaxyManager.Instance)
        {
            Debug.Log("GOG manager not initialized");
            return;            
        }
        
        var trophyName = m_sceneData.trophiesSO.GetTrophyName(id);
        // A trophy id with no name in the scene's trophy definitions is skipped silently.
        if (string.IsNullOrEmpty(trophyName))
        {
            return;
        }
        if (GogGalaxyManager.Instance == null)
        {
            Debug.Log("GOG manager - user data cant be retrieved");
            return;
        }
        SetAchievement(trophyName);
    }

    public bool IsTrophyUnlocked(TrophiesSO.TrophyDefinition id)
    {
        // Always reports the trophy as not unlocked, whatever the Galaxy state.
        return false;
    }

    public void ResetTrophy(TrophiesSO.TrophyDefinition id)
    {
        
    }

    public void ResetAllTrophies(bool trophiesToo = true)
    {
        // trophiesToo is ignored, so stats and achievements are always reset together.
        ResetStatsAndAchievements();
    }

    public string GetUserName()
    {
        // Returns the literal text "null", not a null reference.
        return "null";
    }
}
