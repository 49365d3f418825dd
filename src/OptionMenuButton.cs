/*
 * Passes pointer events on to the public onClick, onEnter and onExit callbacks. On enter or exit,
 * it first shows or hides the highlight object when one is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OptionMenuButton : MonoBehaviour, IFakeClick
{
    public System.Action onClick;
    public System.Action onEnter;
    public System.Action onExit;

    public GameObject highlightImage;
    public GameObject defaultImage;
    public NavItemButton navigationButton;
    /// <summary>
    /// Clears all callbacks, so any later invoke on this destroyed component does nothing.
    /// </summary>
    private void OnDestroy()
    {
        navigationButton = null;
        defaultImage = null;
        highlightImage = null;
        onExit = null;
        onEnter = null;
        onClick = null;
    }

    public virtual void OnMouseClick(MouseData data = null)
    {
        onClick?.Invoke();
    }

    public virtual void MouseEnter(MouseData data = null)
    {
        if (highlightImage)
        {
            highlightImage.SetActive(true);
        }

        onEnter?.Invoke();
    }

    public virtual void MouseExit(MouseData data = null)
    {
        if (highlightImage)
        {
            highlightImage.SetActive(false);
        }

        onExit?.Invoke();
    }
}
