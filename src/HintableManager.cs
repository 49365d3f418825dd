/*
 * Tracks the hint objects in the active scene and the single one currently shown. On scene entry
 * it collects every HintableBehaviour under the scene's root objects, sets each up with whether
 * user data has it registered for the current scene, and indexes them by ID. HintableEnable gives
 * the first caller sole ownership of the shown hint until that same behaviour releases it, and the
 * getters and TriggerCurrHintable act on that owner. InitialSetup must run before OnSceneEnter,
 * because OnSceneEnter reads the scene manager and user data that InitialSetup stores.
 */
using System;
using System.Collections.Generic;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HintableManager : TormentedManager
{
    public bool IsShowingHintable;
    private HintableBehaviour m_currHintableBehaviour;
    private IGameplaySceneManager m_gamplaySceneManager;

    public static HintableManager instance;
    private IGameplayData m_gameplayData;
    
    public GlobalSFXManager sfxManager;

    public Action OnHintableTriggerEnter;

    #region LIFECYCLE
    private void Awake()
    {
        // The static HintableEnable reaches the manager only through this field, so it returns
        // false before Awake and after OnDestroy.
        instance = this;
    }

    private new void OnDestroy()
    {
        instance = null;

        OnHintableTriggerEnter = null;
        
        m_registeredHintablesDict?.Clear();
        m_gameplayData = null;
        sfxManager = null;
        
        m_gameplayData = null;
        m_gamplaySceneManager = null;
        
        m_registeredHintables?.Clear();
        m_registeredHintables = null;
        
        m_currHintableBehaviour = null;
    }

    public static void RegisterHintable(HintableBehaviour hintableBehaviour)
    {
    }

    #endregion

    #region TRIGGER_INTERACT_UI
    public static bool HintableEnable(HintableBehaviour hintableBehaviour, bool enable = true)
    {
        if (instance == null)
            return false;

        // Enabling succeeds only when nothing is shown, so a second hintable entering while one is
        // active gets false and stays hidden.
        if (enable && instance.m_currHintableBehaviour == null)
        {
            instance.IsShowingHintable = true;
            instance.m_currHintableBehaviour = hintableBehaviour;
            hintableBehaviour.EnableHintable(true);
            
            // Listeners are notified only on a successful enable, not on release.
            instance.OnHintableTriggerEnter?.Invoke();

            return true;
        }
        else if (!enable && instance.m_currHintableBehaviour == hintableBehaviour)
        {
            instance.IsShowingHintable = false;
            instance.m_currHintableBehaviour = null;
            hintableBehaviour.EnableHintable(false);

            return true;
        }

        return false;
    }

    public string GetCurrentHintableID()
    {
        // Requires a current hintable; with none, this access fails on null.
        return m_currHintableBehaviour.HintableIDName;
    }

    public HintableBehaviour GetCurrentHintableBehaviour()
    {
        return m_currHintableBehaviour;
    }

    public T GetHintableCustomBehaviour<T>()
    {
        return m_currHintableBehaviour.GetCustomBehaviour<T>();
    }

    // This trigger an event when an actionable hint is pressed and DATA is saved -use string type to dertermine before and after save-, check actionable hintable for more info
    public void TriggerCurrHintable(string type)
    {
        // Strings other than "before" and "after" do nothing, and any exception from the action is
        // logged rather than rethrown.
        try 
        {
            switch (type)
            {
                case "before":
                    m_currHintableBehaviour.TriggerBeforeAction();
                    break;
                case "after":
                    m_currHintableBehaviour.TriggerAftertAction();
                    break;
            }
        }
        catch 
        {
            Debug.LogError("Hintable After Nulo??");
        }
    }

    #endregion

    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs);

        // These references are used later by OnSceneEnter, PlayDoorSFX and
        // ForceTriggerActionableHintable.
        m_gamplaySceneManager = managerRefs.gameplaySceneManager;
        m_gameplayData = managerRefs.userDataManager;
        sfxManager = managerRefs.sfxManager;
        
        onManagerReady?.Invoke(true);
    }

    private List<HintableBehaviour> m_registeredHintables = new List<HintableBehaviour>();
    private Dictionary<string, HintableBehaviour> m_registeredHintablesDict = new Dictionary<string, HintableBehaviour>();

    public override void OnSceneEnter(System.Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);

        //clear registry
        m_registeredHintables = new List<HintableBehaviour>();
        m_registeredHintablesDict = new Dictionary<string, HintableBehaviour>();

        //get all hintable behaviours under the scene's root objects
        var rootGOs = SceneManager.GetActiveScene().GetRootGameObjects();
        List<HintableBehaviour> registeredHintables = new List<HintableBehaviour>();

        rootGOs.ForEach(rootGo =>
        {
            // Passing true includes components on inactive objects, so hidden hints are registered
            // too.
            var hintables = rootGo.transform.GetComponentsInChildren<HintableBehaviour>(true);

            if (hintables == null)
                return;

            registeredHintables.AddRange(hintables);
        });

        //register into dictionary hintible id and hitable behaviour
        m_registeredHintables.AddRange(registeredHintables);

        var currSceneName = m_gamplaySceneManager.GetCurrentSceneID();

        foreach (var hintableBehaviour in m_registeredHintables)
        {
            var hintableName = hintableBehaviour.HintableIDName;
            // Whether user data has this ID registered for the current scene decides the state
            // each hintable is set up with.
            var hintableActive = m_gameplayData.IsInteractableRegistered(currSceneName, hintableName);

            hintableBehaviour.HintableSetup(this, hintableActive);

            // Every hintable is set up, but with duplicate IDs only the first found is kept for
            // lookup by ID.
            if (!m_registeredHintablesDict.ContainsKey(hintableName))
                m_registeredHintablesDict.Add(hintableName, hintableBehaviour);
        }

        onManagerReady?.Invoke(true);
    }

    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);

        // After scene exit the registry is null, so GetHintableBehaviour needs a following
        // OnSceneEnter before it can be called.
        m_registeredHintables = null;
        m_registeredHintablesDict = null;

        onManagerReady?.Invoke(true);
    }

    public void PlaySFXWithLocation(string id, GameObject obj, bool loop)
    {
        sfxManager.PlaySFXWithLocation(id, obj, 1, loop);
    }
    
    public void PlayDoorSFX(string id, GameObject obj)
    {
        // Passes the current scene ID along with the sound ID and object.
        sfxManager.PlayDoorSFX(id, obj, m_gamplaySceneManager.GetCurrentSceneID());
    }

    public HintableBehaviour GetHintableBehaviour(string hintId)
    {
        // Unknown IDs return null.
        if (m_registeredHintablesDict.ContainsKey(hintId))
        {
            return m_registeredHintablesDict[hintId];
        }

        return null;
    }

    public void ForceTriggerActionableHintable()
    {
        var currSceneID = m_gamplaySceneManager.GetCurrentSceneID();
        var hintableID = GetCurrentHintableID();

        // Records the current hint as used in user data for this scene before running its "before"
        // action; needs a current hintable.
        m_gamplaySceneManager.GetUserDataManager().AddUsedInteractable(currSceneID, hintableID); 
        m_gamplaySceneManager.GetSceneData().GetSceneActionable(currSceneID, hintableID);     

        TriggerCurrHintable("before");         
    }
}
