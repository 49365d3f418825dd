/*
 * Plays a door sound keyed by the owning hintable's ID name at this object when the action begins;
 * Setup must run first so the hintable is set.
 */
using UnityEngine;

public class ActionableDoorSound : MonoBehaviour, IHintableCustomBehaviour
{
    HintableBehaviour hintable;

    #region Actions
    public void Setup(HintableBehaviour hint, bool initialized)
    {
        hintable = hint;
    }

    public void TriggerAfterAction()
    {
        
    }

    public void TriggerBeforeAction()
    {
        hintable.PlayDoorSFX(hintable.HintableIDName, gameObject);

    }
    #endregion
}
