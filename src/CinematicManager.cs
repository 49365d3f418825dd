/*
 * Plays scene cinematics driven by flow packets. A packet's id is mapped through the scene data to
 * a SceneCinematicData entry, whose PlayableDirector is played while Update counts elapsed time to
 * decide the end. Optional fade curtains wrap the start and end through LoadingCurtainsManager
 * callbacks, so control resumes in SetupPreCinematicReferences and EndCinematic only after a
 * fade-in has reached black. currState, curtainState, onCurtains and the skip flags are shared by
 * these callbacks and the input handler, and EndCinematic resets them for the next run.
 */
using System;
using Cinemachine;
using static FlowDirector.Nodes.ActorController.ActorCinematic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;

public class CinematicManager : TormentedManager
{
    public enum CinematicState
    {
        WaitingStart,
        Playing,
        Ended
    }
    
    private enum CurtainsState
    {
        None,
        FadingIn,
        FadingOut,
        Black
    }
    
    public Action OnCinematicComplete;
    /// <summary>
    /// Holds the packet's end action for the current run; EndCinematic invokes it once and then
    /// clears it.
    /// </summary>
    public Action OnCinematicCompleteCallback;
    private SceneCinematicData[] allSceneCinematics;
    private SceneCinematicData currentCinematicData;
    private CinemachineBrain m_cinemachineBrain;
    public CinemachineBlenderSettings m_cinemachineCurtainBlendingSetting;
    private IGameplaySceneManager m_gameplaySceneManager;
    /// <summary>
    /// WaitingStart between runs, Playing while Update counts director time, and Ended from a skip
    /// or an end until RestartManager sets it back to WaitingStart inside EndCinematic.
    /// </summary>
    public CinematicState currState;
    private CurtainsState curtainState;
    private GameplayMenuManager m_gameplayMenuManager;
    private PlayerMovementManager m_playerManager;
    private float m_directorTimeCounter;
    private SceneCinematicRefs m_sceneCinematicRefs;
    private UserInputManager m_userInputManager;
    public Action<UserInputManager.UserAction, object> UserActionEvent;
    /// <summary>
    /// True only while an intro curtain started in StartCinematicFromPacket is running; it blocks
    /// skipping and is cleared when the fade-out reports back.
    /// </summary>
    private bool onCurtains = false;
    /// <summary>
    /// Set by the first AnyButton press to arm skipping; cleared when the hint times out or a run
    /// ends.
    /// </summary>
    private bool m_triedToSkipCinematic = false;
    private bool m_cinematicSkipped = false;
    private bool m_runSkipTimer;
    public float m_skipTimer;
    /// <summary>
    /// Seconds the skip hint stays up, and a skip press is accepted, after arming.
    /// </summary>
    public float skipHintTime = 2f;
    private UserDataManager m_userDataManager;
    private Packet currentPacket;

