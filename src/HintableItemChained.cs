/*
 * Chains one hintable to two others. When the attached hintable's action ends, one target receives
 * ParentActivationSignal and another receives ParentActivationHideSignal. Setup must run before
 * either TriggerAfterAction overload, since both use the hintable it stores. Restoring an
 * initialized state destroys the hintable's action at once and replays the chain unless
 * ChainOnlyOnGamePlay is set. Otherwise the target to enable starts hidden.
 */
using UnityEngine;

public class HintableItemChained : MonoBehaviour, IHintableCustomBehaviour
{

    public HintableBehaviour m_hintableToEnableOnAfterAction;
    public HintableBehaviour m_hintableToDisableOnAfterAction;

    HintableBehaviour m_hintable;

    /// <summary>
    /// /=false --> Si el array de hintables esta inicializado, se ejecutan aunque no se haya descubierto
    /// </summary>
    public bool ChainOnlyOnGamePlay;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both targets are optional. DestroyAction on the stored hintable runs last in every case.
    /// </summary>
    public void TriggerAfterAction()
    {
        if (m_hintableToEnableOnAfterAction != null)
        {
            m_hintableToEnableOnAfterAction.ParentActivationSignal();
        }

        if (m_hintableToDisableOnAfterAction != null)
        {
            m_hintableToDisableOnAfterAction.ParentActivationHideSignal();
        }

        m_hintable.DestroyAction();
    }

    /// <summary>
    /// Same chaining as the parameterless overload, but DestroyAction runs only when destroyParent
    /// is true.
    /// </summary>
    public void TriggerAfterAction(bool destroyParent)
    {
        if (m_hintableToEnableOnAfterAction != null)
        {
            m_hintableToEnableOnAfterAction.ParentActivationSignal();
        }

        if (m_hintableToDisableOnAfterAction != null)
        {
            m_hintableToDisableOnAfterAction.ParentActivationHideSignal();
        }

        if (destroyParent)
        {
            m_hintable.DestroyAction();
        }
    }

    public void TriggerBeforeAction()
    {

    }

    public void Setup(HintableBehaviour hintable, bool initialized)
    {
        m_hintable = hintable;

        if (initialized == true)
        {
            m_hintable.DestroyAction();

            // With ChainOnlyOnGamePlay set, restoring an initialized state leaves both targets
            // untouched, so they only react to actions done during play.
            if (!ChainOnlyOnGamePlay)
            {
                if (m_hintableToEnableOnAfterAction != null)
                {
                    m_hintableToEnableOnAfterAction.ParentActivationSignal();
                }

                if (m_hintableToDisableOnAfterAction != null)
                {
                    m_hintableToDisableOnAfterAction.ParentActivationHideSignal();
                }
            }
        }
        else
        {
            // Not yet initialized, so the target to enable stays hidden until this hintable's
            // action fires. The target to disable is left as it is.
            if (m_hintableToEnableOnAfterAction != null)
            {
                m_hintableToEnableOnAfterAction.ParentActivationHideSignal();
            }
        }
    }

}
