/*
 * Tracks the EnemyBrain objects of the active scene and decides when combat music starts and
 * stops. Setup collects every enemy under the scene's root objects and subscribes to each one's
 * combat start and end events; enemies added later go through the same initialization. A combat
 * start adds the enemy to m_enemiesOnCombat, and a combat end reports the defeat and stops the
 * music once that list is empty. Camera and music requests are forwarded to EnemiesManager, and
 * PauseEnemies pauses or unpauses every registered enemy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class SingleSceneEnemyManager : MonoBehaviour
{
    protected EnemiesManager m_enemiesManager;

    /// <summary>
    /// Every registered enemy, alive or dead; null before RegisterEnemies runs and after OnDestroy.
    /// </summary>
    List<EnemyBrain> sceneEnemies;

    private List<EnemyBrain> m_enemiesOnCombat;
    /// <summary>
    /// True from the first combat start until the combat list empties; gates the request to start
    /// music.
    /// </summary>
    private bool m_enemiesFighting;

    public void Setup(EnemiesManager enemiesManager)
    {
        m_enemiesManager = enemiesManager;
        m_enemiesOnCombat = new List<EnemyBrain>();
        m_enemiesFighting = false;
        RegisterEnemies();
    }
    public void RegisterEnemies()
    {
        sceneEnemies = new List<EnemyBrain>();

        Scene activeScene = SceneManager.GetActiveScene();
        GameObject[] rootObjects = activeScene.GetRootGameObjects();
        foreach (GameObject rootObject in rootObjects)

        {
            // The true argument includes inactive objects, so disabled enemies are registered too.
            EnemyBrain[] ecs = rootObject.transform.GetComponentsInChildren<EnemyBrain>(true);
            sceneEnemies.AddRange(ecs);
        }
        foreach (EnemyBrain ec in sceneEnemies)
        {
            if (ec == null)
            {
                Debug.LogError("Enemy null, please check you added the enemy to the array");
                continue;
            }
            InitializeEnemy(ec);
        }
    }

    public void AddSingleEnemy(EnemyBrain enemyBrain)
    {
        sceneEnemies.Add(enemyBrain);
        InitializeEnemy(enemyBrain);
    }

    private void InitializeEnemy(EnemyBrain ec)
    {
        ec.Setup(this);
        ec.OnCombatStarted += OnCombatStarted;
        ec.OnCombatEnded += OnEnemyDefeated;
    }

    public void GoToMonsterKillerCamera(Cinemachine.CinemachineVirtualCamera camera)
    {
        m_enemiesManager.GoToMonsterKillerCamera(camera);
    }
    public EnemyBrain[] GetEnemiesOnScene()
    {
        return sceneEnemies.ToArray();
    }

    /// <summary>
    /// Leaves out destroyed, inactive or disabled, and dead enemies.
    /// </summary>
    public List<EnemyBrain> GetActiveEnemies()
    {
        List<EnemyBrain> activeEnemies = new List<EnemyBrain>();
        foreach (EnemyBrain enemyBrain in sceneEnemies)
        {
            if (enemyBrain && enemyBrain.isActiveAndEnabled && !enemyBrain.IsDead())
            {
                activeEnemies.Add(enemyBrain);
            }
        }
        return activeEnemies;
    }

    private void SetNewEnemyInCombat(EnemyBrain enemy)
    {
        m_enemiesOnCombat.Add(enemy);
    }

    private void RemoveEnemyInCombat(EnemyBrain enemy)
    {
        m_enemiesOnCombat.Remove(enemy);
    }

    /// <summary>
    /// Music is requested only when going from no fight to fight, and not for an enemy with
    /// dontStartMusic, though that enemy still marks the fight as started. The same enemy is never
    /// listed twice.
    /// </summary>
    public void OnCombatStarted(EnemyBrain enemyOnCombat)
    {
        if (!m_enemiesFighting)
        {
            m_enemiesFighting = true;
            if (!enemyOnCombat.dontStartMusic)
            {
                m_enemiesManager.RequestCombatMusicStart();
            }
        }

        if (!m_enemiesOnCombat.Contains(enemyOnCombat))
        {
            SetNewEnemyInCombat(enemyOnCombat);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// The defeat is reported even for an enemy that is not in the list. With A and B fighting, A
    /// ending leaves one entry; B ending empties the list, stops the music and resets the flag, so
    /// the next combat start requests music again.
    /// </summary>
    public void OnEnemyDefeated(EnemyBrain enemyOnCombat)
    {
        m_enemiesManager.OnEnemyDefeated(enemyOnCombat.GetEnemyStats());

        if (m_enemiesOnCombat.Contains(enemyOnCombat))
        {
            RemoveEnemyInCombat(enemyOnCombat);
        }

        if (m_enemiesOnCombat.Count <= 0)
        {
            m_enemiesOnCombat.Clear();
            m_enemiesFighting = false;
            m_enemiesManager.RequesCombatMusicStop();
        }
    }

    public void RequestForceMusicStop()
    {
        m_enemiesManager.RequesCombatMusicStop();
    }

    public void PauseEnemies(bool pause)
    {
        if (sceneEnemies == null) return;
        foreach (EnemyBrain enemyBrain in sceneEnemies)
        {
            if (enemyBrain == null) continue;
            if (pause)
            {
                enemyBrain.Pause();
            }
            else
            {
                enemyBrain.UnPause();
            }
        }
    }

    /// <summary>
    /// Unsubscribes from every registered enemy so their events no longer call into this destroyed
    /// manager.
    /// </summary>
    private void OnDestroy()
    {
        if (m_enemiesOnCombat != null)
        {
            m_enemiesOnCombat.Clear();
        }

        if (sceneEnemies == null)
        {
            return;
        }

        foreach (EnemyBrain enemyBrain in sceneEnemies)
        {
            if (enemyBrain == null)
            {
                Debug.LogWarning("trying to unsuscribe from null enemy");
                continue;
            }

            enemyBrain.OnCombatStarted -= OnCombatStarted;
            enemyBrain.OnCombatEnded -= OnEnemyDefeated;
        }
        if (sceneEnemies != null)
        {
            sceneEnemies.Clear();
            sceneEnemies = null;
        }
    }
    
    /// <summary>
    /// Looks up the wave root by name under this transform; returns null when it is absent.
    /// </summary>
    public GameObject GetWaveSceneRootObject()
    {
        Transform sceneWaves = transform.Find(EnemyWaveManager.k_SceneWaveRootFolder);
        if (sceneWaves != null)
        {
            return sceneWaves.gameObject;
        }
        return null;
    }

}