    /// <summary>
    /// Caches the managers used during cinematics and reports ready at once; the base gets no
    /// callback, so readiness is signalled only here.
    /// </summary>
    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs, null);
        currState = CinematicState.WaitingStart;
        curtainState = CurtainsState.None;
        m_gameplaySceneManager = managerRefs.gameplaySceneManager;
        m_gameplayMenuManager = managerRefs.menuManager;
        m_userInputManager = managerRefs.inputManager;
        m_playerManager = managerRefs.characterManager;
        m_userDataManager = managerRefs.userDataManager;
        
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        
        currState = CinematicState.WaitingStart;
        curtainState = CurtainsState.None;
        
        m_sceneCinematicRefs = m_managerRefs.sceneRequiredComponents.SceneCinematicRefs;

        // Any exception while reaching the scene camera is ignored, leaving m_cinemachineBrain as
        // it was; SetCinemachineBlending checks it before use.
        try
        {
            m_cinemachineBrain = m_managerRefs.sceneRequiredComponents.CameraGameplayRefs.SceneCamera;
        }
        catch (Exception)
        {
        }
        
        SetCinematicCarolineClothes();

        onManagerReady?.Invoke(true);
    }
    
    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        
        currState = CinematicState.WaitingStart;
        curtainState = CurtainsState.None;
        
        onManagerReady?.Invoke(true);
    }

    /// <summary>
    /// Searches every root object of the active scene, including inactive children, and gives each
    /// skin switcher flagged as cinematic the user's current skin.
    /// </summary>
    public void SetCinematicCarolineClothes()
    {
        var scene = SceneManager.GetActiveScene(); 
	    var rootObjects = scene.GetRootGameObjects();

        foreach (var rootObject in rootObjects)
        {
            var skinSwitchers = rootObject.GetComponentsInChildren<CarolineSkinSwitcher>(true);
            foreach(CarolineSkinSwitcher skin in skinSwitchers)
            {
                if (skin.isCinematicFBX)
                {
                    skin.EnableSkin(m_userDataManager.GetCurrentSkin());
                }
            }
        }
    }

    private void ShowPlayer(bool value)
    {
        if (m_playerManager)
        {
            m_playerManager.ShowPlayerMesh(value);
        }
    }

    private void RequestSceneCinematics()
    {
        if (m_sceneCinematicRefs != null)
        {
            allSceneCinematics = m_sceneCinematicRefs.GetAllSceneCinematics();
        }
        else
        {
            Debug.Log("Cinematics refs not found in this scene");
        }
    }

    public void SetCinemachineBlending(CinemachineBlenderSettings cinematicBlending)
    {
        if (m_cinemachineBrain)
        {
            m_cinemachineBrain.m_CustomBlends = cinematicBlending;
        }
    }
    
    /// <summary>
    /// Entry point for a flow packet. The packet's cinematic id is resolved against the current
    /// scene ID into the name used by the scene's SceneCinematicData entries, input is subscribed
    /// for skipping, and with an intro curtain the rest of the setup waits in
    /// SetupPreCinematicReferences until the curtain reaches black.
    /// </summary>
    public void StartCinematicFromPacket(FlowDirector.Nodes.ActorController.ActorCinematic.Packet packet)
    {
        currentPacket = packet;
        
        curtainState = CurtainsState.None;
        m_triedToSkipCinematic = false;
        
        if (m_gameplaySceneManager == null)
        {
            Debug.LogError("GameplaysceneManger not founded, maybe you forgot to put the cinematic reference it on the scene references gameobject");
            return;
        }
        
        string sceneID = m_gameplaySceneManager.GetCurrentSceneID();
        SceneDataSO.CinematicGlobalnfo cinematicInSceneID = m_gameplaySceneManager.GetSceneData().GetSingleCinematicGlobalInfo(sceneID, packet.cinematicId);
        if (cinematicInSceneID == null)
        {
            Debug.LogError("Cinematic not found with id: " + packet.cinematicId + " on scene id: " + sceneID);
            return;
        }

        SetCurrentCinematic(cinematicInSceneID.CinematicInSceneID);
        m_userInputManager.UserActionEvent += OnUserActionEvent;
        
        // Curtain times are read from currentCinematicData, so this must follow
        // SetCurrentCinematic.
        SetCurtainsTimes();
        if (currentCinematicData.UseTimelineAudio)
        {
            m_managerRefs.musicManager.StopAllMusic();
        }
        
        if(UseIntroCurtain())
        {
            onCurtains = true;
            SetCurtainsTimes();
            curtainState = CurtainsState.FadingIn;
            LoadingCurtainsManager.StartCurtain(SetupPreCinematicReferences);
        }
        else
        {
            SetupPreCinematicReferences();
        }
    }

    /// <summary>
    /// When an intro curtain is used this runs while the screen is covered: skins, player
    /// visibility and black bars change unseen, the timeline starts, and only then is the curtain
    /// told to fade out, whose callback clears onCurtains.
    /// </summary>
    private void SetupPreCinematicReferences()
    {
        SetCinematicCarolineClothes();
        
        ShowPlayer(!RemovePlayerOnCinematic());
        
        if (currentCinematicData.UseBlackBars)
        {
            LoadingCurtainsManager.SetCinematicBlackBars(true);
        }

        SetCurtainsTimes();
        StartCinematicTimeline(currentPacket.OnCinematicEnd);

        if (onCurtains)
        {
            curtainState = CurtainsState.FadingOut;
            LoadingCurtainsManager.ContinueCurtain(OnCurtainBlackWaitFinished);
        }
    }

    /// <summary>
    /// The first entry whose CinematicIDName equals the id wins. Its subtitle is set if it has one,
    /// and its OnSubtitleRequest is routed to the menu manager; CloseSubtitleMenu removes that
    /// handler. If nothing matches, currentCinematicData keeps its previous value, so the log below
    /// appears only when none was set before.
    /// </summary>
    public void SetCurrentCinematic(string cinematicId)
    {
        RequestSceneCinematics();

        foreach (SceneCinematicData sceneCinematic in allSceneCinematics)
        {
            if (cinematicId == sceneCinematic.CinematicIDName)
            {
                currentCinematicData = sceneCinematic;
                if (!string.IsNullOrEmpty(currentCinematicData.subsID) )
                {
                    m_gameplayMenuManager.SetSubtitle(currentCinematicData.subsID);     
                }
                currentCinematicData.OnSubtitleRequest += OnRequestNextSubtitleDisplay;
                return;
            }
        }

        if (currentCinematicData == null)
        {
            Debug.Log("cinematic not founded");
            return;
        }
    }

    public void OnRequestNextSubtitleDisplay()
    {
        m_gameplayMenuManager.RequestSubtitle();
    }

    private void Update()
    {
        // Counts time since Director.Play instead of reading the director. For a 10 s timeline the
        // run ends once 9 s have passed, and a timeline shorter than 1 s ends on the first counted
        // frame.
        if (currState == CinematicState.Playing)
        {
            m_directorTimeCounter += Time.deltaTime;

            if (m_directorTimeCounter >= currentCinematicData.Director.duration - 1) // The timeline duration could be higher than the curtain time, so we force to end with a minor time to support audio fade out
            {
                m_directorTimeCounter = 0;
                OnCinematicTimelineEnded();
            }
        }

        // Skip window: once skipHintTime seconds pass without a skip, the hint hides and the next
        // AnyButton press must arm skipping again.
        if (m_runSkipTimer)
        {
            m_skipTimer += Time.deltaTime;
            if (m_skipTimer > skipHintTime)
            {
                m_runSkipTimer = false;
                m_skipTimer = 0;
                m_triedToSkipCinematic = false;

                LoadingCurtainsManager.ShowSkipCinematicHint(false);
            }
        }
    }

    public float GetCurtainFadeInOutTime()
    {
        return currentCinematicData.CurtainFadeTime;
    }

    public float GetCurtainBlackTime()
    {
        return currentCinematicData.CurtainBlackTime;
    }

    /// <summary>
    /// Resets the counter and rewinds the director so a replayed timeline starts from zero. Curtain
    /// blends are swapped in only when a curtain type is set, and EndCinematic removes them.
    /// </summary>
    public void StartCinematicTimeline(Action OnCinematicEnd)
    {
        if (currentCinematicData == null)
        {
            return;
        }
        m_directorTimeCounter = 0;

        if (currentCinematicData.Director.time > 0)
        {
            currentCinematicData.Director.time = 0;
        }

        if (UseCurtains())
        {
            SetCinemachineBlending(m_cinemachineCurtainBlendingSetting);
        }
        
        currState = CinematicState.Playing;
        OnCinematicCompleteCallback = OnCinematicEnd;
        currentCinematicData.Director.Play();
        
        if (!String.IsNullOrEmpty(currentCinematicData.CinematicSFXID))
        {
            // The SFX plays on the channel named CinematicSFX, the same name
            // SetupAudioPostTimeline fades after a skip, and then seeks to seekTime.
            SFXManagerProxy.Instance.PlayMonolithicSFX("CinematicSFX", currentCinematicData.CinematicSFXID,
                1f, currentCinematicData.loopSFX, sfxGroup: GlobalSFXManager.SoundChannels.Default);
            SFXManagerProxy.Instance.GetMonolithicReference("CinematicSFX").time = currentCinematicData.seekTime;
        }
    }

    /// <summary>
    /// Called by Update when time runs out; with an outro curtain, EndCinematic waits until the
    /// screen is black.
    /// </summary>
    public void OnCinematicTimelineEnded()
    {
        if(UseOutroCurtain())
        {
            SetCurtainsTimes();
            
            curtainState = CurtainsState.FadingIn;
            LoadingCurtainsManager.StartCurtain(EndCinematic);
        }
        else
        {
            EndCinematic();
        }
    }
    
    /// <summary>
    /// A skipped run cuts the timeline early, so its cinematic SFX is faded here. Music restarts
    /// only if StartAudioAfterCinematic is set, with the branch picked by MusicAfterCinematic.
    /// </summary>
    private void SetupAudioPostTimeline()
    {
        if (m_cinematicSkipped)
        {
            SFXManagerProxy.Instance.StopMonolithicSFXWithFade("CinematicSFX");   
        }
        
        if (currentCinematicData.StartAudioAfterCinematic)
        {
            m_managerRefs.musicManager.InitMusicManager();
            
            if (currentCinematicData.MusicAfterCinematic == SceneCinematicData.MusicAfterCinematicType.Normal)
            {
                m_managerRefs.musicManager.InitNormalMusic();
            }
            if (currentCinematicData.MusicAfterCinematic == SceneCinematicData.MusicAfterCinematicType.Battle)
            {
                m_managerRefs.musicManager.InitBattleMusic();
            }
            if (currentCinematicData.MusicAfterCinematic == SceneCinematicData.MusicAfterCinematicType.Phantasm)
            {
                m_managerRefs.musicManager.StartPhantasmMusic(2f);
            }
        }
    }

    /// <summary>
    /// Shared end for natural and skipped runs. The callback sees currState Ended before
    /// RestartManager sets it back to WaitingStart, and input is unsubscribed so later presses no
    /// longer reach this manager. A fade-out is requested when an outro curtain or a skip curtain
    /// has blacked the screen.
    /// </summary>
    public void EndCinematic()
    {
        m_triedToSkipCinematic = false;
        SetupAudioPostTimeline();
        
        TeleportToEndPosition();
        LoadingCurtainsManager.SetCinematicBlackBars(false);
        
        currState = CinematicState.Ended;
        OnCinematicCompleteCallback?.Invoke();
        OnCinematicCompleteCallback = null;
        
        ShowPlayer(currentCinematicData.TurnOnPlayerAfterCinematic);
        
        RemoveCinemachineBrainCustomBlending();
        RestartManager();

        m_userInputManager.UserActionEvent -= OnUserActionEvent;
        
        if(UseOutroCurtain() || m_cinematicSkipped)
        {
            curtainState = CurtainsState.FadingOut;
            LoadingCurtainsManager.ContinueCurtain(OnCurtainBlackWaitFinished);
        }
    }

    /// <summary>
    /// Setting Ended at once stops Update's counter and makes OnUserActionEvent ignore input, so a
    /// second press during the curtain cannot start another skip.
    /// </summary>
    public void SkipCinematic()
    {
        if (currState == CinematicState.Ended || m_cinematicSkipped)
        {
            return;
        }
        
        currState = CinematicState.Ended;
        m_cinematicSkipped = true;
        
        curtainState = CurtainsState.FadingIn;
        LoadingCurtainsManager.StartCurtain(SkipToLastFrame);
    }

    /// <summary>
    /// Jumps the director to the asset's full duration and evaluates it, so objects take their
    /// final-frame state before the scene is revealed.
    /// </summary>
    private void SkipToLastFrame()
    {
        currentCinematicData.Director.time = currentCinematicData.Director.playableAsset.duration;
        currentCinematicData.Director.Evaluate();
        
        curtainState = CurtainsState.Black;
        EndCinematic();
    }

    private void CloseSubtitleMenu()
    {
        m_gameplayMenuManager.CloseCommentaryMenu();
        currentCinematicData.OnSubtitleRequest -= OnRequestNextSubtitleDisplay;
    }

    public void TurnOffCurrentCinematicObject()
    {
        currentCinematicData.gameObject.SetActive(false);
        currentCinematicData.gameObject.SetActive(false);
    }

    public void RemoveCinemachineBrainCustomBlending()
    {
        SetCinemachineBlending(null);
    }

    public void TeleportToStartPosition(Transform teleportedObject)
    {
        if (currentCinematicData.StartPoint != null)
        {
            m_playerManager.SetPlayerPosition(currentCinematicData.StartPoint);
        }
    }

    public void TeleportToEndPosition()
    {
        if (currentCinematicData.EndPoint != null)
        {
            m_playerManager.SetPlayerPosition(currentCinematicData.EndPoint);
        }
    }

    public bool RemovePlayerOnCinematic()
    {
        if (currentCinematicData.TurnOffPlayerOnCinematic)
        {
            return true;
        }

        return false;
    }

    public void RestartManager()
    {
        currState = CinematicState.WaitingStart;
        curtainState = CurtainsState.None;
    }

    public string GetCurrentCinematicId()
    {
        return currentCinematicData.CinematicIDName;
    }

    public HintableBehaviour GetConversationBehaviour()
    {
        if (currentCinematicData.conversationBehaviour != null)
        {
            return currentCinematicData.conversationBehaviour;
        }
        else
        {
            Debug.LogWarning("conversation not founded");
            return null;
        }
    }

    /// <summary>
    /// The skip test runs before arming, so the press that arms skipping cannot also skip; a later
    /// ActionateHintable press inside the hint window skips only while no curtain is running.
    /// </summary>
    private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
    {
        if (currState == CinematicState.Ended)
        {
            return;
        }
        
        if (action == UserInputManager.UserAction.ActionateHintable && m_triedToSkipCinematic && !onCurtains && curtainState == CurtainsState.None)
        {
            SkipCinematic();
        }

        if (!m_triedToSkipCinematic && action == UserInputManager.UserAction.AnyButton)
        {
            m_runSkipTimer = true;
            m_skipTimer = 0;

            m_triedToSkipCinematic = true;
            LoadingCurtainsManager.ShowSkipCinematicHint(true);
        }
    }

    private bool UseCurtains()
    {
        if (currentCinematicData.typeOfCurtain != SceneCinematicData.TypeOfCurtain.NoCurtain)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both counts as intro and as outro.
    /// </summary>
    public bool UseIntroCurtain()
    {
        if (currentCinematicData.typeOfCurtain == SceneCinematicData.TypeOfCurtain.OnlyIntro || UseBothCurtains())
        {
            return true;
        }

        return false;
    }

    public bool UseOutroCurtain()
    {
        if (currentCinematicData.typeOfCurtain == SceneCinematicData.TypeOfCurtain.OnlyOutro || UseBothCurtains())
        {
            return true;
        }

        return false;
    }

    private bool UseBothCurtains()
    {
        if (currentCinematicData.typeOfCurtain == SceneCinematicData.TypeOfCurtain.Both)
        {
            return true;
        }

        return false;
    }

    public void OnCurtainBlack()
    {
        curtainState = CurtainsState.Black;
        
        LoadingCurtainsManager.ContinueCurtain(OnCurtainBlackWaitFinished);
    }

    /// <summary>
    /// Called when a fade-out finishes; clears the curtain and skip flags so the next cinematic
    /// starts fresh.
    /// </summary>
    public void OnCurtainBlackWaitFinished()
    {
        onCurtains = false;
        m_cinematicSkipped = false;
        curtainState = CurtainsState.None;
    }

    private void SetCurtainsTimes()
    {
        LoadingCurtainsManager.SetCustomFadeInOutTime(GetCurtainFadeInOutTime());
        LoadingCurtainsManager.SetCustomMinimumBlackTime(GetCurtainBlackTime());
    }
}
