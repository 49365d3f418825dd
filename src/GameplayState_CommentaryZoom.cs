/*
 * Shows a close-up commentary for the current hintable. An optional zoom camera is moved to it,
 * the commentary menu is opened, and character portraits are shown. Entrances do not use their own
 * commentary: OnEnter picks a shared door commentary and sound effect from the door's state. The
 * zoom callback OnCameraZoomEnd opens the menu with a packet whose done callback leads to
 * TriggerPreExit. TriggerPreExit undoes the camera, mesh and input changes, returns to the game
 * camera, and only then sends CloseCommentaryZoom. realHintableID records which commentary was
 * really shown, so the exit path can look up its chained-puzzle and trigger-after settings.
 */
using System;
using System.Collections.Generic;
using Abstract.FSM;
using static FlowDirector.Nodes.Gameplay.Menu.ActorConversation;
using UnityEngine;

public class GameplayState_CommentaryZoom : GameplayState_MenuBase
{
    private GameplayCameraManager m_gameplayCameraManager;
    private SceneDataSO.SceneCommentary m_commentary;
    private int m_currCommentaryIndex;
    private GM_StateCommentary m_commentaryView;
    private PlayerMovementManager m_playerController;
    private bool m_canContinueCommentary;
    private HintableBehaviour m_hintableBehaviour;
    /// <summary>
    /// For doors this holds the chosen general commentary's id rather than the door's hintable id.
    /// </summary>
    private string realHintableID = null;
    InteractiveZoomHintable m_customBehaviour = null;
  
    private IGameplaySceneManager _mGameplaySceneManager;
    private ManagerRefs m_refs;
    
    public GameplayEntranceManager m_entranceManager { get; set; }

    /// <summary>
    /// When true, the player mesh stays hidden during a custom zoom; OnEnter sets it from the
    /// chosen commentary's hideModel.
    /// </summary>
    private bool HideModel= true;
   
    public GameplayState_CommentaryZoom(ManagerRefs managerRefs, MenuBaseRefs menuBaseRefs,FSMState owner) : base(menuBaseRefs, owner)
    {
        m_playerController = managerRefs.characterManager;
        m_gameplayCameraManager = managerRefs.cameraManager;
        _mGameplaySceneManager = managerRefs.gameplaySceneManager;
        m_entranceManager = managerRefs.entranceManager;
        m_refs = managerRefs;
    }

