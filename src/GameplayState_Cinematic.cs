/*
 * Runs a cinematic timeline as a state of the gameplay state machine and can wrap its start or end
 * in a fade-to-black curtain. OnEnter either starts the intro curtain or sets up and starts the
 * timeline at once. The timeline's end callback either starts the outro curtain or restores the
 * scene and leaves right away. OnCurtainBlack is shared by both curtains and reads the cinematic
 * manager's currState to tell them apart: WaitingStart means pre-cinematic setup, and Ended means
 * post-cinematic setup. Leaving sends OpenCommentaryMenu when the cinematic has a conversation and
 * EndCinematic otherwise. OnExit records the cinematic as a used interactable of the current
 * scene.
 */
using Abstract.FSM;
using UnityEngine;

public class GameplayState_Cinematic : FSMBehaviour
{
    ILoadingScreenSceneManager m_loadingScreen;
    GameplayMenuManager m_gameplayMenuManager;
    UserDataManager m_userDataManager;
    CinematicManager m_cinematicManager;
    private GameObject m_playerReference;
    private HintableManager m_hintableManager;
    private HintableBehaviour m_hintableBehaviour;
    private IGameplaySceneManager m_gameplayManager;
    private ManagerRefs m_sceneRefs;
    private SceneRequiredComponents sceneComponents;


    public GameplayState_Cinematic(GameplayState_MenuBase.MenuBaseRefs menuBaseRefs, ManagerRefs sceneRefs,
        FSMState stateCinematic) :
        base(stateCinematic)
    {
        m_loadingScreen = menuBaseRefs.m_loadingScreen;
        m_userDataManager = menuBaseRefs.m_userDataManager;
        m_cinematicManager = menuBaseRefs.m_cinematicManager;
        m_gameplayMenuManager = menuBaseRefs.m_gameplayMenuManager;
        m_hintableManager = menuBaseRefs.m_hintableManager;
        m_sceneRefs = sceneRefs;
        m_gameplayManager = menuBaseRefs.MGameplaySceneManager;
    }

    public override void Destroy()
    {
        base.Destroy();
        m_loadingScreen = null;
        m_userDataManager = null;
        m_cinematicManager = null;
        m_gameplayMenuManager = null;
        m_hintableManager = null;
        m_sceneRefs = null;
        m_gameplayManager = null;
    }

    public override void OnEnter(string eventID = "None")
    {
        // Captured on entry because post-cinematic setup later decides between the hintable's
        // after-action and turning off the cinematic object.
        m_hintableBehaviour = m_hintableManager.GetCurrentHintableBehaviour();
        GetPlayerReference();

        if (m_cinematicManager.UseIntroCurtain())
        {
            SetCurtainsTimes();
            // Nothing is prepared here; OnCurtainBlack does the pre-cinematic setup once the
            // screen is black, so the player vanishes out of sight.
            LoadingCurtainsManager.StartCurtain(OnCurtainBlack, null);
        }
        else
        {
            SetupPreCinematicReferences();
        }
    }

    public override void OnExit(string eventID = "None")
    {
        m_userDataManager.AddUsedInteractable(m_gameplayManager.GetCurrentSceneID(),
            m_cinematicManager.GetCurrentCinematicId());
        m_cinematicManager.RemoveCinemachineBrainCustomBlending();
        m_cinematicManager.RestartManager();
    }

    public void OnCinematicTimelineEnded()
    {
        if (m_cinematicManager.UseOutroCurtain())
        {
            SetCurtainsTimes();
            LoadingCurtainsManager.StartCurtain(OnCurtainBlack, null);
        }
        else
        {
            SetupPostCinematicReferences();
            TransitionToNextState();
        }
    }

    public void OnCurtainBlack()
    {
        if (m_cinematicManager.currState == CinematicManager.CinematicState.WaitingStart)
        {
            SetupPreCinematicReferences();
        }

        if (m_cinematicManager.currState == CinematicManager.CinematicState.Ended)
        {
            SetupPostCinematicReferences();
        }

        // Times are set again before continuing, so the fade-out uses this cinematic's values as
        // well.
        SetCurtainsTimes();
        LoadingCurtainsManager.ContinueCurtain(OnCurtainBlackWaitFinished);
    }

    public void OnCurtainBlackWaitFinished()
    {
        // After an intro curtain the state is no longer Ended, so the state machine only moves on
        // once the outro curtain finishes.
        if (m_cinematicManager.currState == CinematicManager.CinematicState.Ended)
        {
            TransitionToNextState();
        }
    }

    private void TransitionToNextState()
    {
        if (m_cinematicManager.GetConversationBehaviour() != null)
        {
            // The hintable is reset, enabled and triggered before the event, so the commentary
            // menu opened next has a live conversation to run.
            m_cinematicManager.GetConversationBehaviour().ForceDisableHintableOnExit();
            m_cinematicManager.GetConversationBehaviour().EnableHintable(true);
            m_cinematicManager.GetConversationBehaviour().TriggerHintable();
            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenCommentaryMenu.ToString());
        }
        else
        {
            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.EndCinematic.ToString());
        }
    }

    private GameObject GetPlayerReference()
    {
        m_playerReference = m_sceneRefs.sceneRequiredComponents.PlayerController.gameObject;
        return m_playerReference;
    }

    private void SetupPreCinematicReferences()
    {
        // The player object is only hidden when the cinematic asks for it; post-cinematic setup
        // reactivates it either way.
        if (m_cinematicManager.RemovePlayerOnCinematic())
        {
            if (m_playerReference == null)
                GetPlayerReference();

            if (m_playerReference != null)
                m_playerReference.SetActive(false);
        }

        m_cinematicManager.StartCinematicTimeline(OnCinematicTimelineEnded);
    }

    private void SetupPostCinematicReferences()
    {
        if (m_playerReference == null)
            GetPlayerReference();

        // The teleport happens before the player is reactivated, so the player reappears at the
        // end position.
        m_cinematicManager.TeleportToEndPosition();

        if (!m_playerReference.activeInHierarchy)
            m_playerReference.SetActive(true);

        // With a hintable, its mark is hidden and its after-action runs; without one, the
        // cinematic object itself is turned off.
        if (m_hintableBehaviour != null)
        {
            m_hintableBehaviour.EnableHintableMark(false);
            m_hintableBehaviour.TriggerAftertAction();
        }
        else
            m_cinematicManager.TurnOffCurrentCinematicObject();
    }

    private void SetCurtainsTimes()
    {
        LoadingCurtainsManager.SetCustomFadeInOutTime(m_cinematicManager.GetCurtainFadeInOutTime());
        LoadingCurtainsManager.SetCustomMinimumBlackTime(m_cinematicManager.GetCurtainBlackTime());
    }
}
