/*
 * Turns gameplay trophy events into unlock calls on a platform ITrophyManager backend.
 * SetupManager must run first: it stores the scene data, registers the static instance and creates
 * and initializes the backend. Before that, GetInstance returns null and any backend call throws a
 * NullReferenceException. Events arrive as Packets in ManageInputPackage, which either unlocks at
 * once or runs a check against UserDataManager values such as save count, medicine use, played
 * time or master keys. Separate entry points handle enemy-kill counts and archive tab completion.
 * When testing features are enabled, F11 toggles a debug GUI that calls the backend directly.
 */
using System;
using System.Collections.Generic;
using Rewired;
using Sirenix.OdinInspector;
using UnityEngine;

public class TrophyManager : MonoBehaviour
{
    /// <summary>
    /// Inspector-tunable thresholds. The two kill counts are matched for exact equality in
    /// CheckEnemiesKilled, while MasterKeyTrophyCount and ReliefTrophyCount are compared with &gt;=
    /// in AddCountToTrophy.
    /// </summary>
    public int KillerTrophyEnemyCount = 20;
    public int serialKillerTrophyEnemyCount = 40;
    public float AnxietyTrophyHours = 4f;
    public int ReliefTrophyCount = 5;
    public int MasterKeyTrophyCount = 4;

    public class Packet
    {
        public TrophiesSO.TrophyDefinition trophy;
    }

    private SceneDataSO m_sceneData;
    /// <summary>
    /// Static, so there is one shared reference; whichever component last called SetupManager is
    /// the one GetInstance returns.
    /// </summary>
    private static TrophyManager m_instance;
    private ITrophyManager m_platformTrophyManager;
    
    public void SetupManager(SceneDataSO sceneData)
    {
        m_sceneData = sceneData;
        m_instance = this;
        m_platformTrophyManager = GOGTrophyManager.CreateInstance();
        m_platformTrophyManager.Initialize(sceneData);
    }

    public static TrophyManager GetInstance()
    {
        return m_instance;
    }

    private bool m_debugTrophiesGUI = false;
    
    /// <summary>
    /// Only the testing-features flag lets F11 flip m_debugTrophiesGUI, which OnGUI reads every
    /// frame.
    /// </summary>
    private void Update()
    {
        if (!GameplaySceneManager.testingFeaturesEnabled) return;

        if (Input.GetKeyDown(KeyCode.F11))
        {
            m_debugTrophiesGUI = !m_debugTrophiesGUI;
        }
    }

    /// <summary>
    /// Most trophies unlock as soon as their packet arrives. UNTOUCHABLE, ANXIETY and AMNESIA first
    /// run a condition check, and MASTER_KEY adds to a counter. KILLER and LOVE, DEDICATION,
    /// REDEMPTION and SUFFERING are unlocked by CheckEnemiesKilled and CheckLetterTrophy instead,
    /// so their packets do nothing here. Packets for SERIAL_KILLER_TROPHY and TORMENTED_SOULS fall
    /// to default and are ignored.
    /// </summary>
    public  void ManageInputPackage(Packet packet)
    {
        switch (packet.trophy)
        {
            case TrophiesSO.TrophyDefinition.SISTERS_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.NOSTALGIA_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.REMORSE_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.UNTOUCHABLE_TROPHY:
                CheckMedicineUsed();
                break;
            case TrophiesSO.TrophyDefinition.DEATH_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.JOURNEY_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.MASTER_KEY_TROPHY:
                // A master-key packet records one more key rather than unlocking; the unlock waits
                // until the stored total reaches MasterKeyTrophyCount.
                AddCountToTrophy(TrophiesSO.TrophyDefinition.MASTER_KEY_TROPHY, 1);
                break;
            case TrophiesSO.TrophyDefinition.ESCAPE_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.LOOP_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.ANXIETY_TROPHY:
                CheckGameTime();
                break;
            case TrophiesSO.TrophyDefinition.AMNESIA_TROPHY:
                CheckSaveCount();
                break;
            case TrophiesSO.TrophyDefinition.REGISTRY_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.ELECTRICITY_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.REMEMBRANCE_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.SACRIFICE_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.MIND_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.SURGERY_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.WATER_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.FRUSTRATION_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.OBSESSION_TROPHY:
                UnlockTrophy(packet.trophy);
                break;
            case TrophiesSO.TrophyDefinition.EXORCISM_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.SURVIVOR_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.LOVE_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.DEDICATION_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.REDEMPTION_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.SUFFERING_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.KILLER_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.CRUCIFIXION_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.GUNSMITH_TROPHY:
                break;
            case TrophiesSO.TrophyDefinition.RELIEF_TROPHY:
                break;
            default:
                break;
        }
       
    }
    /// <summary>
    /// Asks the backend first, so an already unlocked trophy is only logged, not unlocked again.
    /// Any exception from the backend is caught and logged, so callers keep running.
    /// </summary>
    public void UnlockTrophy(TrophiesSO.TrophyDefinition newTrophy)
    {
        try
        {
            if (!m_platformTrophyManager.IsTrophyUnlocked(newTrophy))
            {
                m_platformTrophyManager.UnlockTrophy(newTrophy);
            }
            else
            {
                Debug.Log("trophy already unlocked");
            }
        }
        catch (Exception)
        {
            Debug.Log("Error on trophy unlock: " + newTrophy);
        }
    }

