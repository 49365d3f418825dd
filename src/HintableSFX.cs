/*
 * Hint behaviour whose only effect is playing sfxID at this object's position before the action.
 * The Button attribute lets it be triggered from the inspector.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class HintableSFX : MonoBehaviour, IHintableCustomBehaviour
{
    public string sfxID;

    public void Setup(HintableBehaviour hint, bool initialized)
    {
    }

    [Button]
    public void TriggerBeforeAction()
    {
        SFXManagerProxy.Instance.PlaySFXWithLocation(sfxID, base.gameObject);
    }

    public void TriggerAfterAction()
    {
    }
}