    public override void Destroy()
    {
        base.Destroy();

        m_playerController = null;
        m_gameplayCameraManager = null;
        _mGameplaySceneManager = null;
        m_gameplaySceneManager = null;
        m_entranceManager = null;
        m_refs = null;
        m_commentary = null;
        m_commentaryView = null;
        m_hintableBehaviour = null;
        m_customBehaviour = null;
    }
    public override void OnEnter(string eventID = "None")
    {
        m_currCommentaryIndex = 0;

        m_customBehaviour =
            m_hintableManager.GetHintableCustomBehaviour<InteractiveZoomHintable>();

        string hintableID = m_hintableManager.GetCurrentHintableID();
        var interactuable = m_interactuableManager.GetInteractuable(hintableID);

        if (interactuable.TypeID == m_interactuableManager.K_InteractableType_Entrance)
        {
            SceneDataSO.DoorConnector connector =
                (SceneDataSO.DoorConnector)interactuable.InteractuableData;

            DoorData doorData = _mGameplaySceneManager.GetDoorData(connector);
            SceneDataSO.DoorsDefaultData defaultData =
                _mGameplaySceneManager.GetSceneData().doorData.defaultData;

            string commentaryID = null;
            string sfxId = null;
            
            
            string currSceneID = _mGameplaySceneManager.GetCurrentSceneID();

            // The checks run in order and the first match wins. An electric door with the lights
            // off takes priority over any lock state.
            if (doorData.GetDoorType() == SceneDataSO.DoorType.Electric &&
                !m_userDataManager.GetLightsState())
            {
                commentaryID = defaultData.ElectricDoor_NoLightCommentaryID;
                sfxId = defaultData.ElectricDoor_NoLightSFXSoundID;
            }
            else if (doorData.IsVariableLockeable())
            {
                commentaryID = defaultData.DoorBlocked_CommentaryID;
                sfxId = defaultData.DoorBlocked_SoundFXID;
            }
            else if (doorData.IsLockedOnOtherSide(connector))
            {
                commentaryID = defaultData.NormalDoor_ClosedOtherSideCommentaryID;
                sfxId = defaultData.NormalDoor_ClosedOtherSideSoundFXID;
            }
            else if (doorData.IsLockedOnThisSide(connector))
            {
                commentaryID = defaultData.NormalDoor_UnlockedOnThisSideCommentaryID;
                sfxId = defaultData.NormalDoor_UnlockedOnThisSideSFXID;
                // Reaching a door locked only on this side unlocks it as a side effect, and the
                // player is told so by the commentary.
                doorData.SetLocked(false);
            }
            else
            {
                commentaryID = defaultData.DoorBlocked_CommentaryID;
                sfxId = defaultData.DoorBlocked_SoundFXID;
            }
            
            SceneDataSO.SceneCommentary doorCommentary = _mGameplaySceneManager.GetGeneralCommentary(commentaryID);
            m_commentary = doorCommentary;
            realHintableID = m_commentary.CommentaryID;
            HideModel = doorCommentary.hideModel;
            

            if (!string.IsNullOrEmpty(sfxId))
            {
                // An empty or null sound id skips playback.
                SFXManagerProxy.Instance.sfxManager.PlaySFX(sfxId,1,1f);
            }
        }
        else
        {
            var commentary = _mGameplaySceneManager.GetSceneCommentary(hintableID,
                _mGameplaySceneManager.GetCurrentSceneID());

            m_commentary = commentary;
            realHintableID = hintableID;
            HideModel = commentary.hideModel;
        }

        m_hintableBehaviour = m_hintableManager.GetCurrentHintableBehaviour();
        m_commentaryView =
            (GM_StateCommentary)m_gameplayMenuManager.GetView(GameplayMenuManager.GameplayMenuState.Commentary);

        m_commentaryView.OnCommentaryTextEnd += OnCommentaryTextEnd;

        if ((m_customBehaviour != null) && (m_gameplayCameraManager != null))
        {
            m_gameplayCameraManager.MoveToCamera(m_customBehaviour.m_virtualCamera,
                OnCameraZoomEnd);
        }
        else
        {
            // Without a custom zoom behaviour or a camera manager, the menu opens immediately and
            // synchronously, before the portraits below are assigned.
            OnCameraZoomEnd(true);
        }  var leftSprite = (Sprite)null;
        var rightSprite = (Sprite)null;
        var results = new List<Sprite>();

        var commentaries = _mGameplaySceneManager.GetCommentary(m_commentary.CommentaryID);

        // Only the first left-aligned and the first right-aligned line supply a portrait; later
        // lines on the same side are ignored.
        foreach (var sceneCommentary in commentaries)
        {
            if (sceneCommentary.Align == SceneDataSO.AlignEnum.Left && leftSprite == null)
            {
                leftSprite = _mGameplaySceneManager.GetSceneData().GetCharacterPortrait(sceneCommentary.Character,
                    sceneCommentary.Expression);
            }

            if ((sceneCommentary.Align == SceneDataSO.AlignEnum.Right) && (rightSprite == null))
            {
                rightSprite = _mGameplaySceneManager.GetSceneData().GetCharacterPortrait(sceneCommentary.Character,
                    sceneCommentary.Expression);
            }
        }

        // The order is fixed: index 0 is left and index 1 is right. A side with no line stays
        // null.
        results.Add(leftSprite);
        results.Add(rightSprite);
        
        m_commentaryView.SetDefaultSprites(results);
        // The commentary list must have at least one entry; its first line's alignment decides
        // which portrait is shown first.
        m_commentaryView.EnableCharacterPortraits(m_commentary.showPortraits, commentaries[0].Align);
        
        if (m_commentary != null)
        {
            // Music is ducked when portraits are shown or the commentary asks for quieter music.
            if (m_commentary.showPortraits || m_commentary.reduceBackgroundMusic)
            {
                if (m_refs.musicManager)
                {
                    m_refs.musicManager.SetMusicDucking(true);
                }
            }
        }
    }

