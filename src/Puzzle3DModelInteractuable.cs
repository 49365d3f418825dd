/*
 * Base for clickable puzzle models. Pointer calls raise press and hover events that carry the
 * interactable id together with either the commentary id or the hint type, and they only do so
 * while SetActive has enabled the model.
 */
using System;
using UnityEngine;

public class Puzzle3DModelInteractuable : MonoBehaviour
{
    [SerializeField] private Collider m_Collider;
    public Action<string, string> PointerPressModelEvent;
    public Action<bool, string, string> PointerOverModelEvent;
    public string mouseHintType;
    public string m_interactableId;
    public string m_commentaryId;
    protected bool m_onHover;
    /// <summary>
    /// This starts false, so no events are raised until SetActive(true) is called.
    /// </summary>
    protected bool m_isEnabled;

    public virtual void OnMouseClick(MouseData data = null)
    {
        if (m_isEnabled)
            PointerPressModelEvent?.Invoke(m_interactableId, m_commentaryId);
    }

    public virtual void MouseEnter(MouseData data = null)
    {
        // Hover state is tracked even while disabled, so SetActive knows whether an exit event is
        // still owed.
        m_onHover = true;
        if (m_isEnabled)
            PointerOverModelEvent?.Invoke(true, m_interactableId, mouseHintType);
    }

    public virtual void MouseExit(MouseData data = null)
    {
        m_onHover = false;
        if (m_isEnabled)
            PointerOverModelEvent?.Invoke(false, m_interactableId, mouseHintType);
    }

    public virtual void SetActive(bool enable)
    {
        // When disabling during a hover, the exit event is sent first, because once m_isEnabled is
        // false MouseExit would no longer raise it.
        if (m_onHover && !enable)
        {
            MouseExit();
        }
        
        m_isEnabled = enable;
        m_Collider.enabled = enable;
    }
}
