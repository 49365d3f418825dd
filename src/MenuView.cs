/*
 * Base class for menu screens: Open, Close and SetData are empty virtual hooks, and
 * InternalUserInteractionTriggered forwards child-panel interactions to UserInteractionEvent
 * subscribers.
 */
using UnityEngine;

public class MenuView : MonoBehaviour
{
    public virtual void Close(bool anim = true)
    {
        ;
    }

    public virtual void Open(bool anim = true)
    {
        ;
    }

    public virtual void SetData(GameplayMenuManager.MenuData data)
    {
        ;
    }



    public System.Action<MenuImageButtonBehaviour.ButtonBehaviour, object> UserInteractionEvent;
    public void InternalUserInteractionTriggered( MenuImageButtonBehaviour.ButtonBehaviour behaviour, object interactionTriggerObject)
    {
        this.UserInteractionEvent?.Invoke(behaviour, interactionTriggerObject);
    }

}
