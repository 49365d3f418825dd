/*
 * Runs free-roam gameplay: on enter it unpauses enemies and the player, drives movement from the
 * input manager and main camera, and listens for input, player death and hintable triggers; on
 * exit it pauses them again and removes those three listeners. Input actions become FSM events
 * that open menus, zooms, videos, puzzles or scene changes. Update, called each frame through
 * IUpdatable, delays the lose event after a death, switches on testing teleport modes once, and
 * runs a darkness timer that raises shadow music and post-processing until it kills the player.
 */
using System;
using UnityEngine;
using Abstract.FSM;
using System.Collections.Generic;

public class GameplayState_FreePlay : FSMBehaviour, IUpdatable
{
    //scene managers
    IGameplaySceneManager _mGameplaySceneManager;

    PlayerMovementManager m_playerMovement;
    GameplayMenuManager m_gameplayMenu;
    HintableManager m_hintableManager;
    UserInputManager m_userInputManager;
    UserDataManager m_userDataManager;
    InteractuableManager m_interactuableManager;
    GameplayEntranceManager m_gameplayEntranceManager;
    GameplayCameraManager m_gameplayCameraManager;
    EnemiesManager m_enemiesManager;
    CutSceneManager m_cutSceneManager;
    CinematicManager m_cinematicManager;
    MusicLooper m_musicManager;
    FlowDirectorManager m_flowdirectorManager;

    /// <summary>
    /// Set true by OnPlayerDeath; while true, Update advances the death timer and OnUserActionEvent
    /// ignores every action.
    /// </summary>
    private bool m_isPlayerDead;
    /// <summary>
    /// Lets PlayerLose be sent once per death even though Update keeps adding to the death timer
    /// afterwards.
    /// </summary>
    private bool m_runDeathDelayTimer;
    /// <summary>
    /// Delay handed over by the death event and the seconds counted since then; PlayerLose is sent
    /// on the first frame where the counter reaches the delay.
    /// </summary>
    private float m_deathDelay;
    private float m_deathDelayTimer;

    #region ShadowsVariables 

    /// <summary>
    /// Seconds spent outside a light zone since the player was last lit; set back to 0 on every lit
    /// frame.
    /// </summary>
    private float timeInDarkness;
    /// <summary>
    /// Darkness limit in seconds; once timeInDarkness passes it the shadow death runs, so with 7
    /// the player dies on the first frame after 7 seconds of darkness.
    /// </summary>
    private float killTime = 7f;
    /// <summary>
    /// Cleared once the shadow death has run, which stops the darkness timer, its effects and the
    /// kill for the rest of this object's life.
    /// </summary>
    private bool updateKillTimer = true;

    #endregion


    /// <summary>
    /// The camera and music managers used by the shadow logic in Update are fetched through the
    /// scene manager each frame rather than from these fields.
    /// </summary>
    public GameplayState_FreePlay(ManagerRefs managerRefs, FSMState owner) : base(owner)
    {
        _mGameplaySceneManager = managerRefs.gameplaySceneManager;

        m_enemiesManager = managerRefs.enemiesManager;
        m_playerMovement = managerRefs.characterManager;
        m_gameplayMenu = managerRefs.menuManager;
        m_hintableManager = managerRefs.hintableManager;
        m_userInputManager = managerRefs.inputManager;
        m_userDataManager = managerRefs.userDataManager;
        m_interactuableManager = managerRefs.interactableManager;
        m_gameplayEntranceManager = managerRefs.entranceManager;
        m_gameplayCameraManager = managerRefs.cameraManager;
        m_cutSceneManager = managerRefs.cutSceneManager;
        m_cinematicManager = managerRefs.cinematicManager;
        m_musicManager = managerRefs.musicManager;
        m_flowdirectorManager = managerRefs.flowDirectorManager;
    }

    public override void Destroy()
    {
        // Only references are dropped here; event handlers are removed in OnExit.
        base.Destroy();

        _mGameplaySceneManager = null;

        m_enemiesManager = null;
        m_playerMovement = null;
        m_gameplayMenu = null;
        m_hintableManager = null;
        m_userInputManager = null;
        m_userDataManager = null;
        m_interactuableManager = null;
        m_gameplayEntranceManager = null;
        m_gameplayCameraManager = null;
        m_cutSceneManager = null;
        m_cinematicManager = null;
        m_musicManager=null;
        m_flowdirectorManager = null;
    }

