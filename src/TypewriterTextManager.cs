/*
 * Plays typewriter and next-line sounds, each on its own AudioSource with a randomly picked clip.
 * A call starts a sound only when that source is idle, so calls made while it plays are dropped
 * rather than restarting it.
 */
using UnityEngine;

public class TypewriterTextManager : MonoBehaviour
{
    public AudioSource TypewriterSource;
    public AudioClip[] TypewriterClips;

    public AudioSource NextLineSource;
    public AudioClip[] NextLineClips;

    public int charsPerFrame = 1;
    public int skipTextSpeedMultiplier = 7;
    public float secondsToAddChar = 0.015f;

    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() { }

    public void PlaySFX(SFX name)
    {
        if (name == SFX.Typewriter)
        {
            if (!TypewriterSource.isPlaying)
            {
                // The float Range includes both ends, giving a pitch from 0.85 to 0.95. The int
                // Range excludes its maximum, so the clip index runs from 0 to Length - 1.
                float pitchRandom = Random.Range(0.85f, 0.95f);

                int clipRandom = Random.Range(0, TypewriterClips.Length);

                TypewriterSource.clip = TypewriterClips[clipRandom];
                TypewriterSource.Play();
                // Set after Play, the pitch still applies to the clip that is now playing.
                TypewriterSource.pitch = pitchRandom;
            }
        }
        else if (name == SFX.NextLine)
        {
            if (!NextLineSource.isPlaying)
            {
                int clipRandom = Random.Range(0, NextLineClips.Length);

                NextLineSource.clip = NextLineClips[clipRandom];
                NextLineSource.Play();
            }
        }
    }

    public enum SFX
    {
        Typewriter,
        NextLine
    }
}
