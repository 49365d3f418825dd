/*
 * Holds one cinematic's settings as read by CinematicManager: the director to play, player
 * placement, curtain type and times, subtitle and audio options, and player visibility flags.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using Sirenix.OdinInspector;

public class SceneCinematicData : MonoBehaviour
{
    public string CinematicIDName;
    [Tooltip("The director in where the Timeline reference")]
    public PlayableDirector Director;
    [Header("Positioning")]
    public Transform StartPoint;
    [Tooltip("Position where the player will start after the cinematic")]
    public Transform EndPoint;
  
    [Header("Curtains")]
    [Tooltip("Uses fade in and out curtains when cinematic starts and ends")] 
    public TypeOfCurtain typeOfCurtain;
    /// <summary>
    /// Raised by RequestSubtitle; CinematicManager hooks it to its menu manager's subtitle request
    /// while this cinematic is current.
    /// </summary>
    public Action OnSubtitleRequest;

    [Header("Subtitles")]
    [Tooltip("The subtitle commentary id")] 
    public string subsID;
    [Tooltip("Triggers a conversation after the cinematic If not null")]
    public HintableBehaviour conversationBehaviour;
    
    [Header("Audio")]
    [Tooltip("If true, turns off game music to use one provided by the timeline")]
    public bool UseTimelineAudio;
    public bool StartAudioAfterCinematic;
    public MusicAfterCinematicType MusicAfterCinematic;
    public string CinematicSFXID;
    public float seekTime;
    public bool loopSFX;
    
    [ContextMenu("Request subtitle")]
    public void RequestSubtitle()
    {
        OnSubtitleRequest?.Invoke();
    }

    /// <summary>
    /// NoCurtain skips fades, while Both adds fades before and after the timeline.
    /// </summary>
    public enum TypeOfCurtain
    {
        NoCurtain,
        OnlyIntro,
        OnlyOutro,
        Both
    }

    [ShowIf("StartAudioAfterCinematic", true)]
    public enum MusicAfterCinematicType
    {
        Normal,
        Battle,
        Puzzle,
        Phantasm
    }

    /// <summary>
    /// TurnOffPlayerOnCinematic hides the player mesh during the run; TurnOnPlayerAfterCinematic
    /// sets its visibility once the run ends.
    /// </summary>
    [Tooltip("Turns off the player and activates it when the cinematic is finished")]
    public bool TurnOffPlayerOnCinematic = true;
    public bool TurnOnPlayerAfterCinematic = true;
    public bool UseBlackBars = true;

    /// <summary>
    /// Seconds pushed to the curtain manager for each fade and for the minimum black hold.
    /// </summary>
    public float CurtainFadeTime = 1f;
    public float CurtainBlackTime = 2f;
}