    /// <summary>
    /// Only MASTER_KEY_TROPHY and RELIEF_TROPHY have cases; other trophies do nothing. Each case
    /// passes 1 to the UserDataManager setter and then compares the stored total. With
    /// MasterKeyTrophyCount 4, totals 1 to 3 only log progress. At 4 and above the unlock is
    /// attempted, and UnlockTrophy logs "already unlocked" on repeats.
    /// </summary>
    public  void AddCountToTrophy(TrophiesSO.TrophyDefinition trophy, int count)
    {
        switch (trophy)
        {
            case TrophiesSO.TrophyDefinition.MASTER_KEY_TROPHY:
                UserDataManager.Instance.SetMasterKeyUnlocked(1);
                var masterKeysUnlocked = UserDataManager.Instance.GetMasterKeysUnlocked();
                if (masterKeysUnlocked >= MasterKeyTrophyCount)
                {
                    Debug.Log("ALL MASTER KEYS UNLOCKED; GETTING TROPHY!!");
                    UnlockTrophy(TrophiesSO.TrophyDefinition.MASTER_KEY_TROPHY);
                }
                else
                {
                    Debug.Log("Not all master keys ready yet, you have " + masterKeysUnlocked);
                }
                break;

            case TrophiesSO.TrophyDefinition.RELIEF_TROPHY:
                UserDataManager.Instance.SetMedicalKitsFounded(1);
                if (UserDataManager.Instance.GetMedicalKitsFounded() >= ReliefTrophyCount)
                {
                    UnlockTrophy(TrophiesSO.TrophyDefinition.RELIEF_TROPHY);
                }
                break;
        }
    }

    /// <summary>
    /// Dereferences m_instance, so it throws if SetupManager has not run.
    /// </summary>
    public static ITrophyManager GetInstanceManager()
    {
        return m_instance.m_platformTrophyManager;
    }
    
    /// <summary>
    /// Unlocks only when the save count is exactly 0. It calls the backend directly, so there is no
    /// already-unlocked check and backend exceptions are not caught here.
    /// </summary>
    public  void CheckSaveCount()
    {
        if (UserDataManager.Instance.GetSaveCount() == 0)
        {
            Debug.Log("AMNESIA TROPHY UNLOCKED!");

            m_platformTrophyManager.UnlockTrophy(TrophiesSO.TrophyDefinition.AMNESIA_TROPHY);
        }
        else
        {
            Debug.Log("Save detected... can't get amnesia trophy");
        }
    }
    
    /// <summary>
    /// GetMedicineUsed returning false means no medicine was used, which unlocks UNTOUCHABLE
    /// directly on the backend.
    /// </summary>
    public  void CheckMedicineUsed()
    {
        var result = UserDataManager.Instance.GetMedicineUsed();
        if(!result)
        {
            Debug.Log("UNTOUCHABLE TROPHY UNLOCKED!!!");
            m_platformTrophyManager.UnlockTrophy(TrophiesSO.TrophyDefinition.UNTOUCHABLE_TROPHY);
        }
        else
        {
            Debug.Log("Nope, you used health so no UNTOUCHABLE TROPHY for you");
        }
    }

