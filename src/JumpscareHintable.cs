/*
 * Hintable for a jumpscare trigger. Setup collects the custom behaviours on this object and hides
 * the parent once the hintable is already initialized. Entering the trigger fires the hint and
 * asks the stored manager to force the actionable hintable. The before and after actions run the
 * custom behaviours and then deactivate the parent.
 */
using UnityEngine;

public class JumpscareHintable : HintableBehaviour
{
    HintableManager hintManager;
    public override void HintableSetup(HintableManager hint, bool initialized)
    {
        // Kept in this class's own field so OnTriggerEnter can reach the manager; the inherited
        // field is also set below.
        hintManager = hint;

        InitialSetup();

        hintableManager = hint;

        // With no custom behaviours, an already initialized hintable hides itself and returns
        // early; an uninitialized one falls through with nothing else to set up.
        if (m_customBehaviours.Count == 0)
        {
            if (initialized)
            {
                transform.parent.gameObject.SetActive(false);
                DisableHintableBehaviour();

                if (HideParentOnUsedHintable)
                {
                    transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(false);
                }
                return;
            }
        }
        else
        {
            if (initialized)
            {
                transform.parent.gameObject.SetActive(false);
            }

            // Each custom behaviour receives this hintable and the initialized flag, so it can
            // restore its own state, such as a finished animation pose.
            m_customBehaviours.ForEach((behaviour) =>
            {
                behaviour.Setup(this, initialized);
            });
        }

    }

    protected override void InitialSetup()
    {
        //Only execute this once
        if (isInitialSetupReady)
            return;

        //Collecting all the custom behaviors from the gameObject
        IHintableCustomBehaviour[] foundBehaviours = GetComponents<IHintableCustomBehaviour>();
        m_customBehaviours.AddRange(foundBehaviours);

        m_hintableCollider = GetComponent<Collider>();
        
        if (Hint)
        {
            Hint.SetActive(false);
        }

        isInitialSetupReady = true;
    }

    public override void TriggerBeforeAction()
    {
        Debug.Log("Before Action");
        //Execute each custom logic
        if (m_customBehaviours.Count != 0)
        {
            m_customBehaviours.ForEach((behaviour) =>
            {

                behaviour.TriggerBeforeAction();

            });

        }
        
        // Runs after the custom behaviours, so their before-action logic starts while the parent
        // is still active.
        transform.parent.gameObject.SetActive(false);
    }

    public override void TriggerAftertAction()
    {
        Debug.Log("After Action");
        // Runs the trigger-exit handler with no collider before the used hintable is hidden.
        OnTriggerExit(null);
        if (m_customBehaviours.Count == 0)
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
        else
        {
            m_customBehaviours.ForEach((behaviour) =>
            {
                behaviour.TriggerAfterAction();
            });

        }
        transform.parent.gameObject.SetActive(false);
    }


    protected override void OnTriggerEnter(Collider other)
    {
        TriggerHintable();

        // Null-conditional, so nothing is forced while HintableSetup has not yet stored a manager.
        hintManager?.ForceTriggerActionableHintable();


    }


}
