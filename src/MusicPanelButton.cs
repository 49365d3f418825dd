/*
 * Pedestal button of the music panel: when enabled and not already animating, it plays its clip
 * and sound and adds its key to the actor's KeyList.
 */
using UnityEngine;

public class MusicPanelButton : PuzzleModelInteractuableButtonBase
{
    public MusicPanelActor mainActor;
    public string key = "";
    public string sfxID;
    /// <summary>
    /// Does not call the base handler, so the base's default animation and AudioSource are not
    /// played here.
    /// </summary>
    public override void MouseUpAsButton()
    {
        if (!m_isEnabled) return;
        if (animationOnButton.isPlaying) return;

        animationOnButton?.Stop();
        animationOnButton?.Play("ButtonPedestal");
        SFXManagerProxy.Instance.PlaySFXWithLocation(sfxID, gameObject);
        // The key goes into the actor's shared list, so presses on all buttons build one combined
        // sequence.
        mainActor.m_keyList.AddKey(key);
    }

    public void SetPuzzleReady()
    {
        animationOnButton?.Stop();
        animationOnButton?.Play("botonPedestalExito");
    }

    public void ResetButton()
    {
        soundOnButton.Stop();
    }
    
    public void EnableButton(bool enable)
    {
        m_isEnabled = enable;
    }
}
