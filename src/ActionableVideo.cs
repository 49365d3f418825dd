/*
 * Passes a hintable action on to an optional child HintableBehaviour without playing anything
 * itself. Setup hides the children on the uninitialized pass; once initialized, it disables the
 * hintable and sends them the setup signal. TriggerBeforeAction disables the hintable and
 * activates the children at once.
 */
using UnityEngine;

public class ActionableVideo : MonoBehaviour, IHintableCustomBehaviour
{
    public HintableBehaviour m_onActivateChildren;

    private HintableBehaviour m_hintable;
    public void Awake()
    {
        
    }

    #region Actions

    public void TriggerAfterAction()
    {
        
    }

    public void TriggerBeforeAction()
    {
        m_hintable.DisableHintableBehaviour();
        m_onActivateChildren?.ParentActivationSignal();
    }
    #endregion

    public void Setup(HintableBehaviour hintable, bool initialized)
    {
        m_hintable = hintable;
        // Just Uses in initial Frame
        if (!initialized)
        {
            m_onActivateChildren?.ParentActivationHideSignal();
            return;
        }
        m_hintable.DisableHintableBehaviour();
        m_onActivateChildren?.ParentSetupActivationSignal();
    }
}
