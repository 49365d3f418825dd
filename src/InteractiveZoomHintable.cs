/*
 * Hintable hook that keeps the HintableBehaviour given by Setup and turns its hint mark and
 * trigger on or off together. The before and after action hooks do nothing.
 */
using Cinemachine;
using UnityEngine;

public class InteractiveZoomHintable : MonoBehaviour, IHintableCustomBehaviour
{
    
    public CinemachineVirtualCamera m_virtualCamera;
    private HintableBehaviour m_hintableBehaviour;
    public void TriggerAfterAction()
    {
    }

    public void TriggerBeforeAction()
    {
    }

    public void Setup(HintableBehaviour hintable, bool initialized)
    {
        m_hintableBehaviour = hintable;
    }

    /// <summary>
    /// Requires Setup to have run first.
    /// </summary>
    public void EnableHintableMark(bool b)
    {
        m_hintableBehaviour.EnableHintable(b);
        m_hintableBehaviour.EnableTrigger(b);
    }
}
