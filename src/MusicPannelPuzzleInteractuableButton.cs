/*
 * Pedestal button used by PuzzlePanelMusical. PuzzlePanelMusical casts every interactable to this
 * type when the puzzle is solved.
 */
using UnityEngine;

public class MusicPannelPuzzleInteractuableButton : PuzzleModelInteractuableButtonBase
{
    [SerializeField] public MusicPanelActor mainActor;

    /// <summary>
    /// The base call already plays the default clip and sound when enabled. This then restarts the
    /// named clip and plays the sound again.
    /// </summary>
    public override void MouseUpAsButton()
    {
        base.MouseUpAsButton();
        if (!m_isEnabled) return;

        animationOnButton.Stop();
        animationOnButton.Play("ButtonPedestal");
        soundOnButton.Play();
    }

    public void SetPuzzleReady()
    {
        animationOnButton.Stop();
        animationOnButton.Play("botonPedestalExito");
    }

    public void ResetButton()
    {
        soundOnButton.Stop();
    }
}
