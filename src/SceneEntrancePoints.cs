/*
 * Editor-side mapping from door connector ids of the active scene to entrance transforms. The
 * inspector dropdown lists the connectors that scene data gives for the active scene, and
 * GetEntrancePointTransform returns the transform stored under a name at runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneEntrancePoints : MonoBehaviour
{
    [System.Serializable]
    public class EntrancePointData
    {
        [HideInInspector] public SceneDataSO AllScenesData;

        [ValueDropdown("GetConnectors", IsUniqueList = true)]
        public string Name;

        public Transform TransformData;

        /// <summary>
        /// Yields the door ids of the one scene whose id matches the active scene's mapped name.
        /// Scene data is loaded lazily from the editor manager; if neither source is available,
        /// nothing is yielded.
        /// </summary>
        IEnumerable GetConnectors()
        {
            if (AllScenesData == null)
            {
                var editorManager = FlowDirector.FD_EditorManager.Instance();
                if (editorManager != null)
                    AllScenesData = editorManager.GetAllScenesData();
            }
            if (AllScenesData != null)
            {
                foreach (var siblingDoor in AllScenesData.doorData.doorsByScene)
                {
                    var currentSceneName = SceneManager.GetActiveScene().name;
                    if (AllScenesData.GetSceneName(currentSceneName) == siblingDoor.SceneID)
                    {
                        foreach (var connector in siblingDoor.SceneDoors)
                        {
                            yield return connector.DoorID;
                        }

                        // Stops after the first matching scene, so connectors are never listed
                        // twice.
                        break;
                    }
                }
            }
        }
    }

    [HideIf("CheckNullObject")] [OnValueChanged("PoblateData")]
    public List<EntrancePointData> sceneEntranceList;


    bool CheckNullObject()
    {
        // The list stays hidden in the inspector until scene data can be found.
        if (AllScenesData == null)
            return true;

        return false;
    }

    /// <summary>
    /// Runs when the list changes, so every entry gets the scene data its dropdown needs.
    /// </summary>
    void PoblateData()
    {
        foreach (var data in sceneEntranceList)
        {
            data.AllScenesData = AllScenesData;
        }
    }

    SceneDataSO m_sceneDataCache;
    public SceneDataSO AllScenesData
    {
        get
        {
            // Cached once found; while the editor manager is unavailable, each read tries again
            // and returns null.
            if (m_sceneDataCache != null) return m_sceneDataCache;
            var e = FlowDirector.FD_EditorManager.Instance();
            if (e != null)
            {
                m_sceneDataCache = e.GetAllScenesData();
                return m_sceneDataCache;
            }

            return m_sceneDataCache;
        }
    }


    /// <summary>
    /// Compares names exactly and returns the first match; an unknown name gives null.
    /// </summary>
    public Transform GetEntrancePointTransform(string Name)
    {
        foreach (var data in sceneEntranceList)
        {
            if (data.Name == Name)
                return data.TransformData;
        }

        return null;
    }
}
