/*
 * Clickable puzzle model that reports hover and press, with its interactable and hint ids, to
 * subscribed listeners while it is enabled. The IFakeClick overloads let a simulated cursor drive
 * the same paths.
 */
using System;
using UnityEngine;

public class PuzzleModelInteractuable : MonoBehaviour, IFakeClick
{
	[SerializeField]
	protected Collider m_meshCollider;

	protected bool m_isEnabled;

	public Action<string, string> PointerPressModelEvent;

	public Action<bool, string, string> PointerOverModelEvent;

	private bool m_onHover;

	private string m_interactableId;

	private string m_HintableId;

	public string mouseHintType;

	private void Awake()
	{
		m_meshCollider = GetComponent<Collider>();
	}

	public void MouseEnter()
	{
		m_onHover = true;
		if (m_isEnabled && PointerOverModelEvent != null)
		{
			PointerOverModelEvent(arg1: true, m_interactableId, mouseHintType);
		}
	}

	public virtual void MouseExit()
	{
		m_onHover = false;
		if (m_isEnabled && PointerOverModelEvent != null)
		{
			PointerOverModelEvent(arg1: false, m_interactableId, mouseHintType);
		}
	}

	public virtual void MouseUpAsButton()
	{
		if (m_isEnabled && PointerPressModelEvent != null)
		{
			PointerPressModelEvent(m_interactableId, m_HintableId);
		}
	}

	public virtual void SetActive(bool enable)
	{
		// Sending hover-off before clearing m_isEnabled lets listeners receive it; after that,
		// MouseExit would stay silent.
		if (m_onHover && !enable)
		{
			MouseExit();
		}
		m_isEnabled = enable;
		m_meshCollider.enabled = enable;
	}

	public void SetupInteractable(string interactableId, string HintableId)
	{
		m_interactableId = interactableId;
		m_HintableId = HintableId;
	}

	public void OnMouseClick(MouseData data = null)
	{
		MouseUpAsButton();
	}

	public void MouseEnter(MouseData data = null)
	{
		// With no argument, C# picks the parameterless MouseEnter, so this call does not recurse.
		MouseEnter();
	}

	public void MouseExit(MouseData data = null)
	{
		MouseExit();
	}
}
