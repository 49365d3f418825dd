/*
 * Plays the serialized sound ID at this object's position when the action begins, looping if the
 * flag is set; it relies on Setup having stored the owning hintable.
 */
using UnityEngine;

public class ActionableSound : MonoBehaviour, IHintableCustomBehaviour
{
    [SerializeField]
    string sfxID;
    [SerializeField]
    bool loop;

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
        hintable.PlaySFXWithLocation(sfxID, gameObject, loop);

    }
    #endregion
}