    public void TriggerPreExit()
    {
        //add use of interactable if it has a ChainedPuzzle data
        string sceneID = _mGameplaySceneManager.GetCurrentSceneID();

        SceneDataSO.SceneCommentary commentary =
            _mGameplaySceneManager.GetSceneCommentary(realHintableID, sceneID);
        // Both the puzzle id and the scene id must be set; the puzzle is then marked used in its
        // own scene, which can differ from the current one.
        if (commentary != null &&
            !String.IsNullOrEmpty(commentary.ChainedPuzzleOnComplete.PuzzleId) &&
            !String.IsNullOrEmpty(commentary.ChainedPuzzleOnComplete.SceneId))
        {

            m_userDataManager.AddUsedInteractable(commentary.ChainedPuzzleOnComplete.SceneId,
                    commentary.ChainedPuzzleOnComplete.PuzzleId);
        }

        m_cameraManager.SetCameraProfile(GameplayCameraManager.CameraEffects.NormalGameplay, false);

        // Undoes what OnCameraZoomEnd did for a custom zoom: the hint mark returns and the player
        // mesh is shown again.
        if (m_customBehaviour != null)
        {
            Debug.Log("cumstom behaviour enable hint mark show player mesh");
            m_hintableBehaviour.EnableHintableMark(true);
            m_playerController.ShowPlayerMesh(true);
        }

        if (commentary != null && commentary.triggerAfterOnCommentaryEnd)
        {
            Debug.Log("trigger after on commentary end");
            m_hintableBehaviour.TriggerAftertAction();
            m_userDataManager.AddUsedInteractable(sceneID, commentary.CommentaryID);
        }

        // Unsubscribed before the menu closes, matching the subscription made in OnCameraZoomEnd.
        m_userInputManager.UserActionEvent -= OnUserActionEvent;
        m_gameplayMenuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.Commentary, false);
        m_currCommentaryIndex = 0;

        // The close event waits until the camera is back on the game view, so the next state
        // starts with normal framing.
        m_gameplayCameraManager.BackToGameCamera((b) =>
        {
            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.CloseCommentaryZoom.ToString());
        });
    }

    public override void OnExit(string eventID = "None")
    {
        // Music ducking is turned off here only inside this branch, together with hiding the mark
        // and running the after-action.
        if ((m_hintableBehaviour != null) && m_hintableBehaviour.m_forceDisableHintableOnExit)
        {
            m_hintableBehaviour.EnableHintableMark(false);
            m_hintableBehaviour.TriggerAftertAction();
            if (m_refs.musicManager)
            {
                m_refs.musicManager.SetMusicDucking(false);
            }
        }
    }

    protected override void OnUserActionEvent(UserInputManager.UserAction action, object payload)
    {
    }

    protected override void OnMenuTriggerExit()
    {
        TriggerPreExit();
    }

    private void OnCameraZoomEnd(bool noError)
    {
        m_userInputManager.UserActionEvent += OnUserActionEvent;
        m_cameraManager.SetCameraProfile(GameplayCameraManager.CameraEffects.CommentaryZoom, false);

        if (m_customBehaviour != null)
        {
            Debug.Log("enable huntable mark false");
            m_hintableBehaviour.EnableHintableMark(false);
            m_playerController.ShowPlayerMesh(!HideModel);
        }

        // Global commentary ids are mapped to their in-scene form before lookup, so the lines come
        // from the scene-specific list.
        var inGameCommentaryID = SceneDataSO.GlobalCommentaryToSceneCommentary(_mGameplaySceneManager.GetCurrentSceneID(),
            m_commentary.CommentaryID);
        var commentaries = _mGameplaySceneManager.GetCommentary(inGameCommentaryID);
        // Example: with 3 lines and index 0 this is false; with a single line it is true at once.
        var isLastCommentary = m_currCommentaryIndex >= (commentaries.Count - 1);

        m_commentaryView.SetData(commentaries[m_currCommentaryIndex], isLastCommentary, true);
        var data = new ConversationPacket
        {

            ConversationId = m_commentary.CommentaryID,
            OnConversationDone = OnMenuTriggerExit,
        };
        
        m_gameplayMenuManager.OpenMenuRefactor(
            GameplayMenuManager.GameplayMenuState.Commentary, true,data);
        
        // Raised right away, so m_canContinueCommentary becomes true as soon as the first line is
        // set.
        m_commentaryView.RaiseCommentaryTextEnd();
    }

    private void OnCommentaryTextEnd()
    {
        m_canContinueCommentary = true;
    }
}