    public override void OnEnter(string eventID = "None")
    {
        //Send unlock aim event to manual aim
        m_userInputManager.UnlockAim();

        // The camera receives the player's references before movement is enabled, and movement is
        // given the input manager this state also listens to plus the main camera transform.
        m_gameplayCameraManager.SetPlayerReferences(m_playerMovement.PlayerReferences());
        m_enemiesManager.UnPauseEnemies();
        m_playerMovement.PausePlayer(false);

        //subscribe inputEvents
        m_userInputManager.UserActionEvent += OnUserActionEvent;
        m_playerMovement.EnableMovement(m_userInputManager, m_gameplayCameraManager.GetMainCameraTransform());
        m_playerMovement.PlayerDeathEvent += OnPlayerDeath;

        m_hintableManager.OnHintableTriggerEnter += OnHintableTriggerEnter;
    
        m_enemiesManager.UnPauseEnemies();
        // OnUserActionEvent also checks the scene manager's UserInputsEnabled flag and drops every
        // action while it is false.
        _mGameplaySceneManager.SetInputs(true);

        // Assigned rather than added, so it replaces any earlier callback and lets the movement
        // code show the random in-shadows line through this state.
        m_playerMovement.triggerShootInShadowsMessage = TriggerShootInShadowsText;

    }

    public override void OnExit(string eventID = "None")
    {
        //Send lock aim event to manual aim
        m_userInputManager.LockAim();
        // Enemies and the player are paused before the handlers are removed, the reverse of
        // OnEnter.
        m_enemiesManager.PauseEnemies();

        m_playerMovement.PausePlayer(true);
        // Clearing this lets Update turn the auto teleporter on again after the next OnEnter if
        // the testing jump mode is still active.
        m_autoTeleportTestingTriggered = false;

        //UnSubscribe
        m_userInputManager.UserActionEvent -= OnUserActionEvent;
        m_playerMovement.PlayerDeathEvent -= OnPlayerDeath;

        //desuscribe hintable manager onhintabletirggerEnter
        m_hintableManager.OnHintableTriggerEnter -= OnHintableTriggerEnter;
    }
    /// <summary>
    /// Switches back to normal music and starts the death timer from 0; Update then sends
    /// PlayerLose once deathDelay seconds have passed.
    /// </summary>
    void OnPlayerDeath(float deathDelay)
    {
        m_musicManager.ChangeToNormalMusic();
        m_runDeathDelayTimer = true;
        m_isPlayerDead = true;
        m_deathDelay = deathDelay;
        m_deathDelayTimer = 0;
    }

    /// <summary>
    /// Works in four stages each frame: the death delay, one-shot testing teleport switches, an
    /// early return when shadow kill is disabled in the scene's game settings, then the darkness
    /// timer and the shadow kill.
    /// </summary>
    public void Update()
    {
        if (m_isPlayerDead)
        {
            m_deathDelayTimer += Time.deltaTime;

            // Example: with a delay of 1.5 and frames of 0.5 s the counter reads 0.5, 1.0, 1.5, so
            // PlayerLose is sent on the third frame and never again.
            if (m_runDeathDelayTimer && m_deathDelayTimer >= m_deathDelay )
            {
                m_runDeathDelayTimer = false;
                GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.PlayerLose.ToString());
            }
        }


        // Both testing modes are polled every frame but acted on once; each flag stops its
        // teleporter being switched on again on every following frame.
        if(!m_autoTeleportTestingTriggered && m_userDataManager.GetTestingJumpModeStatus())
        {
            m_autoTeleportTestingTriggered = true;
            m_gameplayEntranceManager.TurnOnAutoTeleporter();
        }

        if (!m_autoTextureTestingTriggered && m_userDataManager.GetTestingTextureModeStatus())
        {
            m_autoTextureTestingTriggered = true;
            m_gameplayEntranceManager.TurnOnTextureAutoTeleporter();
        }

        // When shadow kill is disabled the rest is skipped, so the darkness timer, shadow music
        // and post-processing stay as they were.
        if (_mGameplaySceneManager.GetSceneData().gameSettings.DisabledShadowKill)
            return;

