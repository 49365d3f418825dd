/*
 * After the base press handling, and only when enabled, plays the optional button animation and
 * audio. Either one may be left unassigned.
 */
using UnityEngine;

public class PuzzleModelInteractuableButtonBase : PuzzleModelInteractuable
{
    [SerializeField] protected Animation animationOnButton;
    [SerializeField] protected AudioSource soundOnButton;

    public override void MouseUpAsButton()
    {
        base.MouseUpAsButton();

        if (!m_isEnabled) return;

        if (animationOnButton) animationOnButton.Play();
        if (soundOnButton) soundOnButton.Play();
    }
}
