/*
 * Shows a numeric badge on a grid slot, made of a background and TextMeshPro text. Enable toggles
 * it and resets the text to 0, and SetValue writes the number.
 */
using TMPro;
using UnityEngine;

public class GridItemItemCount : MonoBehaviour
{
	[SerializeField] private GameObject BackgroundImage;
	[SerializeField] private GameObject Text;
	private TextMeshProUGUI m_text;

	public void Enable(bool enable)
	{
		EnableInternalObjects(enable);
		// Fetched lazily so Enable works even before InitialSetup has run.
		if (!m_text)
		{
			m_text = Text.GetComponent<TextMeshProUGUI>();
		}
		m_text.text = "0";
	}

	private void OnDestroy()
	{
		m_text = null;
		Text = null;
		BackgroundImage = null;
	}

	public void SetValue(int value)
	{
		m_text.text = value.ToString();
	}

	private void EnableInternalObjects(bool enable)
	{
		BackgroundImage.SetActive(enable);
		Text.SetActive(enable);
	}

	public void InitialSetup()
	{
		EnableInternalObjects(false);
		m_text = Text.GetComponent<TextMeshProUGUI>();
	}
}