        // A lit frame resets everything: the timer goes to 0, the music flag is cleared so shadow
        // music starts again on the next dark frame, and shadow music and post-process are stopped
        // on every lit frame.
        if (m_playerMovement.IsInLightZone())
        {
            timeInDarkness = 0;
            shadowMusicStarted = false;
            _mGameplaySceneManager.GetMusicManager().StopShadowMusic();
            _mGameplaySceneManager.GetGameplayCameraManager().StopShadowPostProcess();
        }
        else
        {
            if (updateKillTimer)
            {
                // StartShadowMusic runs only on the first dark frame after light, because
                // shadowMusicStarted is set true a few lines below.
                if (!shadowMusicStarted)
                {
                    _mGameplaySceneManager.GetMusicManager().StartShadowMusic(2f);
                 
                    
                }
                // The effects receive the elapsed time before this frame is added, together with
                // killTime, for example 3.5 of 7 seconds; on the first dark frame they receive 0.
                _mGameplaySceneManager.GetGameplayCameraManager().UpdateShadowPostProcess(timeInDarkness, killTime);
                _mGameplaySceneManager.GetMusicManager().UpdateShadowMusic(timeInDarkness, killTime);
                shadowMusicStarted = true;
                timeInDarkness += Time.deltaTime;
            }
        }


