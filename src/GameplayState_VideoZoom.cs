/*
 * Plays the queued cutscene video as a gameplay state: it preloads the video, starts playback, and
 * then lets the loading curtain continue. When playback ends it may record the video as seen for
 * the current scene, and it always sends CloseVideoZoom; leaving hides the cutscene player.
 */
using Abstract.FSM;
using UnityEngine;

public class GameplayState_VideoZoom : FSMBehaviour
{
    ILoadingScreenSceneManager m_loadingScreen;
    CutSceneManager m_cutSceneManager;
    UserDataManager m_userData;
    private IGameplaySceneManager _mGameplaySceneManager;

    public GameplayState_VideoZoom(GameplayState_MenuBase.MenuBaseRefs menuBaseRefs, FSMState stateVideoZoom) : base(
        stateVideoZoom)
    {
        m_loadingScreen = menuBaseRefs.m_loadingScreen;
        m_cutSceneManager = menuBaseRefs.m_cutSceneManager;
        m_userData = menuBaseRefs.m_userDataManager;
        _mGameplaySceneManager = menuBaseRefs.MGameplaySceneManager;
    }

    public override void Destroy()
    {
        base.Destroy();
        m_loadingScreen = null;
        m_cutSceneManager = null;
        m_userData = null;
        _mGameplaySceneManager = null;
}

    public override void OnEnter(string eventID = "None")
    {
        // With nothing queued, only a log line is written and no close event is sent, so the state
        // stays active.
        if (m_cutSceneManager.HasVideoOnQueue())
        {
                m_cutSceneManager.PreloadVideo(OnVideoPreloadReady);
        }
        else
        {
            Debug.Log("Error: video on queue");
        }
    }

    public override void OnExit(string eventID = "None")
    {
        m_cutSceneManager.Hide();
    }

    void OnVideoPreloadReady()
    {
        m_cutSceneManager.PlayCurrentVideo(OnVideoEnd);
        // The curtain continues only after preloading, so the video is ready by the time the
        // screen clears.
        LoadingCurtainsManager.ContinueCurtain(OnCurtainReady);
    }

    void OnCurtainReady()
    {
        
    }

    void OnVideoEnd()
    {
        // Videos flagged alwaysShowVideo are not recorded, so they can play again on later visits.
        if (!m_cutSceneManager.CurrentVideoInfo.alwaysShowVideo)
        {
            var videoId = m_cutSceneManager.CurrentVideoInfo.VideoID;
            var sceneId = _mGameplaySceneManager.GetCurrentSceneID();
            m_userData.AddCutSceneVideo(sceneId, videoId);
        }

        GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.CloseVideoZoom.ToString());
    }
}
