/*
 * Extends the UI Button so that hover, navigation selection, submit and external mouse calls all
 * come out as a single ButtonBehaviour event. Pointer enter and exit are routed through OnSelect
 * and OnDeselect. Submit and mouse clicks go through clickBottleNeck, which debounces them.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using System;

public class MenuImageButtonBehaviour : UnityEngine.UI.Button, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, IPointerClickHandler, IFakeClick
{
    public enum ButtonBehaviour
    {
        None = 0,
        PointerEnter = 1,
        PointerExit = 2,
        PointerClick = 3,
    }

    public Action<ButtonBehaviour> ButtonBehaviourEvent;

    /// <summary>
    /// Seconds left in the click debounce window; Update counts it down until it reaches zero or
    /// below.
    /// </summary>
    private float timer = 0;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ButtonBehaviourEvent = null;
    }

    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Fires PointerClick then PointerExit only when the window has run out. It restarts the 0.1 s
    /// window on every call, so a burst of submits spaced under 0.1 s apart yields just the first
    /// click.
    /// </summary>
    public void clickBottleNeck()
    {
        if (timer <= 0)
        {
            ButtonBehaviourEvent?.Invoke(ButtonBehaviour.PointerClick);
            ButtonBehaviourEvent?.Invoke(ButtonBehaviour.PointerExit);
        }

        timer = 0.1f;
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        ButtonBehaviourEvent?.Invoke(ButtonBehaviour.PointerEnter);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        ButtonBehaviourEvent?.Invoke(ButtonBehaviour.PointerExit);
    }

    public override void OnSubmit(BaseEventData eventData)
    {
        base.OnSubmit(eventData);
        clickBottleNeck();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        OnSelect(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        OnDeselect(eventData);
    }
    /// <summary>
    /// The MouseData arguments of these three entry points are ignored.
    /// </summary>
    public void OnMouseClick(MouseData data = null)
    {
        clickBottleNeck();
    }

    public void MouseEnter(MouseData data = null)
    {
        ButtonBehaviourEvent?.Invoke(ButtonBehaviour.PointerEnter);
    }

    public void MouseExit(MouseData data = null)
    {
        ButtonBehaviourEvent?.Invoke(ButtonBehaviour.PointerExit);
    }
    /// <summary>
    /// Empty override, so the base Button's pointer-up handling does not run.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {

    }
}
