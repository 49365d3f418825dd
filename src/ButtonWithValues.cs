/*
 * A button that cycles through localization IDs: SetValue picks an index and the autotext shows
 * that entry, hover toggles the highlight object and raises onEnter or onExit, and a click raises
 * onClick before re-applying the text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System;
using Sirenix.OdinInspector;

public class ButtonWithValues: MonoBehaviour, IFakeClick
{	
	public List<string> multilanguageIDS = new List<string>();

	public Action onClick;
	public Action onEnter;
	public Action onExit;

	public GameObject highlightImage;
	public GameObject defaultImage;
	public MultilanguageUIAutotext targetMultilanguageAuto;
	int valueToUse;

	public void SetValue(int pos)
    {
		valueToUse = pos;

		SetText();
	}

	public void SetText()
    {
		// Mathf.Repeat wraps the index, so with three IDs a value of 4 shows entry 1 and -1 shows
		// entry 2.
		targetMultilanguageAuto.Setup(multilanguageIDS[(int)Mathf.Repeat(valueToUse, multilanguageIDS.Count)]);
	}

	public virtual void OnMouseClick(MouseData data = null)
	{
		onClick?.Invoke();
		SetText();
	}

	public virtual void MouseEnter(MouseData data = null)
	{
		highlightImage?.SetActive(true);
		onEnter?.Invoke();
	}

	public virtual void MouseExit(MouseData data = null)
	{
		highlightImage?.SetActive(false);
		onExit?.Invoke();
	}
}
