/*
 * Base component for interactive puzzles attached to a hintable. Awake routes each scene
 * interactable's press and hover events back into this class. EnablePuzzle stores the GUI
 * callbacks and turns the interactables on, and each frame a raycast from the fake cursor tracks
 * hovered 3D items and forwards clicks. OnPuzzleReady starts the end animation and a linger timer.
 * When the timer runs out, Update reports readiness and disables the hintable, and once the
 * animation completes, the children hintable is activated. Setup picks between the unsolved start
 * pose and the finished end pose.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

// Herdado por el resto para hacer un puzzle personalizado
public class HintablePuzzleBehaviour : MonoBehaviour, IHintableCustomBehaviour, IFakeClick
{
    [SerializeField]
    protected PuzzleInteractables[] PuzzleSceneInteractables;

    /// <summary>
    /// Seconds Update waits after OnPuzzleReady before firing OnPuzzleReadyCallback and disabling
    /// the hintable.
    /// </summary>
    public float m_timeToLingerFinish;

    public Animation m_actionableAnimation;

    public HintableBehaviour m_onActivateChildren;
    public HintableBehaviour m_onPuzzleReadyChained;

    protected HintablePuzzleGamePlayCallbacks m_guiCallbacks;

    /// <summary>
    /// Id of the item currently grabbed, or null when none is held.
    /// </summary>
    protected string m_usingItemId;
    private HintableBehaviour m_hintable;

    private bool m_animationPlaying;
    private string m_animationName;

    private bool m_finished;
    private float m_finishTimer;

    protected IFakeCursor m_cursor;

    protected bool puzzleEnabled;
    protected bool puzzleMustBeDisabled;

    /// <summary>
    /// Hover state for the current frame. Every entry is reset to false before the raycast, the hit
    /// item is set to true, and false entries are removed afterwards.
    /// </summary>
    Dictionary<PuzzleModelInteractuable, bool> m_hoverInteractuables = new Dictionary<PuzzleModelInteractuable, bool>();

    public virtual void OnDestroy()
    {
        m_actionableAnimation = null;

        m_actionableAnimation = null;
        m_onActivateChildren = null;
        
        m_onPuzzleReadyChained = null;

        m_hintable = null;

        m_animationName = null;

        PuzzleSceneInteractables = null;

        m_hoverInteractuables?.Clear();
        m_hoverInteractuables = null;
    }

    // Comprueba la animacion
    public void Awake()
    {
            if (m_actionableAnimation != null)
            {
                if (m_actionableAnimation.clip != null)
                    m_animationName = m_actionableAnimation.clip.name;
            }

        // PuzzleSceneInteractables must be assigned before Awake, or iterating it throws.
        foreach (PuzzleInteractables puzzleInteractable in PuzzleSceneInteractables)
        {
            puzzleInteractable.InteractableBehaviour?.SetupInteractable(puzzleInteractable.InteractableId, puzzleInteractable.commentaryId);
            if (puzzleInteractable.InteractableBehaviour) //Caso model o GUI dentro del puzzle
            {
                // Plain assignment replaces any handler set earlier, so each interactable reports
                // only to this puzzle.
                puzzleInteractable.InteractableBehaviour.PointerPressModelEvent = ModelInteractableOnPress;
                puzzleInteractable.InteractableBehaviour.PointerOverModelEvent = ModelInteractableOnHover;
            }
        }

    }


    public virtual void TriggerAfterAction()
    {

    }

    public virtual void TriggerBeforeAction()
    {

    }

    public virtual void Setup(HintableBehaviour hintable, bool initialized)
    {
        m_hintable = hintable;

        // initialized means the puzzle is already solved: the end pose is applied and the hintable
        // is disabled. Otherwise the clip is held at its start and the children are hidden.
        if (!initialized)
        {
            SetupInitialAnim();
        }
        else
        {
            SetEndState();
        }
    }

    public virtual void Start()
    {
        if (m_actionableAnimation)
        {
            // Turns off auto-play so that SetupInitialAnim and SetupEndAnimation decide when the
            // clip runs.
            m_actionableAnimation.playAutomatically = false;
        }
        m_animationPlaying = false;
    }

    public virtual void Update()
    {
        if (m_finished)
        {
            // Counts down in seconds. With a linger of 1.5, the callback fires on the first frame
            // where the accumulated deltaTime exceeds 1.5.
            m_finishTimer -= Time.deltaTime;
            if (m_finishTimer < 0)
            {
                m_finished = false;

                // Uses the callbacks stored by EnablePuzzle. The stored removePuzzle flag from
                // OnPuzzleReady is passed along here.
                m_guiCallbacks.OnPuzzleReadyCallback?.Invoke(puzzleMustBeDisabled);

                m_hintable.DisableHintableBehaviour();
            }
        }

        U_CursorUpdate();

        // Also waits for the linger timer, so the children activate only after the readiness
        // callback. Once it has run, the timer stays below 0.
        if (m_animationPlaying && m_finishTimer < 0)
        {
                if (m_actionableAnimation != null && m_actionableAnimation.clip != null)
                {
                    string animationName = m_actionableAnimation.clip.name;
                    float animationLenght = m_actionableAnimation[animationName].length;
                    float animationTimer = m_actionableAnimation[animationName].normalizedTime;

                    // A normalizedTime of 1 or more counts as finished, and so does exactly 0.
                    if ((animationTimer >= 1f || animationTimer == 0))
                    {
                        m_animationPlaying = false;

                        m_actionableAnimation.Stop();
                        // After stopping, the time is pinned to the clip length so the object
                        // rests in its final pose.
                        m_actionableAnimation[animationName].time = animationLenght;

                        if (m_onActivateChildren != null)
                        {
                            m_onActivateChildren.ParentActivationSignal();
                        }
                    }
                }
                else
                {
                    // Without a clip the end behaviour runs at once, so the chain still moves
                    // forward.
                    m_animationPlaying = false;

                    Debug.LogError("No animation assigned to puzzle, end behaviour launched");
                    if (m_onActivateChildren != null)
                    {
                        m_onActivateChildren.ParentActivationSignal();
                    }
                }
        }
    }

    protected virtual void SetupInitialAnim()
    {
        if (m_actionableAnimation != null && m_actionableAnimation.clip != null && m_actionableAnimation[m_animationName] != null)
        {
            // Speed 0 freezes the clip where Play leaves it, until SetupEndAnimation sets the
            // speed back to 1.
            m_actionableAnimation[m_animationName].speed = 0;
            m_actionableAnimation.Play();
        }

        if (m_onActivateChildren != null)
        {
            m_onActivateChildren.ParentActivationHideSignal();
        }
    }

    protected virtual void SetupEndAnimation()
    {
            if (m_actionableAnimation != null && m_actionableAnimation.clip != null)
            {
                // A start time just above 0 keeps normalizedTime from reading exactly 0, which
                // Update would treat as finished.
                m_actionableAnimation[m_animationName].time = 0.001f;
                m_actionableAnimation[m_animationName].speed = 1;
                m_actionableAnimation.Play();
            }
        // Set even without a clip, so the no-animation branch in Update still activates the
        // children.
        m_animationPlaying = true;
    }

    protected virtual void SetEndState()
    {
        m_hintable.DisableHintableBehaviour();

            if (m_actionableAnimation != null && m_actionableAnimation.clip != null)
            {
                // Jumps to the end of the clip and freezes it, showing the solved pose without
                // playing through.
                m_actionableAnimation[m_animationName].time = m_actionableAnimation[m_actionableAnimation.clip.name].length;
                m_actionableAnimation[m_animationName].speed = 0;
                m_actionableAnimation.Play();
            }
    }

    public virtual void EnablePuzzle(HintablePuzzleGamePlayCallbacks guiCallbacks)
    {
        // Sets a flag on the shared fake cursor; DisablePuzzle clears it again.
        GameplayMenuFakeCursor.Instance.HintablePuzzleOn = true;
        puzzleEnabled = true;
        m_guiCallbacks = guiCallbacks;

        EnableAllInteractables(true);

        // A null callbacks argument becomes an empty set, so the null-conditional invokes
        // elsewhere find no handlers rather than a null object.
        if (m_guiCallbacks == null)
        {
            m_guiCallbacks = new HintablePuzzleGamePlayCallbacks();
        }
    }

    /// <summary>
    /// Runs in this order: the solved callback, the end animation, the chained hintable's
    /// TriggerBeforeAction, and then the linger timer. Update finishes the sequence later.
    /// </summary>
    public virtual void OnPuzzleReady(bool removePuzzle = true)
    {
        m_guiCallbacks.OnPuzzleSolvedCallback?.Invoke();

        // Activate by timing
        SetupEndAnimation();

        if (m_onPuzzleReadyChained != null)
        {
            m_onPuzzleReadyChained.TriggerBeforeAction();
        }

        puzzleMustBeDisabled = removePuzzle;

        m_finished = true;
        m_finishTimer = m_timeToLingerFinish;

    }

    /// <summary>
    /// Clears the cursor flag and puzzleEnabled. The next cursor update then ends any hover state
    /// and sends MouseExit to the items still marked as hovered.
    /// </summary>
    public virtual void DisablePuzzle()
    {
        GameplayMenuFakeCursor.Instance.HintablePuzzleOn = false;
        puzzleEnabled = false;

        EnableAllInteractables(false);
    }


    public virtual void ObservationPuzzleReady(string itemPuzzleId)
    {
    }

    /// <summary>
    /// Switches the hintable's mark and its trigger together.
    /// </summary>
    public virtual void EnableHintableMark(bool enable)
    {
        m_hintable.EnableHintable(enable);
        m_hintable.EnableTrigger(enable);
    }

    public void GameplayOnGrabUsingItem(string itemId, bool status)
    {
        // Keeps the first item grabbed. A second grab while one is held is ignored, and any
        // release clears the id.
        if (status && string.IsNullOrEmpty(m_usingItemId))
        {
            m_usingItemId = itemId;
        }
        else if (!status)
        {
            m_usingItemId = null;
        }
    }

    public virtual void ModelInteractableOnPress(string interactableId, string typeMessage)
    {
        // A null or empty id skips the commentary. The one-argument overload below runs either way
        // and is the hook subclasses override.
        if (interactableId != null && interactableId != "")
        {
            m_guiCallbacks.ShowInteractionCommentary?.Invoke(interactableId, m_hintable.HintableIDName, typeMessage);
        }
        ModelInteractableOnPress(interactableId);
    }

    public virtual void ModelInteractableOnPress(string interactableId)
    {
    }


    public virtual void ModelInteractableOnHover(bool state, string interactableId, string interactableType)
    {
        // Only the state and the type reach the GUI; the id is unused here.
        m_guiCallbacks.OnMouseOverItemCallback?.Invoke(state, interactableType);
    }

    public virtual void LaunchDefaultText(string interactableId)
    {
    }

    public virtual void LaunchHintText(string text)
    {
    }

    /*Metodo para activar o desactivar interacción con items PUZZLE SCENE en concreto.
     * El tipo del parametro es string y no IInteractable en este caso por compatibilidad con menues deseados
     **/
    protected void EnableInteractable(string interactableId, bool enable = true)
    {
        foreach (PuzzleInteractables puzzleInteractable in PuzzleSceneInteractables)
        {
            // Every entry with a matching id is toggled, not just the first.
            if (interactableId == puzzleInteractable.InteractableId)
            {
                puzzleInteractable.InteractableBehaviour.SetActive(enable);
            }
        }
    }

    protected void EnableAllInteractables(bool enable=true)
    {
        foreach (PuzzleInteractables puzzleInteractable in PuzzleSceneInteractables)
        {
            if (puzzleInteractable.InteractableBehaviour)
                puzzleInteractable.InteractableBehaviour.SetActive(enable);
        }
    }

    public void SetCursor(IFakeCursor cursor)
    {
        m_cursor = cursor;
    }

    private void U_CursorUpdate()
    {
        if (m_cursor != null && puzzleEnabled)
        {
            // Aims from the fake cursor's position rather than the system mouse, and only hits
            // colliders on the HintablePuzzle3DItem layer.
            var ray = Camera.main.ScreenPointToRay(m_cursor.MousePosition);
            RaycastHit hit;
            int layer = LayerMask.NameToLayer("HintablePuzzle3DItem");
            int layerMask = 1 << layer;

            // Iterates over a copy of the keys because the dictionary's values are written inside
            // the loop.
            foreach (var hover in m_hoverInteractuables.Keys.ToArray())
            {
                m_hoverInteractuables[hover] = false;
            }

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
            {
                var m3dInteractable = hit.transform.GetComponent<PuzzleModelInteractuable>();
                if (m3dInteractable != null)
                {
                    if (!m_hoverInteractuables.ContainsKey(m3dInteractable))
                    {
                        m_hoverInteractuables.Add(m3dInteractable, true);
                    }
                    else
                    {
                        m_hoverInteractuables[m3dInteractable] = true;
                    }

                    // A click reaches only the item under the cursor in this same frame.
                    if (m_cursor.MouseClickLeftUp)
                    {
                        m3dInteractable.MouseUpAsButton();
                    }
                }
            }

            // Removal goes through a separate list because a Dictionary cannot be changed while it
            // is being enumerated.
            List<PuzzleModelInteractuable> removeM3DList = new List<PuzzleModelInteractuable>();

            foreach (var hover in m_hoverInteractuables)
            {
                if (!m_hoverInteractuables[hover.Key])
                {
                    removeM3DList.Add(hover.Key);
                }
            }

            foreach (var removeM3D in removeM3DList)
            {
                m_hoverInteractuables.Remove(removeM3D);
            }
        }
        else if (!puzzleEnabled && m_hoverInteractuables.Count > 0)
        {
            foreach (var hover in m_hoverInteractuables)
            {
                if (m_hoverInteractuables[hover.Key])
                {
                    hover.Key.MouseExit();
                }
            }

            m_hoverInteractuables.Clear();
        }
    }

    /// <summary>
    /// Single-shot form of the hover raycast, reached through OnMouseClick.
    /// </summary>
    private void OnMouseLeftUp(Vector3 mousePosition)
    {
        if (m_cursor != null && puzzleEnabled)
        {
            var ray = Camera.main.ScreenPointToRay(m_cursor.MousePosition);
            RaycastHit hit;
            int layer = LayerMask.NameToLayer("HintablePuzzle3DItem");
            int layerMask = 1 << layer;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
            {
                var m3dInteractable = hit.transform.GetComponent<PuzzleModelInteractuable>();
                if (m3dInteractable != null)
                {
                    m3dInteractable.MouseUpAsButton();
                }
            }
        }
    }



    protected void RemoveItemFromInventory(string itemId)
    {
        m_guiCallbacks.RemoveItemFromInventory.Invoke(itemId);
    }

    public void OnMouseClick(MouseData data = null)
    {
        OnMouseLeftUp(GameplayMenuFakeCursor.Instance.MousePosition);
    }

    public void MouseEnter(MouseData data = null)
    {
    }

    public void MouseExit(MouseData data = null)
    {
    }
}

/// <summary>
/// Group of GUI delegates the puzzle invokes. EnablePuzzle uses an empty instance when it is given
/// null.
/// </summary>
public class HintablePuzzleGamePlayCallbacks
{
    public Action<bool, string> OnMouseOverItemCallback;
    public Action<string> OnItemOpenCallback;
    public Action OnPuzzleSolvedCallback;
    public Action<bool> OnPuzzleReadyCallback;
    public Action<string> OnItemClickedCallback;
    public Action<bool> SetUsingItemAutoDrop;
    public Action<string> ShowCommentary;
    public Action<string, bool, bool> OnPuzzleChangeScene;
    public Action<string, string, string> ShowInteractionCommentary;
    public Action<string> RemoveItemFromInventory;
}
