/*
 * Drives gameplay scene start-up as a state behaviour, in two passes over the managers held in
 * ManagerRefs. Each pass is a SequentialLoader whose steps hand a success callback to a manager.
 * Entering with the default event runs InitManagers, which calls InitialSetup on each manager with
 * the whole refs object; its completion sends StartOnEnterScene to the owner. Entering with that
 * event runs RunManagers, which calls OnSceneEnter on each manager and picks an opening video or
 * cinematic. Its completion sends a cut-scene, flow-director or free-play ready event, and OnExit
 * clears the picks.
 */
using Abstract.FSM;
using Abstract.SequentialLoad;
using System;
using UnityEngine;

/// <summary>
/// Static holder for one IGameplaySceneManager reference; the empty constructor means Instance is
/// reached through the type.
/// </summary>
public class SingletonGameplaySceneManager
{
    public static IGameplaySceneManager Instance;
    public SingletonGameplaySceneManager()
    {
       
    }
}



public class GameplayInitState : FSMBehaviour
{
    private ManagerRefs m_gameplayManagerRefs;
    /// <summary>
    /// Opening video picked during RunManagers; when non-null it wins over m_startCinematic in
    /// OnSeqLoaderSceneEnterReady.
    /// </summary>
    private SceneDataSO.SceneVideo m_startVideo;
    /// <summary>
    /// SetupInitialCinematic assigns this only when the scene has an entry cinematic, so OnExit
    /// must reset it or a value from an earlier entry would carry over.
    /// </summary>
    private SceneDataSO.CinematicGlobalnfo m_startCinematic;
    /// <summary>
    /// Rebuilt on every OnEnter; stays null for any event other than the two handled.
    /// </summary>
    private SequentialLoader m_seqLoader;
    public GameplayInitState(ManagerRefs gameplayManagerRefs ,FSMState initState) : base(initState)
    {
        m_gameplayManagerRefs = gameplayManagerRefs;
    }

