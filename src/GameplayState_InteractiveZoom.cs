using Abstract.FSM;
using TS.Gameplay.Menu;
using TS.Items;

/// <summary>
/// Gameplay state that zooms onto a hintable puzzle, opens the inventory in puzzle mode and enables
/// the puzzle with the game's callbacks; Cancel or the finished puzzle disable it and send
/// CloseInteractiveZoom.
/// </summary>
public class GameplayState_InteractiveZoom : GameplayState_MenuBase
{
    private HintableBehaviour m_hintableBehaviour;
    private HintablePuzzleBehaviour m_puzzle;
    private InteractiveZoomHintable m_customBehaviour;
    private GM_StateNormal m_zoomView;

    public GameplayState_InteractiveZoom(MenuBaseRefs menuBaseRefs, FSMState owner) : base(menuBaseRefs, owner)
    {
    }

    public override void Destroy()
    {
        base.Destroy();

        m_hintableBehaviour = null;
        m_puzzle = null;
        m_customBehaviour = null;
        m_zoomView = null;
    }

    public override void OnEnter(string eventID = "None")
    {
        base.OnEnter(eventID);

        m_hintableBehaviour = m_hintableManager.GetCurrentHintableBehaviour();
        m_puzzle = m_hintableManager.GetHintableCustomBehaviour<HintablePuzzleBehaviour>();
        m_customBehaviour = m_hintableManager.GetHintableCustomBehaviour<InteractiveZoomHintable>();
        m_zoomView = (GM_StateNormal)m_gameplayMenuManager.GetView(GameplayMenuManager.GameplayMenuState.InteractuableZoom);

        // Without a custom zoom camera the puzzle opens at once.
        if (m_customBehaviour != null)
        {
            m_cameraManager.MoveToCamera(m_customBehaviour.m_virtualCamera, OnCameraZoomEnd);
        }
        else
        {
            OnCameraZoomEnd(true);
        }
    }

    /// <summary>
    /// Each callback the puzzles invoke goes to the game's own method for it.
    /// </summary>
    private void OnCameraZoomEnd(bool noError)
    {
        m_cameraManager.SetCameraProfile(GameplayCameraManager.CameraEffects.InteractiveZoom, false);
        m_gameplayMenuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.InteractuableZoom, true);
        // An item grabbed in the zoom's inventory is the one the puzzle's interactables are used with.
        m_zoomView.OnGrabUsableItemEvent = m_puzzle.GameplayOnGrabUsingItem;
        // A puzzle item solved in the zoom's examine view reports to the puzzle that opened it.
        m_zoomView.OnItemPuzzleReadyEvent = m_puzzle.ObservationPuzzleReady;

        m_puzzle.EnablePuzzle(new HintablePuzzleGamePlayCallbacks
        {
            OnMouseOverItemCallback = m_zoomView.MouseHighlight,
            OnItemOpenCallback = OnItemOpen,
            OnPuzzleSolvedCallback = OnPuzzleSolved,
            OnPuzzleReadyCallback = (removePuzzle) => ClosePuzzle(),
            OnPuzzleChangeScene = m_entraceManager.TeleportToScene,
            // The puzzles name the item in use by its item id.
            RemoveItemFromInventory = (itemId) => m_userDataManager.RemoveItemFromInventory(m_userDataManager.ItemInventoryGetByName(itemId)),
            ShowInteractionCommentary = m_zoomView.GetPuzzleComentaryIds,
        });
    }

    private void OnItemOpen(string itemId)
    {
        CollectableItem item = (CollectableItem)m_gameplaySceneManager.GetItemBase(itemId);
        m_zoomView.ItemOpen(new CollectableGuiItem(item, item.GenerateSaveData()));
    }

    /// <summary>
    /// A solved puzzle is recorded as used, so the scene sets it up solved from then on, and so is
    /// its chained puzzle when both its scene and puzzle ids are set.
    /// </summary>
    private void OnPuzzleSolved()
    {
        string sceneID = m_gameplaySceneManager.GetCurrentSceneID();
        string hintableID = m_hintableBehaviour.HintableIDName;

        m_userDataManager.AddUsedInteractable(sceneID, hintableID);

        SceneDataSO.SceneInteractivePuzzle puzzle = m_gameplaySceneManager.GetSceneData().GetSceneInteractiveZoom(sceneID, hintableID);
        if (!string.IsNullOrEmpty(puzzle.ChainedPuzzleOnComplete.PuzzleId) &&
            !string.IsNullOrEmpty(puzzle.ChainedPuzzleOnComplete.SceneId))
        {
            m_userDataManager.AddUsedInteractable(puzzle.ChainedPuzzleOnComplete.SceneId,
                puzzle.ChainedPuzzleOnComplete.PuzzleId);
        }
    }

    protected override void OnMenuTriggerExit()
    {
        ClosePuzzle();
    }

    /// <summary>
    /// Runs once per zoom: a puzzle left with Cancel while it lingers on its solved pose still
    /// reports ready afterwards. The state change is sent after the camera is back.
    /// </summary>
    private void ClosePuzzle()
    {
        if (m_puzzle == null)
            return;

        m_puzzle.DisablePuzzle();
        m_puzzle = null;

        m_gameplayMenuManager.OpenMenuRefactor(GameplayMenuManager.GameplayMenuState.InteractuableZoom, false);
        m_cameraManager.SetCameraProfile(GameplayCameraManager.CameraEffects.NormalGameplay, false);

        m_cameraManager.BackToGameCamera((b) =>
        {
            GetOwner().SendEvent(GameplaySceneManager.GameplayEvents.CloseInteractiveZoom.ToString());
        });
    }
}
