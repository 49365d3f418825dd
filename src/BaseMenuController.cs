/*
 * Base for menu panels: the virtual InitialSetup, OnEnter and OnExit hooks do nothing here. Awake
 * caches the panel's GameObject, and OnDestroy releases it.
 */
using UnityEngine;

public class BaseMenuController : MonoBehaviour
{
	protected bool m_panelInitializated;

	protected bool m_panelSelected;

	protected GameObject m_ownGO;

	public virtual void InitialSetup()
	{
	}

	public virtual void OnEnter(System.Action onEndCallback = null, bool withAnim = true, string command = null)
	{
	}

	public virtual void OnExit(System.Action onEndCallback = null, bool withAnim = true)
	{
	}

	public virtual void OnDestroy()
	{
		m_ownGO = null;
	}

	public virtual void Awake()
	{
		m_ownGO = base.gameObject;
	}
}
