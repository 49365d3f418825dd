/*
 * Base for UI effects: PlayAnimation stores the end callback and calls StartAnimation, which
 * subclasses override and finish by calling OnEndAnim.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuiFxAnimation : MonoBehaviour
{
	protected Action m_onAnimEnd;

	public void PlayAnimation(Action OnAnimEnd)
	{
		m_onAnimEnd = OnAnimEnd;
		StartAnimation();
	}

	protected void OnEndAnim()
	{
		m_onAnimEnd?.Invoke();
	}

	protected virtual void StartAnimation()
	{
	}
}
