/*
 * Coordinates a scene's enemies. It wires shared manager references once, then on each scene entry
 * picks or creates a SingleSceneEnemyManager and restores each enemy from saved stats and scene
 * configuration. It also starts the wave manager, registers the hazard phantasm, and signals
 * readiness to every enemy. Runtime requests arrive as packets or direct calls and are routed to
 * the phantasm, the wave manager, music, camera or player. Defeats are broadcast to puzzles only
 * after scene setup has finished.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class EnemiesManager : TormentedManager
{
    #region Events related

    /// <summary>
    /// Broadcast to every puzzle through the flow director when an enemy is defeated, carrying that
    /// enemy's stats.
    /// </summary>
    public class EnemiesManagerActionPacket
    {
        public enum ActionType
        {
            OnEnemyDefeated,

        }

        public ActionType actionType;
        public EnemyStats lastKilledEnemyStats;
    }

    #endregion Events related

    #region Initialization related

    GameplayCameraManager m_gameplayCameraManager;

    SingleSceneEnemyManager m_singleSceneEnemyManager;

    UserDataManager m_userDataManager;

    [SerializeField]
    private EnemyWaveManager m_enemyWavemanager;

    MusicLooper m_musicManager;


    SceneDataSO m_sceneDataSO;

    IGameplaySceneManager m_gameplaySceneManager;

    PlayerMovementManager m_playerManager;

    public HazardPhantasm hazardPhantasm;

    /// <summary>
    /// Set only at the end of OnSceneEnter and cleared at its start, so defeats reported during
    /// scene setup are ignored.
    /// </summary>
    private bool m_managerReady;

    private void OnDestroy()
    {
        // The phantasm lives on its own GameObject, so it is destroyed explicitly along with this
        // manager.
        if (hazardPhantasm)
        {
            Destroy(hazardPhantasm.gameObject);
        }

        m_enemyWavemanager = null;
        m_managerRefs = null;
        hazardPhantasm = null;
        m_playerManager = null;
        m_gameplaySceneManager = null;
        m_sceneDataSO = null;
        m_musicManager = null;
        m_userDataManager = null;
        m_userDataManager = null;
        m_singleSceneEnemyManager = null;
        m_gameplayCameraManager = null;
    }

    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        // The wave manager and phantasm are set up here once, while per-scene state is built in
        // OnSceneEnter.
        base.InitialSetup(managerRefs);
        m_gameplayCameraManager = managerRefs.cameraManager;
        m_musicManager = managerRefs.musicManager;
        m_userDataManager = managerRefs.userDataManager;
        m_sceneDataSO = managerRefs.gameplaySceneManager.GetSceneData();
        m_gameplaySceneManager = managerRefs.gameplaySceneManager;
        m_playerManager = managerRefs.characterManager;
        m_enemyWavemanager.InitialSetup(this, m_userDataManager, m_gameplaySceneManager);
        hazardPhantasm.InitialSetup(managerRefs);
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        m_managerReady = false;

        // A scene may provide its own enemy manager; otherwise one is added to this GameObject so
        // the rest of the flow always has one.
        var singleSceneEnemyManager = m_managerRefs.sceneRequiredComponents.SingleSceneEnemyManager;
        if (singleSceneEnemyManager != null)
        {
            m_singleSceneEnemyManager = singleSceneEnemyManager;
        }
        else
        {
            m_singleSceneEnemyManager = gameObject.AddComponent<SingleSceneEnemyManager>();
        }

        m_singleSceneEnemyManager.Setup(this);

        // Runs before the phantasm is added, so the restore pass covers the enemies the scene
        // manager reports at this point.
        InitializeEnemies();

        m_enemyWavemanager.OnSceneEnter(m_singleSceneEnemyManager);

        hazardPhantasm.OnSceneEnter();
        m_singleSceneEnemyManager.AddSingleEnemy(hazardPhantasm.GetComponent<EnemyBrain>());

        var enemiesArrayOnScene = GetEnemiesArray();
        // With no enemy array the method returns here, leaving m_managerReady false and not
        // invoking the callback.
        if (enemiesArrayOnScene == null)
            return;

        foreach (var enemy in enemiesArrayOnScene)
        {
            enemy.ManagerSignal_OnManagerReady();
        }

        m_managerReady = true;

        onManagerReady?.Invoke(true);
    }

    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        // Removes the component whichever way it was obtained, so GetEnemiesArray and
        // GetActiveEnemies return null until the next scene entry.
        Destroy(m_singleSceneEnemyManager);
        m_singleSceneEnemyManager = null;
        m_enemyWavemanager.OnSceneExit();
        hazardPhantasm.OnSceneExit();
        onManagerReady?.Invoke(true);

    }

    #endregion Initialization related

    #region Enemies General

    public EnemyBrain[] GetEnemiesArray()
    {
        // Null before the first scene entry or after a scene exit.
        return m_singleSceneEnemyManager?.GetEnemiesOnScene();
    }

    public List<EnemyBrain> GetActiveEnemies()
    {
        return m_singleSceneEnemyManager?.GetActiveEnemies();
    }

    public void RemoveEnemyFromList(GameObject enemy)
    {
    }

    #endregion Enemies General

    #region Camera

    public void GoToMonsterKillerCamera(Cinemachine.CinemachineVirtualCamera camera)
    {
        m_gameplayCameraManager.MoveToCamera(camera, null);
    }

    #endregion Camera

    #region Enemies playing combat Music
    private void TrackEnemiesFighting()
    {



    }

    public void RequestCombatMusicStart()
    {
        // The cached music manager is fetched again from the shared references if it was never
        // set, so a late-assigned manager is still found.
        if (m_musicManager == null)
        {
            m_musicManager = m_managerRefs.musicManager;
        }

        if (m_musicManager != null)
        {
            m_musicManager.ChangeToBattleMusic();
            return;
        }

        Debug.LogWarning("music manager not founded");
    }

    public void RequesCombatMusicStop()
    {
        // Same lazy lookup as the start request; logs a warning when no music manager exists.
        if (m_musicManager == null)
        {
            m_musicManager = m_managerRefs.musicManager;
        }

        if (m_musicManager != null)
        {
            m_musicManager.ChangeToNormalMusic();
            return;
        }

        Debug.LogWarning("music manager not founded");
    }



    #endregion Enemies playing combat Music

    public void PauseEnemies()
    {
        // Uses Unity's object truth test, so a destroyed or absent scene manager is skipped while
        // the phantasm is still paused.
        if (m_singleSceneEnemyManager)
            m_singleSceneEnemyManager.PauseEnemies(true);

        hazardPhantasm.Pause();
    }

    public void UnPauseEnemies()
    {
        if (m_singleSceneEnemyManager)
            m_singleSceneEnemyManager.PauseEnemies(false);
        hazardPhantasm.UnPause();
    }

    public void RequestPlayerGrabbed(Transform target, EnemyIndex enemyIndex, Action onGrabRelease)
    {
        // The enum value is passed as an int, so Phantasm is 0 through WallMonster as 4.
        m_playerManager.GrabPlayer(target, (int)enemyIndex, onGrabRelease);
    }

    void InitializeEnemies()
    {
        var enemiesArray = GetEnemiesArray();
        if (enemiesArray == null)
            return;

        foreach (var enemy in enemiesArray)
        {
            // Null entries and enemies whose type id has no scene configuration are skipped and
            // are not restored.
            if (enemy == null)
                continue;

            var configEnemy = m_sceneDataSO.GetEnemyData(enemy.GetEnemyTypeID());
            if (configEnemy == null)
            {
                Debug.LogError("Enemy of type: " + enemy.GetEnemyTypeID() + " Not found on enemies definition, enemy don't will be save");
                continue;
            }

            var currEnemyUID = enemy.GetEnemyUID();
            // Saved stats are looked up by the enemy's UID and handed to the enemy together with
            // its configuration and the user data manager.
            EnemySaveData enemyData = m_userDataManager.GetEnemyStats(currEnemyUID);

            enemy.ManagerSignal_Initialize(enemyData, configEnemy, m_userDataManager);
        }

    }

    private void SaveRuntimeEnemiesData()
    {
        if (GetEnemiesArray() == null)
        {
            Debug.LogWarning("Not saving, enemies array null");
            return;
        }


        foreach (var enemy in GetEnemiesArray())
        {
            if (enemy == null)
            {
                Debug.LogWarning("Prevented to save a null enemy");
                continue;
            }
            // Enemies that return no save data are left out of the save.
            var enemysaveData = enemy.GetEnemySaveData();
            if (enemysaveData != null)
                m_userDataManager.SaveEnemy(enemysaveData);
        }
    }

    public void SaveSceneEnemies()
    {
        // Does nothing outside a scene; otherwise it writes each enemy's data, then persists the
        // user data with Save.
        if (m_singleSceneEnemyManager)
        {
            SaveRuntimeEnemiesData();
            m_userDataManager.Save();
        }
    }

    public void SetWave(int waveNumber, bool waveState, bool setNow = true)
    {
        m_enemyWavemanager.ForceSetWave(waveNumber, waveState, setNow);
    }

    public void OnEnemyDefeated(EnemyStats enemyStats)
    {
        if (!m_managerReady)
            return;

        var packet = new EnemiesManagerActionPacket()
        {
            actionType = EnemiesManagerActionPacket.ActionType.OnEnemyDefeated,
            lastKilledEnemyStats = enemyStats
        };

        // Every puzzle receives the same packet and decides for itself whether the defeat matters.
        m_managerRefs.flowDirectorManager.TriggerGameActionOnAllPuzzles(packet);

    }


    /// <summary>
    /// Order matters: the numeric values are what RequestPlayerGrabbed passes on.
    /// </summary>
    public enum EnemyIndex
    {
        Phantasm,
        Slasher,
        Spitter,
        WheelMonster,
        WallMonster
    }

    public class EnemyManagerPacket : TSManagerPacket
    {
    }

    public class GhostStatusPacket : EnemyManagerPacket
    {
        public bool ghostOn;
    }

    public class GhostControlPacket : EnemyManagerPacket
    {
        public bool turnOn;
        public Transform location;
    }

    public class SetWavePacket : EnemyManagerPacket
    {
        public bool setNow;

        public int waveNumber;
        public bool stateToSet;

    }

    public void SendPacket(EnemyManagerPacket packet)
    {
        // Ghost control goes to the phantasm and wave packets become SetWave calls; any other
        // packet type is ignored.
        if (packet is GhostControlPacket controlPacket)
        {
            hazardPhantasm.PacketFromGame(controlPacket);
        }
        else
        if (packet is SetWavePacket waveSetPacket)
        {
            SetWave(waveSetPacket.waveNumber, waveSetPacket.stateToSet, waveSetPacket.setNow);
        }
    }

    public object SendPacketSync(EnemyManagerPacket packet)
    {
        Debug.Log("enemies manager - sendpacketsync");
        // Fills the caller's status packet in place with whether the phantasm is active and
        // enabled, and returns it; any other packet type returns null.
        if (packet is GhostStatusPacket ghostPacket)
        {
            ghostPacket.ghostOn = hazardPhantasm.isActiveAndEnabled;
            Debug.Log("enemies manager - send packet with response: " + ghostPacket.ghostOn);
            return ghostPacket;
        }

        Debug.Log("send packet sync null");
        return null;
    }

}