    /// <summary>
    /// Played time is treated as seconds: dividing by 60 gives minutes and by 3600 gives hours. For
    /// example, 12600 seconds is 3.5 hours, which is under the default 4, so the trophy unlocks;
    /// 14400 seconds is exactly 4 and does not. When the time is too long, nothing is logged.
    /// </summary>
    private void CheckGameTime()
    {
        double result = UserDataManager.Instance.GetPlayedTime();
        Debug.Log("game time in minutes: " + result/60d);
        
        var inHours = result / 3600d;
        if (inHours < AnxietyTrophyHours)
        {
            Debug.Log("Time below trophy!!... unlocking");
            UnlockTrophy(TrophiesSO.TrophyDefinition.ANXIETY_TROPHY);
        }
    }

    /// <summary>
    /// Only a count exactly equal to a threshold unlocks. With the defaults, 20 unlocks KILLER, 21
    /// to 39 unlock nothing, and 40 unlocks SERIAL_KILLER.
    /// </summary>
    public void CheckEnemiesKilled(int enemiesKilled)
    {
        Debug.Log("trophy manager - enemies killed: " + enemiesKilled);
        if(enemiesKilled == KillerTrophyEnemyCount )
        {
            UnlockTrophy(TrophiesSO.TrophyDefinition.KILLER_TROPHY);
        }
        if (enemiesKilled == serialKillerTrophyEnemyCount )
        {
            UnlockTrophy(TrophiesSO.TrophyDefinition.SERIAL_KILLER_TROPHY);
        }
    }

    public void CheckMedicinesUsed()
    {
    }

    /// <summary>
    /// Counts the available tabs and continues only if every tab is available; an empty list also
    /// passes, since 0 equals 0. Four archive ids each record the archive in UserDataManager and
    /// map to LOVE, DEDICATION, REDEMPTION and SUFFERING; any other id does nothing.
    /// </summary>
    public void CheckLetterTrophy(String itemBaseId, List<ItemObservationBase.TabsPositions> TabsDefinition)
    {
        int i = 0;
        for (int j = 0; j < TabsDefinition.Count; j++){
            if          (TabsDefinition[j].isAvailable)
                i++;
        }

        if (i == TabsDefinition.Count) {

            if (itemBaseId == "Archive_Maria") {
                UserDataManager.UnlockedArchive(itemBaseId);
                UnlockTrophy(TrophiesSO.TrophyDefinition.LOVE_TROPHY);
            }
            if (itemBaseId == "Archive_William") {
                UserDataManager.UnlockedArchive(itemBaseId);
                UnlockTrophy(TrophiesSO.TrophyDefinition.DEDICATION_TROPHY);
            }
            if (itemBaseId == "Archive_Bertran") {
                UserDataManager.UnlockedArchive(itemBaseId);
                UnlockTrophy(TrophiesSO.TrophyDefinition.REDEMPTION_TROPHY);
            }
            if (itemBaseId == "Archive_Anna") {
                UserDataManager.UnlockedArchive(itemBaseId);
                // Goes to the backend directly rather than through UnlockTrophy, so Anna's archive
                // skips the already-unlocked check and the exception catch.
                GetInstanceManager().UnlockTrophy(TrophiesSO.TrophyDefinition.SUFFERING_TROPHY);
            }
        }
    }

    /// <summary>
    /// Draws the debug panel only while toggled on. The buttons log the backend user name, run the
    /// play-time check, reset all trophies, and query ANXIETY status without using the result.
    /// </summary>
    private void OnGUI()
    {
        if (!m_debugTrophiesGUI) return;

        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        
        if (GUILayout.Button("Test Name!"))
        {
            Debug.Log(m_platformTrophyManager.GetUserName());
        }

        if (GUILayout.Button("Unlock!!!"))
        {
            CheckGameTime();
        }
        
        if (GUILayout.Button("ResetTrophies"))
        {
            m_platformTrophyManager.ResetAllTrophies(true);
        }

        if (GUILayout.Button("Status!!!"))
        {
            m_platformTrophyManager.IsTrophyUnlocked(TrophiesSO.TrophyDefinition.ANXIETY_TROPHY);
        }
        
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
}