    public override void OnEnter(string eventID = "None")
    {
        Cursor.visible = false;
        m_seqLoader = null;
        // The default "None" marks the first entry: managers get their one-time setup, then
        // OnSeqLoaderInitReady sends StartOnEnterScene, the event name the next branch matches.
        if (string.Equals(eventID, "None"))
        {
            m_seqLoader = new SequentialLoader(OnSeqLoaderInitReady);
            InitManagers(m_seqLoader);
        
        
        }
        else if(string.Equals(eventID,
            GameplaySceneManager.GameplayEvents.StartOnEnterScene.ToString()))
        {
            m_seqLoader = new SequentialLoader(OnSeqLoaderSceneEnterReady);
            RunManagers(m_seqLoader);
            
        }

        // For any other event m_seqLoader is still null, so nothing starts and the entry only
        // hides the cursor.
        m_seqLoader?.StartLoad();
    }

   
    /// <summary>
    /// Builds the scene-enter pass; the opening video and cinematic are picked before the flow
    /// director, input, censorship and version-item steps are added.
    /// </summary>
    void RunManagers(SequentialLoader seq)
    {

        // Looks up SceneRequiredComponents again on each scene entry and stores it in the shared
        // refs, where the censorship and version-item steps read it.
        seq.AddStep("Check SceneRequireComponents on scene",
            noError =>
            {

                SceneRequiredComponents foundSceneRequiredComponents = MonoBehaviour.FindObjectOfType<SceneRequiredComponents>();
            
            
                // On a missing component the step reports failure and returns without storing;
                // the censorship step checks for null, but the version-items step
                // dereferences it.
                if (foundSceneRequiredComponents == null)
                {
                    Debug.LogError("No se encontró el componente requerido en la escena");
                    Debug.LogError("-->SceneRequiredComponents");
                    noError?.Invoke(false);
                    return;
                }
                m_gameplayManagerRefs.sceneRequiredComponents = foundSceneRequiredComponents;
                noError?.Invoke(true);
            });
        seq.AddStep("SetupUserDataManager",
            noError =>
            {

                // The loader's callback is passed straight to the manager, which must invoke it to
                // report its result.
                m_gameplayManagerRefs.userDataManager.OnSceneEnter(noError);
            });
        seq.AddStep("Setup Interactable Manager",
            onOk =>
            {

                m_gameplayManagerRefs.interactableManager.OnSceneEnter(onOk);
            });
        seq.AddStep("Setup Quality Manager",
            noError =>
            {

                m_gameplayManagerRefs.qualityManager.OnSceneEnter(noError);
            });
        seq.AddStep("Setup Hintable Manager",
            onOk =>
            {

                m_gameplayManagerRefs.hintableManager.OnSceneEnter(onOk);
            });
        seq.AddStep("SetupEntranceManager",
            noError =>
            {

                m_gameplayManagerRefs.entranceManager.OnSceneEnter(noError);
            });

        seq.AddStep("Setup Character Manager",
            onOk =>
            {
                m_gameplayManagerRefs.characterManager.OnSceneEnter(onOk);
            });

        seq.AddStep("Setup Menu Manager",
            onOk =>
            {

                m_gameplayManagerRefs.menuManager.OnSceneEnter(onOk);
            });



        seq.AddStep("SetupCinematicManager",
            onOk =>
            {

                m_gameplayManagerRefs.cinematicManager.OnSceneEnter(onOk);
            });

        seq.AddStep("Setup Music Manager",
            noError =>
            {

                m_gameplayManagerRefs.musicManager.OnSceneEnter(noError);
            });
        seq.AddStep("Setup Enemy Manager",
            onOk =>
            {

                m_gameplayManagerRefs.enemiesManager.OnSceneEnter(onOk);
            });
        seq.AddStep("Setup Camera Manager",
            noError =>
            {

                m_gameplayManagerRefs.cameraManager.OnSceneEnter(noError);
            });

        seq.AddStep("Setup Lights Manager",
            onOk =>
            {
                m_gameplayManagerRefs.lightsManager.OnSceneEnter(onOk);
            });
        seq.AddStep("Setup Multilanguage UI Manager",
             onOk =>
             {

                 m_gameplayManagerRefs.multilanguageUIManager.OnSceneEnter(onOk);
             });
        // Synchronous step: fills m_startVideo and m_startCinematic and reports success at once;
        // the picks are read only in OnSeqLoaderSceneEnterReady.
        seq.AddStep("Setupinitial videocutscene and cinematic",
            onOk =>
            {

                SetupInitialVideoCutScene();
                SetupInitialCinematic();
                onOk?.Invoke(true);
            });
        seq.AddStep("Setup Flow Director",
            onOk =>
            {

                m_gameplayManagerRefs.flowDirectorManager.OnSceneEnter(onOk);
            });
        
        seq.AddStep("Setup Input Manager",
            noError =>
            {

                m_gameplayManagerRefs.inputManager.OnSceneEnter(noError);
            });

        seq.AddStep("Set Censorship",
            noError =>
            {
                // The second if is the body of the first, so censoring needs the setting enabled
                // and non-null components and sceneCensor; the step reports true in every case.
                if(m_gameplayManagerRefs.gameplaySceneManager.GetGameSettings().IsCensorshipEnabled)
                if (m_gameplayManagerRefs.sceneRequiredComponents != null )
                {
                    SceneCensor sceneCensor = m_gameplayManagerRefs.sceneRequiredComponents.sceneCensor;

                    if(sceneCensor != null)
                    {
                        sceneCensor.EnableCensoringOnScene();
                    }
                }
                if (noError != null)
                {
                    noError(true);

                }
            });

        seq.AddStep("TurnOnSceneVersionItems",
            onOk =>
            {
                SceneVersionItems sceneVersionItems = m_gameplayManagerRefs.sceneRequiredComponents.GetSceneVersionItems();
                bool isDemoVersion = m_gameplayManagerRefs.gameplaySceneManager.GetGameSettings().IsDemoVersion;
                // A scene without version items is not an error: the step reports success and
                // changes nothing.
                if (sceneVersionItems == null)
                {
                    onOk(true);
                    return;
                }
                if (isDemoVersion)
                {
                    sceneVersionItems.SetDemoItems();
                }
                else
                {
                    sceneVersionItems.SetProductionItems();
                }
                onOk(true);
            });


        
    }
    /// <summary>
    /// Builds the one-time setup pass. Each manager gets the whole ManagerRefs so it can reach the
    /// others; data query, cut-scene, rumble and trophy managers are set up only here, music only
    /// in RunManagers.
    /// </summary>
    void InitManagers(SequentialLoader seq)
    {
        seq.AddStep("CheckGameplayManagerRefs",
          noError =>
          {
              // Every later step dereferences m_gameplayManagerRefs, so a null refs object is
              // reported as failure here.
              if (m_gameplayManagerRefs == null)
              {
                  Debug.LogError("No se encontró el componente requerido en la escena");
                  Debug.LogError("-->SceneRequiredComponents");
                  noError?.Invoke(false);
                  return;
              }

              noError?.Invoke(true);
          });
        seq.AddStep("Check SceneRequireComponents on scene",
            noError =>
            {

                SceneRequiredComponents foundSceneRequiredComponents = MonoBehaviour.FindObjectOfType<SceneRequiredComponents>();


                if (foundSceneRequiredComponents == null)
                {
                    Debug.LogError("No se encontró el componente requerido en la escena");
                    Debug.LogError("-->SceneRequiredComponents");
                    noError?.Invoke(false);
                    return;
                }
                m_gameplayManagerRefs.sceneRequiredComponents = foundSceneRequiredComponents;
                noError?.Invoke(true);
            });
        seq.AddStep("SetupUserDataManager",
            noError =>
            {

                m_gameplayManagerRefs.userDataManager.InitialSetup(m_gameplayManagerRefs, noError);
            });
        seq.AddStep("Setup Data Query Manager",
            onOk =>
            {

                m_gameplayManagerRefs.dataQueryManager.InitialSetup(m_gameplayManagerRefs, onOk);
            });
        seq.AddStep("Setup Interactable Manager",
            onOk =>
            {

                m_gameplayManagerRefs.interactableManager.InitialSetup(m_gameplayManagerRefs, onOk);
            });



        seq.AddStep("Setup Quality Manager",
            noError =>
            {

                m_gameplayManagerRefs.qualityManager.InitialSetup(m_gameplayManagerRefs, noError);
            });
        seq.AddStep("Setup Hintable Manager",
            onOk =>
            {

                m_gameplayManagerRefs.hintableManager.InitialSetup(m_gameplayManagerRefs, onOk);
            });
        seq.AddStep("SetupEntranceManager",
            noError =>
            {

                m_gameplayManagerRefs.entranceManager.InitialSetup(m_gameplayManagerRefs, noError);
            });

        seq.AddStep("SetupCutsceneManager",
            onOk =>
            {
                m_gameplayManagerRefs.cutSceneManager.InitialSetup(m_gameplayManagerRefs, onOk); 
            });
        seq.AddStep("Setup Character Manager",
            onOk =>
            {
                m_gameplayManagerRefs.characterManager.InitialSetup(m_gameplayManagerRefs, onOk);
            });

        seq.AddStep("Setup Menu Manager",
            onOk =>
            {

                m_gameplayManagerRefs.menuManager.InitialSetup(m_gameplayManagerRefs, onOk);
            });



        seq.AddStep("SetupCinematicManager",
            onOk =>
            {

                m_gameplayManagerRefs.cinematicManager.InitialSetup(m_gameplayManagerRefs, onOk);
            });


        seq.AddStep("SetupEnemyManager",
            onOk =>
            {

                m_gameplayManagerRefs.enemiesManager.InitialSetup(m_gameplayManagerRefs, onOk);
            });
        seq.AddStep("SetupCameraManager",
            noError =>
            {

                m_gameplayManagerRefs.cameraManager.InitialSetup(m_gameplayManagerRefs, noError);
            });

        seq.AddStep("Setup Flow Director",
            onOk =>
            {

                m_gameplayManagerRefs.flowDirectorManager.InitialSetup(m_gameplayManagerRefs, onOk);
            });

        seq.AddStep("Setup Lights Manager",
            onOk =>
            {
                m_gameplayManagerRefs.lightsManager.InitialSetup(m_gameplayManagerRefs, onOk);

            });

        seq.AddStep("Setup Multilanguage UI Manager",
             onOk =>
             {

                 m_gameplayManagerRefs.multilanguageUIManager.InitialSetup(m_gameplayManagerRefs, onOk);
             });

        seq.AddStep("Setup Rumble Manager",
         onOk =>
         {
             m_gameplayManagerRefs.rumbleManager.InitialSetup(m_gameplayManagerRefs, onOk);
         });

        seq.AddStep("Setup Trophy Manager",
         onOk =>
         { 
             // Synchronous: the trophy manager gets the scene data and the step reports success
             // straight after.
             m_gameplayManagerRefs.trophyManager.SetupManager(m_gameplayManagerRefs.gameplaySceneManager.GetSceneData());
             onOk?.Invoke(true);
         });

        seq.AddStep("Setup Input Manager",
            noError =>
            {

                m_gameplayManagerRefs.inputManager.InitialSetup(m_gameplayManagerRefs, noError);
            });


    }

