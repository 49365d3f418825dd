/*
 * Chooses which wave folder of a scene's enemies is active. Setup or InitialSetup must supply the
 * user data manager first. OnSceneEnter then gathers the children of the scene's wave root as
 * folders and calls SetWave, which matches them against the saved per-folder flags in the wave
 * data. ForceSetWave writes a flag into that data and can apply it at once; OnSceneExit drops the
 * folder list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyWaveManager : MonoBehaviour
{
    public static string k_SceneWaveRootFolder = "WaveEnemies";

    EnemiesManager m_enemiesManager;
    SingleSceneEnemyManager m_sceneEnemyController;
    UserDataManager m_dataManager;
    IGameplaySceneManager m_sceneManager;
    List<GameObject> WaveItems;

    private bool m_setupCorrect = false;

    GameObject WaveRoot;

    public void Setup(EnemiesManager enemiesManager, SingleSceneEnemyManager sceneEnemyController, UserDataManager dataManager, IGameplaySceneManager sceneManager)
    {
        m_setupCorrect = false;
        m_sceneManager = sceneManager;
        m_dataManager = dataManager;
        m_enemiesManager = enemiesManager;
    }

    public void InitialSetup(EnemiesManager enemiesManager, UserDataManager userDataManager,IGameplaySceneManager gameplaySceneManager)
    {
        m_sceneManager = gameplaySceneManager;
        m_dataManager = userDataManager;
        m_enemiesManager = enemiesManager;
    }

    public void OnSceneEnter(SingleSceneEnemyManager sceneEnemyManager)
    {        
        m_sceneEnemyController = sceneEnemyManager;
        WaveItems = new List<GameObject>();
        // With no scene controller or no wave root, WaveItems stays empty and SetWave is not
        // called.
        if(m_sceneEnemyController == null)
            return;        
        WaveRoot = m_sceneEnemyController.GetWaveSceneRootObject();        
        if(WaveRoot == null)
            return;        
        foreach(Transform child in WaveRoot.transform)
        {
            WaveItems.Add(child.gameObject);
        }
        SetWave();
        m_setupCorrect = true;
    }

    public void OnSceneExit()
    {
        m_sceneEnemyController = null;
        WaveItems = null;    
        m_setupCorrect = false;
    }    

    private void OnDestroy()
    {
        m_enemiesManager = null;
        m_dataManager = null;
        m_sceneManager = null;
        m_sceneEnemyController = null;
    }

    /// <summary>
    /// With setNow true, OnSceneEnter must already have filled WaveItems, since SetWave reads it.
    /// </summary>
    public void ForceSetWave(int waveNumber, bool set, bool setNow = true)
    {
        m_dataManager.GetWaveData().UpdateData(waveNumber, set);
        if (setNow)
        {
            SetWave();
        }
    }    

    void SetWave()
    {
        WaveSaveInfo.SceneFolders sceneFolders = m_dataManager.GetWaveData().GetSceneFolder();

        // On a count mismatch it logs an error and leaves every folder as it was.
        if (sceneFolders.Count != WaveItems.Count)
        {
            Debug.LogError("EnemyManager/EnemyWaveManager -> Inconsistency between amount of folders in data and scene");
            Debug.LogError("EnemyManager/EnemyWaveManager -> data: " + WaveItems.Count + " in scene: " + sceneFolders.Count);
            return;
        }

        bool childFound = false;
        bool indexFound = false;
                
        // Walks from the last folder down, and folders above the highest flagged index are turned
        // off. From that index downward, the first folder with children is turned on and all the
        // others are turned off. With no flag set, every folder is turned off.
        for (int i = WaveItems.Count - 1; i >= 0; i--)
        {
            if (indexFound)
            {
                // Example: flags [F,T,F,F] and child counts [3,0,2,1]. Folders 3 and 2 go off;
                // folder 1 is flagged but empty, so it goes off; folder 0 has children, so it goes
                // on.
                if (WaveItems[i].transform.childCount == 0 || childFound)
                {
                    WaveItems[i].SetActive(false);
                }
                else
                {                    
                    WaveItems[i].SetActive(true);
                    childFound = true;
                }
            }
            else
            {
                if (sceneFolders[i])
                {
                    indexFound = true;
                    // The i++ cancels the loop's i--, so the flagged folder itself is checked
                    // again in the indexFound branch.
                    i++;
                    continue;
                }
                else
                {
                    WaveItems[i].SetActive(false);
                }
            }
        }

    }
}
