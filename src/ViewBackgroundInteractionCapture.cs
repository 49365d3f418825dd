/*
 * Relays one image button's pointer events to the owning MenuView as user interactions, naming
 * itself as their source; until SetRefs supplies a view, the events are dropped.
 */
using UnityEngine;

public class ViewBackgroundInteractionCapture : MonoBehaviour
{
    
    [SerializeField]
    private MenuImageButtonBehaviour m_menuImageButtonBehaviour;

    private MenuView m_menuView;

    public void InitialSetup()
    {
        m_menuImageButtonBehaviour.ButtonBehaviourEvent += OnButtonEventReceived;
    }

    void OnButtonEventReceived(MenuImageButtonBehaviour.ButtonBehaviour behaviour)
    {
        if (m_menuView != null)
        {
            this.m_menuView?.InternalUserInteractionTriggered(behaviour, this);
        }
    }

    public void SetRefs(MenuView menuView)
    {
        m_menuView = menuView;
    }

}
