/*
 * Marks a usable point in the scene and reports trigger activity to HintableManager: entering its
 * trigger (or staying while not enabled) asks the manager to enable it, and leaving or being
 * disabled asks it to disable it. InitialSetup gathers sibling IHintableCustomBehaviour
 * components, caches the collider and hides the Hint object; it runs from Awake and again from
 * HintableSetup, but only once. When custom behaviours exist, setup and before/after action calls
 * go to each of them. Otherwise the component hides itself, or its parent when
 * HideParentOnUsedHintable is set, after use. The SFX helpers go through hintableManager, which is
 * null until HintableSetup has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HintableBehaviour : MonoBehaviour
{
    public GameObject Hint;     //The object that shows this point is useable 
    public bool ShowHint = true;
    private bool m_HintableEnabled = false;
    public string HintableIDName;
    
    protected List<IHintableCustomBehaviour> m_customBehaviours = new List<IHintableCustomBehaviour>();
    public bool HideParentOnUsedHintable = true; 
    
    ///<summary> These events get invoked when actions are done </summary>
    public Action BeforeActionEvent;
    public Action  AfterActionEvent;
    protected Collider m_hintableCollider;


    #region Const_Destroy
    public HintableManager hintableManager;
    
    #endregion
    
    
    public bool isInitialSetupReady = false;

    [HideInInspector] public bool m_forceDisableHintableOnExit = false; //This is set when it is declared that this object will not work after the first interaction, thus returning it to false allows it to work once
    private void Awake()
    {
        InitialSetup();
    }

    #region INITSETUP
    public virtual void OnDestroy()
    {
        hintableManager = null;
        m_hintableCollider = null;
        m_customBehaviours?.Clear();
        m_customBehaviours = null;
        BeforeActionEvent = null;
        AfterActionEvent = null;
        HintableIDName = null;
        Hint = null;
    }
    protected virtual void InitialSetup()
    {
        // Awake and HintableSetup both call this; without the flag the custom behaviours would be
        // added to the list a second time.
        if (isInitialSetupReady)
            return;
        
        var behaviours = GetComponents<IHintableCustomBehaviour>();
        m_customBehaviours.AddRange(behaviours);
        
        m_hintableCollider = GetComponent<Collider>();
        if (Hint)
        {
            // The hint starts hidden and is shown later through EnableHintable.
            Hint.SetActive(false);
        }
        isInitialSetupReady = true;
    }
    #endregion

    private void Update()
    {
        
    }




    /// <summary>
    /// Actually called by the GetHitableActions, once the behaviour is done initializing
    /// It will call each Hintable from the scene to setup its own callback for innedit to it
    /// when a Collider activate a hintable event
    /// </summary>
    public virtual void HintableSetup(HintableManager hint, bool initialized)
    {
        InitialSetup();

        hintableManager = hint;
        
        //if has no other custom behaviours to apply override
        if (m_customBehaviours.Count == 0)
        {
            // With no custom behaviours, an initialized hintable is disabled and hidden the same
            // way TriggerAftertAction hides it after use.
            if (initialized)
            {
                DisableHintableBehaviour();
                if (HideParentOnUsedHintable)
                    transform.parent.gameObject.SetActive(false);
                else
                    gameObject.SetActive(false);
            }
        }
        else
        {
            // Once custom behaviours exist, each one handles setup and the default hiding is
            // skipped entirely.
            m_customBehaviours.ForEach(behaviour => behaviour.Setup(this, initialized));
        }

    }

#region hintableBehaviour
    #region hintable
    public virtual void EnableHintable(bool enable = true)
    {
        // The flag is updated even when no Hint is shown, so OnTriggerStay and OnDisable still see
        // the current state.
        m_HintableEnabled = enable;
        if (Hint != null && ShowHint)
        {
            Hint.SetActive(enable);
        }
    }
    
    public virtual void EnableTrigger(bool enable)
    {
        if (m_hintableCollider)
        {
            m_hintableCollider.enabled = enable;
        }   
    }
    #endregion

    #region triggers
    [ContextMenu("Test Trigger Hintable")]
    public void TriggerHintable()
    {
        HintableManager.HintableEnable(this, true);
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        TriggerHintable();
    }

    protected virtual void OnTriggerStay(Collider other)
    {
        // Only EnableHintable sets this flag, so while it stays false every stay step repeats the
        // enable request.
        if (m_HintableEnabled == false)
        {
            TriggerHintable();
        }
    }

    protected virtual void OnDisable()
    {
        // Sends a disable request only if the hintable is currently enabled, so disabling an idle
        // hintable does not notify the manager.
        if (m_HintableEnabled)
        {
            HintableManager.HintableEnable(this, false);
        }
    }

    protected virtual void OnTriggerExit(Collider other)
    {
        HintableManager.HintableEnable(this, false);
    }
    #endregion

    #region action
    /// <summary>
    /// Hintable Actions (Before)
    /// </summary>
    public virtual void TriggerBeforeAction()
    {
        //Overrideable
        if (m_customBehaviours.Count > 0)
        {
            m_customBehaviours.ForEach(behaviour => behaviour.TriggerBeforeAction());
        }
    }

    /// <summary>
    /// Returns the first behaviour that matches T, or default (null for reference types) when none
    /// does.
    /// </summary>
    public T GetCustomBehaviour<T>()
    {
        foreach (var behaviour in m_customBehaviours)
        {
            if (behaviour is T)
            {
                T obj = (T)behaviour;
                return obj;
            }
        }

        return default;
    }

    /// <summary>
    /// Hintable Actions (After)
    /// </summary>
    public virtual void TriggerAftertAction()
    {
        // Calls the exit handler with a null collider to withdraw the hint before hiding; the base
        // handler does not read its argument.
        OnTriggerExit(null);

        if (m_customBehaviours.Count == 0)
        {
            if (HideParentOnUsedHintable)
            {
                // With no parent to hide, it logs an error and leaves the object active.
                if (transform.parent != null)
                    transform.parent.gameObject.SetActive(false);
                else
                    Debug.LogError("No parent, possible item with error");

            }
            else
                gameObject.SetActive(false);
        }
        else
        {
            m_customBehaviours.ForEach(behaviour => behaviour.TriggerAfterAction());
        }
    }

    public virtual void DisableHintableBehaviour()
    {
        if (m_hintableCollider)
        {
            // The collider is switched off first so that no further trigger events can re-enable
            // the hintable after the disable request.
            m_hintableCollider.enabled = false;
        }
        HintableManager.HintableEnable(this, false);
    }


    public virtual void DestroyAction()
    {
        if (HideParentOnUsedHintable)
        {
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    #endregion
    
    #region Signals
    /// <summary>
    /// Activation shows the hint and re-enables the collider, and the hide signal undoes both; the
    /// setup signal only enables the collider and leaves the hint as it is.
    /// </summary>
    public virtual void ParentActivationSignal()
    {
        EnableHintable(true);
        if (m_hintableCollider)
        {
            m_hintableCollider.enabled = true;
        }
    }
    
    public virtual void ParentActivationHideSignal()
    {
        EnableHintable(false);
        if (m_hintableCollider)
        {
            m_hintableCollider.enabled = false;
        }
    }

    public virtual void ParentSetupActivationSignal()
    {
        if (m_hintableCollider)
        {
            m_hintableCollider.enabled = true;
        }
    }
    #endregion

    public virtual void EnableHintableMark(bool b)
    {
        EnableHintable(b);
        EnableTrigger(b);
    }

    #endregion
    public void ForceDisableHintableOnExit()
    {
        m_forceDisableHintableOnExit = true;
    }

    #region Triggers

    public void PlaySFXWithLocation(string id, GameObject obj, bool loop)
    {
        // Uses hintableManager, so it fails if called before HintableSetup.
        hintableManager.PlaySFXWithLocation(id, obj, loop);
    }

    public void PlayDoorSFX(string id, GameObject obj)
    {
        hintableManager.PlayDoorSFX(id, obj);
    }

    #endregion
}
