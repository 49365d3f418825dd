/*
 * Phonograph that plays a clip and spins its rotating parts while active. The Play button starts
 * it, or restarts the clip if it is already active, and the Stop button stops it. Update stops it
 * when the clip ends on its own, and disabling the puzzle also stops it.
 */
using UnityEngine;

public class PhonographPuzzle : HintablePuzzleBehaviour
{
    [SerializeField]
    private AudioSource phonographAudio;

    [SerializeField]
    private AutoRotate[] phonographRotation;

    private bool m_isActivePhonograph = false;

    public override void DisablePuzzle()
    {
        base.DisablePuzzle();
        Play(false);
    }

    public override void Update()
    {
        base.Update();
        // Ends the active state when the clip finishes, so the rotation stops together with the
        // audio.
        if(m_isActivePhonograph && !phonographAudio.isPlaying)
        {
            Play(false);
        }
    }

    public override void ModelInteractableOnPress(string interactableId)
    {
        if (interactableId == "PlayButton")
        {
            if (!m_isActivePhonograph)
            {
                Play();
            }
            else
            {
                // While already active, AudioSource.Play restarts the clip from the beginning.
                phonographAudio.Play();
            }
        }
        else if(interactableId == "StopButton" && m_isActivePhonograph)
        {
            Play(false);
        }
        
    }

    private void Play(bool enablePlay = true)
    {
        m_isActivePhonograph = enablePlay;

        foreach (var item in phonographRotation)
        {
            // All rotators follow the same on/off state as the audio.
            item.isRotating = enablePlay;
        }

        if (enablePlay)
        {
            phonographAudio.Play();
        } else
        {
            phonographAudio.Stop();
        }
    }
}