        // Strict greater-than: with killTime 7 and 0.5 s frames the timer reaches 7.0 on the
        // fourteenth dark frame, which is not enough, and 7.5 on the fifteenth, which triggers the
        // kill.
        if (timeInDarkness > killTime && updateKillTimer)
		{
			// Movement is stopped first, then the shadow lose event and forced death run;
			// updateKillTimer is cleared last so neither this block nor the timer above runs
			// again.
			m_playerMovement.DisableMovement();
			DeathByShadows();
			m_playerMovement.ForcePlayerDeath();
            _mGameplaySceneManager.GetMusicManager().StopShadowMusic();
            SFXManagerProxy.Instance.PlaySFX("DeadByShadows", 1f);
            updateKillTimer = false;
		}
	}

	private void DeathByShadows()
	{
        // Sends PlayerLoseShadows to the owning machine before setting the animator's ShadowsDead
        // bool and notifying the player movement code.
        GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.PlayerLoseShadows.ToString());
        m_playerMovement.GetAnimator().SetBool("ShadowsDead", true);

        m_playerMovement.DeadByShadows();
	}

    /// <summary>
    /// Whether shadow music is running in the current dark stretch; reset on every lit frame.
    /// </summary>
    bool shadowMusicStarted = false;
    /// <summary>
    /// One-shot flags for the testing teleport modes polled in Update; only the jump mode flag is
    /// cleared in OnExit.
    /// </summary>
    bool m_autoTeleportTestingTriggered = false;
    bool m_autoTextureTestingTriggered = false;

    /// <summary>
    /// Maps input actions to FSM events; nothing passes while the player is dead or inputs are
    /// disabled. Only ActionateHintable has nested checks, while the menu, options and map actions
    /// map straight to events.
    /// </summary>
    private void OnUserActionEvent(UserInputManager.UserAction action, object payload)
    {

        if (m_isPlayerDead || !_mGameplaySceneManager.UserInputsEnabled)
        {
            return;
        }

        if (action == UserInputManager.UserAction.ActionateHintable)
        {
            //check that there are not more state changes this frame          
            if ((_mGameplaySceneManager.CanTriggerActionableHintable()) || (m_flowdirectorManager.OnPlayerPuzzleTriggerForced))
            {
                // A showing hintable takes priority; the flow puzzle trigger is looked at only
                // when no hintable is showing.
                if (m_hintableManager.IsShowingHintable)
                {
                    // Interacting needs the player in a light zone; in darkness a random
                    // in-shadows line is shown instead and nothing else happens.
                    if (m_playerMovement.IsInLightZone())
                    {
                        string hintableID = m_hintableManager.GetCurrentHintableID();

                        // The current hintable's ID is the key for the interactable; a missing
                        // entry only logs a warning and ends the action.
                        InteractuableManager.Interactuable currInteractuable = m_interactuableManager.GetInteractuable(hintableID);

                        if (currInteractuable == null)
                        {
                            Debug.LogWarning("interactuable not found id: " + hintableID);
                            return;
                        }

                        // Branches on the interactable's type ID against the manager's type
                        // constants; most branches run TriggerCurrHintable with "before" and then
                        // send the event opening the matching view.
                        if (currInteractuable.TypeID == m_interactuableManager.K_InteractableType_Collectable)
                        {
                            TS.Items.CollectableType collectableType = CollectablesManager.GetCollectableType(currInteractuable.InteractuableData);
                            // Only archives and items open the grab menu; any other collectable
                            // type only logs, without triggering the hintable.
                            if (collectableType == TS.Items.CollectableType.Archive || collectableType == TS.Items.CollectableType.Item)
                            {
                                m_hintableManager.TriggerCurrHintable("before");
                                GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenGrabableItemMenu.ToString());
                            }
                            else
                            {
                                Debug.Log("Error: No valid item");
                            }

                        }
                        else if (currInteractuable.TypeID == m_interactuableManager.K_InteractableType_InteractiveZoom)
                        {
                            m_hintableManager.TriggerCurrHintable("before");
                            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenInteractiveZoom.ToString());

                        }
                        else if (currInteractuable.TypeID == m_interactuableManager.K_InteractableType_Entrance)
                        {
                            // The data is cast without a type check, so an entrance must carry a
                            // DoorConnector or the cast throws.
                            SceneDataSO.DoorConnector door = (SceneDataSO.DoorConnector)currInteractuable.InteractuableData;
                            // A door that cannot be entered opens the commentary menu without
                            // triggering the hintable; otherwise the game soft-saves first, sends
                            // LeaveScene, then moves through the entrance named by the
                            // interactable's NameID.
                            if (!m_gameplayEntranceManager.CanEnterOnDoor(door))
                            {
                                GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenCommentaryMenu.ToString());
                            }
                            else
                            {
                                m_hintableManager.TriggerCurrHintable("before");
                                _mGameplaySceneManager.SoftSave();
                                GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.LeaveScene.ToString());
                                m_gameplayEntranceManager.MoveThroughEntrance(currInteractuable.NameID);
                            }

                        }
                        else if (currInteractuable.TypeID == m_interactuableManager.K_InteractableType_GameplayCommentary)
                        {
                            m_hintableManager.TriggerCurrHintable("before");

                            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenCommentaryMenu.ToString());
                        }
                        else if (currInteractuable.TypeID == m_interactuableManager.K_InteractableType_Actionable)
                        {
                            // Actionables send no FSM event: the hintable is marked used in the
                            // current scene and then triggered.
                            string currSceneId = _mGameplaySceneManager.GetCurrentSceneID();
                            string currHintableId = m_hintableManager.GetCurrentHintableID();

                            m_userDataManager.AddUsedInteractable(currSceneId, currHintableId);

                            var sceneActionable = _mGameplaySceneManager.GetSceneData().GetSceneActionable(currSceneId, currHintableId);
                            // A chained puzzle is marked used too, but only when the scene data
                            // has an actionable for this hintable and both its puzzle and scene
                            // IDs are non-empty.
                            if (sceneActionable != null && !string.IsNullOrEmpty(sceneActionable.ChainedPuzzleOnComplete.PuzzleId) && !string.IsNullOrEmpty(sceneActionable.ChainedPuzzleOnComplete.SceneId))
                            {
                                m_userDataManager.AddUsedInteractable(sceneActionable.ChainedPuzzleOnComplete.SceneId, sceneActionable.ChainedPuzzleOnComplete.PuzzleId);
                            }

                            m_hintableManager.TriggerCurrHintable("before");
                        }
                        else if (currInteractuable.TypeID == m_interactuableManager.K_InteractableType_Video)
                        {
                            m_hintableManager.TriggerCurrHintable("before");

                            // The hintable is triggered either way, but the video, the used mark
                            // under the interactable's NameID and the video zoom happen only for
                            // SceneVideo data.
                            if (currInteractuable.InteractuableData is SceneDataSO.SceneVideo)
                            {
                                string currSceneId = _mGameplaySceneManager.GetCurrentSceneID();
                                SceneDataSO.SceneVideo video = (SceneDataSO.SceneVideo)currInteractuable.InteractuableData;
                                m_cutSceneManager.SetVideo(video);
                                m_userDataManager.AddUsedInteractable(currSceneId, currInteractuable.NameID);
                                GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenVideoZoom.ToString());
                            }
                            else
                            {
                                Debug.Log("Error: No valid item");
                            }
                        }
                        else if(currInteractuable.TypeID == m_interactuableManager.K_InteractableType_InteractiveGameplayItem)
                        {
                            m_hintableManager.TriggerCurrHintable("before");
                            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenGrabableItemMenu.ToString());
                        }
                        else
                        {
                            // Unknown types still trigger the hintable so its before action runs,
                            // but no view opens.
                            Debug.Log("HINTABLE DE TIPO DESCONOCIDO!!!!! ABORTANDO");
                            m_hintableManager.TriggerCurrHintable("before");
                        }
                    }
                    else
                    {
                        TriggerShootInShadowsText();
                    }
                }
                else if(m_flowdirectorManager.OnPlayerPuzzleTrigger)
                {
                    if (m_playerMovement.IsInLightZone())
                    {         
                        GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.StartFlowPuzzle.ToString());
                    }
                    else
                    {
                        TriggerShootInShadowsText();                     
                    }                    
                }
            }
        }
        else if (action == UserInputManager.UserAction.EnterMenuButton)
        {
            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenOptionMenu.ToString());
      
        }
        else if (action == UserInputManager.UserAction.Options)
        {
            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenRealOptionsMenu.ToString());          
        }
        else if (action == UserInputManager.UserAction.OpenMap)
        {
             // The map opens only when Archive_Map is in the inventory; otherwise the action just
             // logs.
             if (m_userDataManager.ItemInventoryGetByName("Archive_Map") != null)
             {
               GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.OpenMapWithGrabbableItem.ToString());
             }
             else
             {
              Debug.Log("item not in inventory");

             }
        }

    }

    /// <summary>
    /// Toggles the crowbar, only in the locomotion state: with the crowbar equipped it re-equips
    /// the previous weapon, or unequips when there is none or that was the crowbar too; otherwise
    /// it equips the crowbar if the inventory has one.
    /// </summary>
    void FastEquipWeapon()
    {

        if (!m_playerMovement.OnLocomotionState())
        {
            return;
        }


        var lastEquippedWeapon = m_userDataManager.GetLastEquippedWeapon();
        var currEquippedWeapon = m_userDataManager.GetCurrentEquippedWeapon();

        if (currEquippedWeapon != null && currEquippedWeapon.CollectableId == "Crowbar")
        {

            if (lastEquippedWeapon != null && lastEquippedWeapon.CollectableId != "Crowbar")
            {
              
                // The previous weapon is fetched again from user data by its collectable ID before
                // being equipped.
                var saveDataWeapon = m_userDataManager.GetSingleItem(lastEquippedWeapon.CollectableId);
                _mGameplaySceneManager.EquipWeapon(true, saveDataWeapon);
            }
            else
            {     
                _mGameplaySceneManager.UnEquipCurrentWeapon();
            }
        }
        else
        {
            var crowbar = m_userDataManager.GetSingleItem("Crowbar");

            if (crowbar != null)
            {
                _mGameplaySceneManager.EquipWeapon(true, crowbar);
            }
        }
    }



    /// <summary>
    /// Runs when the player enters a hintable's trigger; only Cinematic interactables act here,
    /// setting the current cinematic from the data's in-scene ID and sending StartCinematic, while
    /// other types are ignored.
    /// </summary>
    private void OnHintableTriggerEnter()
    {
        string hintableID = m_hintableManager.GetCurrentHintableID();

        InteractuableManager.Interactuable currInteractuable = m_interactuableManager.GetInteractuable(hintableID);

        if (currInteractuable == null)
        {
            Debug.LogWarning("interactuable not found id: " + hintableID);
            return;
        }

        if (currInteractuable.TypeID == m_interactuableManager.K_InteractableType_Cinematic)
        {

            // Cinematic entries whose data is of another type only log.
            if (currInteractuable.InteractuableData is SceneDataSO.CinematicGlobalnfo)
            {

                string currSceneId = _mGameplaySceneManager.GetCurrentSceneID();
                SceneDataSO.CinematicGlobalnfo cinematicInfo = (SceneDataSO.CinematicGlobalnfo)currInteractuable.InteractuableData;

                m_cinematicManager.SetCurrentCinematic(cinematicInfo.CinematicInSceneID);

                GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.StartCinematic.ToString());
            }
            else
            {
                Debug.Log("Error: No valid cinematic");
            }
        }
    }

    void TriggerShootInShadowsText()
    {
       
           // Random.Range with int bounds excludes the maximum, so this picks 1 to 4 and reads the
           // commentary keys InShadows1 to InShadows4.
           int randomTextNumber =  UnityEngine.Random.Range(1, 5);
            List<SceneDataSO.BaseSceneCommentary> shadowCommentaries = _mGameplaySceneManager.GetCommentary("InShadows" + randomTextNumber);
            // Only the first entry of the returned list is shown, so each of those keys must yield
            // a non-empty list.
            m_gameplayMenu.descriptionTextManager.CreateText(shadowCommentaries[0].Text, TextAlignment.Center, true, null, 0f, true);

        
    }
}