    /// <summary>
    /// Completion of the setup pass; sends StartOnEnterScene through the owning state, which routes
    /// the next OnEnter into RunManagers.
    /// </summary>
    void OnSeqLoaderInitReady(bool noError)
    {
        GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.StartOnEnterScene.ToString());
    }
    /// <summary>
    /// Completion of the scene-enter pass. On failure it returns, sending no event and leaving the
    /// loading curtain as it is. Otherwise the opening is chosen in priority order: a start video,
    /// then a cinematic, then free play.
    /// </summary>
    void OnSeqLoaderSceneEnterReady(bool noError)
    {
        if (!noError)
        {
            return;
        };
        
        // Input setup and the feedback form's build version happen only after every step has
        // succeeded.
        m_gameplayManagerRefs.inputManager.SetupManager(m_gameplayManagerRefs.gameplaySceneManager);
        EasyFeedback.FeedbackForm.SetVersion(m_gameplayManagerRefs.gameplaySceneManager.GetCurrentBuildVersion());
        if (m_startVideo != null)
        {
            m_gameplayManagerRefs.cutSceneManager.SetVideo(m_startVideo);

            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.LoadSceneReadyCutScene.ToString());
        }
        else if (m_startCinematic != null)
        {
            // Example: startSceneMusic false and ForceSetCurrentPuzzleToActive true leave the
            // music unstarted; if the puzzle is refused, the else branch starts the music anyway.
            if (m_startCinematic.startSceneMusic)
            {
                m_gameplayManagerRefs.musicManager.InitMusicManager();
            }

            if (m_gameplayManagerRefs.flowDirectorManager.ForceSetCurrentPuzzleToActive(m_startCinematic.IntroPuzzleUID))
            {

                // The curtain gets an empty callback and the flow-director event is sent at once,
                // without waiting for the curtain.
                LoadingCurtainsManager.ContinueCurtain(() => { });
                GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.LoadSceneReadyFlowDirector.ToString());
            }
            else
            {
                m_gameplayManagerRefs.musicManager.InitMusicManager();
                LoadingCurtainsManager.ContinueCurtain(OnCurtainReady);
            }
        }
        else
        {
            m_gameplayManagerRefs.musicManager.InitMusicManager();
            LoadingCurtainsManager.ContinueCurtain(OnCurtainReady);
        }
    }
    /// <summary>
    /// Curtain callback for the free-play path; sends LoadSceneReadyFreePlay once the curtain
    /// reports it is done.
    /// </summary>
    void OnCurtainReady()
    {
        var q = (string)m_gameplayManagerRefs.dataQueryManager.RunQuery(
         DataQueryManager.QueryType.Scene_CurrentID, null);
        GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.LoadSceneReadyFreePlay.ToString());
    }

    /// <summary>
    /// The cut-scene manager picks the first candidate from the scene's video list; it is kept if
    /// marked alwaysShowVideo, otherwise only if GetCutSceneVideo returns false.
    /// </summary>
    void SetupInitialVideoCutScene()
    {
        IGameplaySceneManager sm = m_gameplayManagerRefs.gameplaySceneManager;
        string sceneID = sm.GetCurrentSceneID();
        SceneDataSO.SceneVideo[] svl = sm.GetSceneCutVideos(sceneID);
        SceneDataSO.SceneVideo found = m_gameplayManagerRefs.cutSceneManager.GetFirstVideoToPlay(svl);
        //At the end if found is null, it will never play a CutScene

        if (found == null)
        {
            m_startVideo = null;
            return;
        }
        if (found.alwaysShowVideo)
        {
            m_startVideo = found;
            return;
        }

        // Example: a video without alwaysShowVideo for which GetCutSceneVideo returns true gives
        // m_startVideo = null, so the cinematic or free-play branch runs.
        if (!m_gameplayManagerRefs.userDataManager.GetCutSceneVideo(sceneID, found.VideoID))
        {
            m_startVideo = found;
        }
        else
        {
            m_startVideo = null;
        }
    }

    void SetupInitialCinematic()
    {
        string sceneID = m_gameplayManagerRefs.gameplaySceneManager.GetCurrentSceneID();
        SceneDataSO.CinematicGlobalnfo ci =
            m_gameplayManagerRefs.gameplaySceneManager.GetEntryCinematic(sceneID);
        if (ci != null)
        {
            m_startCinematic = ci;
            return;
        }
    }



    /// <summary>
    /// Clears the opening picks so the next entry cannot reuse this one's video or cinematic.
    /// </summary>
    public override void OnExit(string eventID = "None")
    {
        m_startCinematic = null;
        m_startVideo = null;
    }

    /// <summary>
    /// Returns true at the first null argument; with all arguments non-null, or none passed, it
    /// returns false.
    /// </summary>
    public bool CheckEmptyRefs(params object[] list)
    {
        foreach (var reference in list)
        {
            if (reference == null)
            {
                return true;
            }
        }

        return false;
    }
}
