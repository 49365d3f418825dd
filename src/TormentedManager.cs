/*
 * Base for managers: InitialSetup stores the shared ManagerRefs for subclasses, and the scene
 * hooks do nothing unless overridden, never invoking their callbacks.
 */
using System;
using UnityEngine;

public class TormentedManager : MonoBehaviour
{
    protected ManagerRefs m_managerRefs;
    protected GameplaySceneManager m_sceneManager;

    public virtual void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady = null)
    {
        m_managerRefs = managerRefs;
    }
    
    public virtual void OnSceneEnter(Action<bool> onManagerReady)
    {
    }
    
    public virtual void OnSceneExit(Action<bool> onManagerReady)
    {
    }
}
