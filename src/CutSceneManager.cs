/*
 * Plays scene cinematics on request. SendAsyncPackage resolves a video id through the gameplay
 * scene manager, SetVideo stores the result and resets the two-step skip buttons, PreloadVideo
 * prepares the clip, and PlayCurrentVideo shows it and plays it. Loading runs in two phases driven
 * by VideoPlayer events and tracked in currState: prepareCompleted starts a warm-up play, and the
 * started event stops it again and reports ready. Hide clears the callbacks, the stored video and
 * the render target, and returns to the idle state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Video;

public class CutSceneManager : TormentedManager
{
    #region Packet
    /// <summary>
    /// Base type for packets accepted by SendAsyncPackage; only the CinematicVideo subtype is acted
    /// on, and any other packet is ignored.
    /// </summary>
    public class CutSceneManagerPacket : TSManagerPacket
    {
    }

    public class CinematicVideo : CutSceneManagerPacket
    {
        public enum PlayBackOption
        {
            None,
            Play,
        }

        public PlayBackOption playBackOption;

        /// <summary>
        /// Looked up on the current scene through the gameplay scene manager; an id with no match
        /// means no video is played.
        /// </summary>
        public string videoID;
    }
    #endregion

    [SerializeField]
    private VideoPlayer videoPlayer;
    [SerializeField]
    private GameObject videoTexture;
    [SerializeField]
    private TopPanelButton m_exitbutton;
    [SerializeField]
    private TopPanelButton pre_exitbutton;
    

    /// <summary>
    /// The video currently queued: set by SetVideo, cleared by Hide, and read by PreloadVideo and
    /// both skip handlers, which need it to be non-null.
    /// </summary>
    private SceneDataSO.SceneVideo m_video;

    private Action OnVideoLoadingReadyCallback;

    private Action OnVideoEndCallback;

    private IGameplaySceneManager m_gameplayManager;
    
    /// <summary>
    /// LoadingA waits for prepareCompleted and LoadingB waits for the warm-up play to report
    /// started; each event handler acts only in the state it expects, and an event arriving in any
    /// other state does nothing.
    /// </summary>
    public enum PlaybackState
    {
        None,
        Loading,
        ReadyForPlay,
        Playing,
        OnEnd,
        LoadingA,
        LoadingB
    }
    
    public PlaybackState currState;
    
    private void OnDestroy()
    {
        m_gameplayManager = null;
    }

    /// <summary>
    /// First half of the two-step skip: a click on the pre-exit button swaps it for the real exit
    /// button and moves UI selection onto it, but only when the current video is marked skippable.
    /// </summary>
    public void PreSkip(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour)
    {
        if (buttonBehaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick)
        {
            if (m_video.isSkippable) {
                m_exitbutton.gameObject.SetActive(true);
                EventSystem.current.SetSelectedGameObject(m_exitbutton.GetButton()?.gameObject);
                pre_exitbutton.gameObject.SetActive(false);
            }
        }
    }
    
    public void Skip(MenuImageButtonBehaviour.ButtonBehaviour buttonBehaviour)
    {
        // Before playback has started there is no end callback yet, and the skip waits for it.
        if (m_video.isSkippable && OnVideoEndCallback != null && buttonBehaviour == MenuImageButtonBehaviour.ButtonBehaviour.PointerClick) {
            // The end callback runs before Hide, because Hide sets it to null.
            OnVideoEndCallback.Invoke();
            Hide();
        }
    }

    public SceneDataSO.SceneVideo CurrentVideoInfo {
        get => m_video;
    }
    
    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        // Null is passed to the base, and the readiness callback is invoked here instead, after
        // the player events have been subscribed.
        base.InitialSetup(managerRefs, null);

        this.m_gameplayManager = managerRefs.gameplaySceneManager;

        currState = PlaybackState.None;

        videoTexture.SetActive(false);
        videoPlayer.started += VideoPlayerOnStarted;
        videoPlayer.loopPointReached +=  VideoPlayerOnLoopPointReached;
        videoPlayer.errorReceived += VideoPlayerOnErrorReceived;
        videoPlayer.prepareCompleted += VideoPlayerOnPrepareCompleted;
        
        onManagerReady?.Invoke(true);
    }

    /// <summary>
    /// Phase one of loading: once the clip is prepared, a play is started, and its started event
    /// completes loading in VideoPlayerOnStarted.
    /// </summary>
    private void VideoPlayerOnPrepareCompleted(VideoPlayer source)
    {
        if (currState == PlaybackState.LoadingA)
        {
            currState = PlaybackState.LoadingB;
            videoPlayer.Play();
        }
    }

    /// <summary>
    /// During loading, a pending preload is reported ready anyway, and its callback is cleared
    /// before it runs so it can fire only once. If that callback starts playback, the state is then
    /// Playing, and the second check also fires the end callback within this same call.
    /// </summary>
    private void VideoPlayerOnErrorReceived(VideoPlayer source, string message)
    {
        Debug.LogError(message);
        if (currState == PlaybackState.LoadingA || currState == PlaybackState.LoadingB)
        {
            currState = PlaybackState.ReadyForPlay;
            Action onReady = OnVideoLoadingReadyCallback;
            OnVideoLoadingReadyCallback = null;
            onReady?.Invoke();
        }
        if (currState == PlaybackState.Playing)
        {
            currState = PlaybackState.OnEnd;
            OnVideoEndCallback?.Invoke();
        }
    }

    /// <summary>
    /// The player is paused rather than stopped, and the state leaves Playing, so a repeated loop
    /// event does not invoke the end callback again.
    /// </summary>
    private void VideoPlayerOnLoopPointReached(VideoPlayer source)
    {
        if (currState == PlaybackState.Playing)
        {
            videoPlayer.Pause();
            currState = PlaybackState.OnEnd;
            OnVideoEndCallback?.Invoke();
        }
    }

    /// <summary>
    /// Phase two of loading: the warm-up play is stopped and the state becomes ready. The callback
    /// is invoked before it is cleared, so a callback that starts another preload also has its new
    /// callback cleared here.
    /// </summary>
    private void VideoPlayerOnStarted(VideoPlayer source)
    {
        if (currState == PlaybackState.LoadingB)
        {
            videoPlayer.Stop();
            
            currState = PlaybackState.ReadyForPlay;
            OnVideoLoadingReadyCallback?.Invoke();
            OnVideoLoadingReadyCallback = null;
        }
    }

    /// <summary>
    /// Only turns on the video surface; playback itself goes through PreloadVideo and
    /// PlayCurrentVideo.
    /// </summary>
    public void StartVideo(string videoId, VideoClip videoToPlay, Action videoEndCallback)
    {
        videoTexture.SetActive(true);
    }


    /// <summary>
    /// Returns the first entry flagged as an entry video, in array order, or null when the array is
    /// null or no entry is flagged.
    /// </summary>
    public SceneDataSO.SceneVideo GetFirstVideoToPlay(SceneDataSO.SceneVideo[] sceneVideos)
    {
        if (sceneVideos == null)
            return null;
        
        foreach (SceneDataSO.SceneVideo videos in sceneVideos)
        {
            if (videos.isEntrySceneVideo)
            {
                return videos;
            }
        }

        return null;
    }

    /// <summary>
    /// Storing a video also re-runs the button setup, so each new video starts with the pre-exit
    /// button shown and selected.
    /// </summary>
    public void SetVideo(SceneDataSO.SceneVideo startVideo)
    {
        m_video = startVideo;
        
        InitialSetup();
    }

    public void InitialSetup()
	{
		m_exitbutton.InitialSetup();
		pre_exitbutton.InitialSetup();
		m_exitbutton.gameObject.SetActive(false);
		pre_exitbutton.gameObject.SetActive(true);
		EventSystem.current.SetSelectedGameObject(pre_exitbutton.GetButton()?.gameObject);
		// The handlers are reassigned on every setup because Hide sets both of them to null.
		m_exitbutton.OnButtonEvent = Skip;
		pre_exitbutton.OnButtonEvent = PreSkip;
	}
	
    public bool HasVideoOnQueue()
    {
        // True from SetVideo until Hide.
        return m_video != null;
    }
    
    public void PreloadVideo(Action onVideoPreloadReady)
    {
        OnVideoLoadingReadyCallback = onVideoPreloadReady;
        // Needs a video stored by SetVideo first, because the clip is read from it.
        videoPlayer.clip = m_video.VideoUrl;
        currState = PlaybackState.LoadingA;
        videoPlayer.Prepare();
    }
    
    public void PlayCurrentVideo(Action OnVideoEnd)
    {
        currState = PlaybackState.Playing;
        // The end callback is replaced rather than combined, so only the latest caller is
        // notified.
        OnVideoEndCallback = OnVideoEnd;
        videoTexture.SetActive(true);
        videoPlayer.Play();
    }

    /// <summary>
    /// Returns to the idle state, then clears the player's target texture. It does this by making
    /// that texture the active render target, clearing both colour and depth to transparent, and
    /// restoring the render target that was active before.
    /// </summary>
    public void Hide()
    {
        OnVideoLoadingReadyCallback = null;
        OnVideoEndCallback = null;
        videoPlayer.Stop();
        m_video = null;
        currState = PlaybackState.None;
        videoTexture.SetActive(false);
        m_exitbutton.OnButtonEvent = null;
        pre_exitbutton.OnButtonEvent = null;
        
        RenderTexture rt = RenderTexture.active;
        RenderTexture.active = videoPlayer.targetTexture;
        GL.Clear(true, true, Color.clear);
        RenderTexture.active = rt;
    }

    public void SendAsyncPackage(CutSceneManagerPacket packet)
    {
        if (packet is CinematicVideo cutscene)
        {
            var so = m_gameplayManager.GetCutsceneVideoOnCurrScene(cutscene.videoID);
            // An unknown id still calls OnReady, so the sender is released without any playback.
            if (so == null) {
                Debug.LogError("Cant find video id: " + cutscene.videoID + "on current scene");
                packet.OnReady();
                return;
            }
            SetVideo(so);
            // The sender's OnReady becomes the end callback, so it fires when the cutscene ends,
            // errors during playback, or is skipped.
            PreloadVideo(() => 
            {
                PlayCurrentVideo(packet.OnReady);
            });
        }
    }
}
