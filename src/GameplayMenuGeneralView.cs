/*
 * Top-level gameplay menu view that holds the serialized sub-panels, slides the top panel and item
 * grid in and out with LeanTween, and drives a fake cursor from mouse, analog stick or D-pad.
 * InitialSetup must run first: it hands the manager and this view to every sub-panel and registers
 * this view as the cursor's static handler. UpdateCursorPosition picks one input source per call.
 * D-pad changes go through DigitalMovement, which walks INavItem links from m_currentOption,
 * scrolls the grid and then snaps the cursor onto the new option. Close clears m_currentOption, so
 * navigation restarts from the first grid button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class GameplayMenuGeneralView : MenuView, ICursorHandler
{
    [SerializeField]
    GameObject m_generalCanvas;
    [SerializeField]
    private ViewItemGridBehaviour m_viewItemGridBehaviour;
    [SerializeField]
    private ViewTopPannelBehaviour m_viewTopPannelBehaviour;
    [SerializeField]
    private ViewBackgroundInteractionCapture m_BackgroundInteractionCapture;
    [SerializeField]
    private ViewExaminateMenu m_viewExaminatePanel;
    [SerializeField]
    private ViewGrabItemPanel m_viewGrabItemPanel;
    [SerializeField]
    private GameplayMenuFakeCursor m_fakeMenuCursor;
    [SerializeField]
    private ViewCommentaryPanel m_commentaryPanel;
    public ViewOptionsMenu m_optionsMenu;
    [SerializeField]
    private ViewDownPanel m_downPanel;
    [SerializeField]
    private ShowTextFullPanel m_showTextFullPanel;
    [SerializeField]
    private ViewConfirmExit m_ConfirmMenu;

    [SerializeField]
    Animator canvas_Animator;
    [SerializeField]
    Animator Gui3DObject_Animator;
    [SerializeField]
    Sprite EmptySprite;

    public ScrollRect itemGridScroll;


    [SerializeField]
    private ButtonHintView m_buttonHintView;

    [SerializeField]
    private GameplayMenuManager m_menuManager;

    /// <summary>
    /// Mouse position from the last call that took the mouse branch; UpdateCursorPosition compares
    /// it with Input.mousePosition to detect mouse movement.
    /// </summary>
    [HideInInspector]
    public Vector3 LastMousePos;
    /// <summary>
    /// Analog stick movement read by UpdateCursorPosition; any nonzero value makes the analog
    /// branch win over mouse and D-pad.
    /// </summary>
    [HideInInspector]
    public Vector3 LastAnalogMovement;
    [HideInInspector]
    public Vector3 lastCursorPosition;

    [HideInInspector]
    public Vector2 lastIndex = new Vector2(0,0);

    [Sirenix.OdinInspector.Title("Tweening Settings")]
    public List<int> currentTweenIdList = new List<int>();
    /// <summary>
    /// Anchored x positions of the top panel and item grid: entry tweens from startX to endX, exit
    /// tweens back from endX to startX.
    /// </summary>
    public float startX = 3000f;
    public float endX = 1285f;
    public float entryTime = 0.3f;
    public float exitTime = 0.3f;
    public LeanTweenType tweenTypeIn = LeanTweenType.easeInCubic;
    public LeanTweenType tweenTypeOut = LeanTweenType.easeInCubic;

    /// <summary>
    /// D-pad value from the end of the previous DigitalMovement; comparing it with DPADInput makes
    /// D-pad navigation edge-triggered, so a held direction moves only one step.
    /// </summary>
    [HideInInspector]
    public Vector2 lastDPADInput;
    [HideInInspector]
    public Vector2 DPADInput;
    INavItem m_currentOption;

    /// <summary>
    /// When true and there is no current option, DigitalMovement leaves focus empty instead of
    /// falling back to the first grid button.
    /// </summary>
    public bool notInGrid = false;

    public NavItemButton exitButton;
    // When ButtonBlocker gets renamed to ButtonTopBlocker, this attribute will allow backwards compatibility.
    // It basically means to search for this variable name if there is nothing assigned to ButtonTopBlocker
    [FormerlySerializedAs("ButtonBlocker")]
    public GameObject ButtonTopBlocker;
    [FormerlySerializedAs("ButtonBlocker")]
    public GameObject ButtonFullBlocker;


    private RectTransform topPanel;
    private RectTransform itemGrid;

    public System.Action OnEntryAnimationComplete;
    public System.Action OnExitAnimationComplete;


    /// <summary>
    /// Cancels tweens on the panel transforms cached by TriggerEntryAnimation, then drops every
    /// callback and reference this view holds.
    /// </summary>
    void OnDestroy()
    {
        if (topPanel != null)
        {
            LeanTween.cancel(topPanel);
        }


        if (itemGrid != null)
        {
            LeanTween.cancel(itemGrid);
        }

        OnEntryAnimationComplete = null;
        OnExitAnimationComplete = null;
        m_generalCanvas = null;
        m_viewItemGridBehaviour = null;
        m_viewTopPannelBehaviour = null;
        m_BackgroundInteractionCapture = null;
        m_viewExaminatePanel = null;
        m_viewGrabItemPanel = null;
        m_fakeMenuCursor = null;
        m_commentaryPanel = null;
        m_optionsMenu = null;
        m_downPanel = null;
        m_showTextFullPanel = null;
        m_ConfirmMenu = null;
        m_menuManager = null;
        itemGridScroll = null;
        exitButton = null;
        ButtonTopBlocker = null;
        ButtonFullBlocker = null;

        currentTweenIdList?.Clear();
        currentTweenIdList = null;
        canvas_Animator = null;
        Gui3DObject_Animator = null;
        EmptySprite = null;
        m_buttonHintView = null;
    }

    public INavItem currentOption
    {
        get
        {
            return m_currentOption;
        }
        set {
            m_currentOption = value;
        }
    }


    /// <summary>
    /// Moves the cursor only for non-mouse input, so a mouse user's pointer is not moved; it needs
    /// InitialSetup to have set m_menuManager and a non-null current option.
    /// </summary>
    public void PlaceCursorInCurrentOption()
    {
        if (!m_menuManager.IsMouseInput())
        {
            Cursor.SetPosition(m_currentOption.GetTransform().position, false);
        }
    }

    public void DigitalMovement(bool shouldScroll = true)
    {
        // The cast makes Unity's overloaded == apply, so a destroyed option also counts as null;
        // with no option, focus falls back to the first grid button.
        if ((MonoBehaviour)m_currentOption == null)
        {
            if (notInGrid)
            {
                return;
            }
            m_currentOption = m_viewItemGridBehaviour.m_itemButtons[0].navButton;

        }

        Vector2 dpad = DPADInput;

        // Horizontal input is checked first, so a diagonal such as (1,1) only moves Right. A null
        // result from Move means there is no neighbour, and focus stays put.
        if (dpad.sqrMagnitude > 0)
        {

            INavItem newOption = null;



            if (dpad.x > 0)
            {
                newOption = m_currentOption.Move(NavMovement.Right);


                    
                
            }
            else if (dpad.x < 0)
            {
                newOption = m_currentOption.Move(NavMovement.Left);

            }
            else if (dpad.y > 0)
            {
                newOption = m_currentOption.Move(NavMovement.Up);



            }
            else if (dpad.y < 0)
            {
                newOption = m_currentOption.Move(NavMovement.Down);

            }

            if (newOption != null)
            {
                m_currentOption = newOption;
            }

        }

        if (m_currentOption != null)
        {

            // Only grid buttons, which have a gridID of 0 or more, scroll the list; other options
            // just get the cursor.
            if (shouldScroll && ((NavItemButton)m_currentOption).gridID >= 0)
            {
                var rows = GetRows();
                var rowGridNumberMax = ((NavItemButton)m_currentOption).gridID / 3 + 1; // row number matters more than column. Only need index of left
                var rowGridNumberMaxHalf = 4.0f;
                // Maps the focused row to a scroll target where 1 is the top: rows 1 to 4 keep the
                // list at the top and later rows scroll proportionally. Example: 30 buttons give
                // 10 rows; gridID 20 is row 7, so 1 - (7-4)/max(1, 10-4) = 0.5.
                var normalizedScroll = 1.0f - (System.Math.Max(rowGridNumberMax - rowGridNumberMaxHalf, 0.0f) / (Mathf.Max(1.0f, rows - rowGridNumberMaxHalf)));

                // The cursor is placed only after the 0.05 s scroll tween completes, so it lands
                // on the button's scrolled position; exceptions thrown while placing it are
                // swallowed.
                LeanTween.value(gameObject, TweenScrollHeight, itemGridScroll.verticalNormalizedPosition, normalizedScroll, 0.05f).setOnComplete(delegate
                        {
                            try
                            {
                                PlaceCursorInCurrentOption();
                            }
                            catch
                            {
                        
                            }
                        });
            }
            else {
                PlaceCursorInCurrentOption();
            
            }

        }

        lastDPADInput = DPADInput;

    }

    public int GetRows() {
        // Integer division by 3 columns, so 31 buttons give 10 rows and a partial last row is not
        // counted.
        int rows = m_viewItemGridBehaviour.m_itemButtons.Count / 3;
        return rows; 
    }
    public void TweenScrollHeight(float val)
    {
        itemGridScroll.verticalNormalizedPosition = val;
    }




    /// <summary>
    /// Uses one input source per call, in the priority order analog, mouse, D-pad, and returns the
    /// resulting cursor position. LastMousePos is updated only in the mouse branch, so a mouse
    /// moved while the stick is active stays pending until the stick is released.
    /// </summary>
    public Vector3 UpdateCursorPosition()
    {
        bool mouseDirty = LastMousePos != Input.mousePosition;
        bool analogueDirty = LastAnalogMovement.sqrMagnitude != 0;
        bool digitalDirty = lastDPADInput != this.DPADInput;


        if (analogueDirty)
        {
            lastIndex.x = 0;
            lastIndex.y = 0;
            if (LastAnalogMovement.sqrMagnitude != 0)
            {
                Cursor.MouseOff = true;
            }


            Cursor.UpdatePosition(LastAnalogMovement);

            return Cursor.MousePosition;


        }
        else if (mouseDirty)
        {
            // Mouse input hands control back to the real pointer, and the cursor follows it.
            Cursor.MouseOff = false;
            Cursor.SetPosition(Input.mousePosition, true);
            LastMousePos = Input.mousePosition;
            return Input.mousePosition;
        }
        else if (digitalDirty)
        {

            // digitalDirty is also true when the D-pad is released; in that case DigitalMovement
            // only re-places the cursor on the current option.
            if (DPADInput.sqrMagnitude != 0)
            {
                Cursor.MouseOff = true;
            }

            DigitalMovement();

            return Cursor.MousePosition;
        }

        return Cursor.MousePosition;
    }

    /// <summary>
    /// Back action for submenus: if focus is on a submenu button, it closes the item grid's option
    /// menu, moves focus to the button's resolved parent and closes that parent's button state. It
    /// returns false when focus is empty or not a submenu button, which leaves the back action
    /// unhandled.
    /// </summary>
    public bool CloseCurrentSubMenu()
    {

        if (m_currentOption == null)
        {
            
            return false;
        }

        if (((NavItemButton)m_currentOption).buttonType == ButtonType.SubmenuButton)
        {
            ItemGrid.MenuItemOption.CloseMenu();
            m_currentOption = ((NavItemButton)m_currentOption).navigationReferences.parent.Resolve();
            PlaceCursorInCurrentOption();
            m_currentOption.GetGameObject().GetComponent<ButtonItemGameplayMenuBehaviour>().CloseButton();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves focus to the exit button and reports whether focus was already there, so a repeated
    /// back press can be told apart from the first one.
    /// </summary>
    public bool ReturnToExit() {
        bool wasAlreadyInExitButton = false;
        if (m_currentOption == exitButton)
        {
            wasAlreadyInExitButton = true;
        }
        m_currentOption = exitButton;
        PlaceCursorInCurrentOption();
        return wasAlreadyInExitButton;
    }

    /// <summary>
    /// Returns true only if the panel was open; when useOnViewCloseButton is set, the close
    /// callback runs before Close.
    /// </summary>
    public bool CloseExaminatePanel( bool useOnViewCloseButton = true )
    {
        if (this.ExaminateItemPanel.isOpen)
        {
            if (useOnViewCloseButton)
            {
      
                this.ExaminateItemPanel.OnViewCloseButton?.Invoke();
            }

            this.ExaminateItemPanel.Close();
            return true;
        }

        return false;

    }

    public bool isExaminateItemPanelOpen { get { return this.ExaminateItemPanel.isOpen; } }

    public bool CloseTextFullPanel()
    {
        if (this.TextFullPanel.isOpen)
        {
            this.TextFullPanel.onBackPressedEvent?.Invoke();
            this.TextFullPanel.Close();
            return true;
        }

        return false;

    }


    /// <summary>
    /// Targets the object tagged DoneButton. If the cursor already sits on it (by Unity's
    /// approximate Vector3 equality) and inputClosesMenu is set, it closes the examine panel and
    /// returns true; otherwise it moves the cursor there. With no such object it closes the panel
    /// at once but still returns false.
    /// </summary>
    public bool MoveCursorToDoneButton(bool inputClosesMenu = false)
    {
        GameObject foundObject = GameObject.FindGameObjectWithTag("DoneButton");
        if (foundObject != null)
        {
            if (this.Cursor.transform.position == foundObject.transform.position && inputClosesMenu)
            {
                CloseExaminatePanel(true);

                return true;
            }
            else
            {

                Cursor.SetPosition(foundObject.transform.position, false);
            }
        }
        else
        {
            CloseExaminatePanel(true);
        }
        return false;
    }
    //Animations funcitons
    public void SetAnimatorBool(string name, bool value = true)
    {
        canvas_Animator.SetBool(name, value);
    }
    public bool GetAnimatorBool(string name)
    {
        return canvas_Animator.GetBool(name);
    }
    public void SetAnimatorFloat(string name, float value = 0.0f)
    {
        canvas_Animator.SetFloat(name, value);
    }
    public float GetAnimatorFloat(string name)
    {
        return canvas_Animator.GetFloat(name);
    }
    /// <summary>
    /// Checks the tracked entry and exit LeanTween ids rather than the Animator: it is true while
    /// either slide is still running.
    /// </summary>
    public bool AnimatorIsPlaying()
    {

        foreach (var id in currentTweenIdList)
        {
            if (LeanTween.isTweening(id))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Snaps both panels to startX and cancels any running entry or exit tween so the two do not
    /// fight, then slides both to endX over entryTime. The panels are cached in fields so OnDestroy
    /// can cancel their tweens. Only the item-grid tween raises OnEntryAnimationComplete; both
    /// tweens share the same duration.
    /// </summary>
    public void TriggerEntryAnimation()
    {
        KeepCanvasOpenWhenOpeningAndClosingTheMenu(0.0f);

        topPanel = m_viewTopPannelBehaviour.gameObject.GetComponent<RectTransform>();
        itemGrid = m_viewItemGridBehaviour.gameObject.GetComponent<RectTransform>();
        itemGrid.anchoredPosition = new Vector2(startX, itemGrid.anchoredPosition.y);
        topPanel.anchoredPosition = new Vector2(startX, topPanel.anchoredPosition.y);

        foreach (var id in currentTweenIdList)
        {
            LeanTween.cancel(id);
        }

        currentTweenIdList = new List<int>();
        currentTweenIdList.Add(LeanTween.moveX(topPanel, endX, entryTime).setOnUpdate(KeepCanvasOpenWhenOpeningAndClosingTheMenu).setEase(tweenTypeIn).id);
        currentTweenIdList.Add( LeanTween.moveX(itemGrid, endX, entryTime).setEase(tweenTypeIn).setOnComplete(()=>
        {
            this.OnEntryAnimationComplete?.Invoke();

        }).id);
    }

    /// <summary>
    /// Mirror of the entry: snaps both panels to endX, cancels the tracked tweens and slides both
    /// to startX. On completion the per-call end action runs before OnExitAnimationComplete.
    /// </summary>
    public void TriggerExitAnimation(System.Action end = null)
    {
        KeepCanvasOpenWhenOpeningAndClosingTheMenu(0.0f);

        RectTransform topPanel = m_viewTopPannelBehaviour.gameObject.GetComponent<RectTransform>();
        RectTransform itemGrid = m_viewItemGridBehaviour.gameObject.GetComponent<RectTransform>();
        itemGrid.anchoredPosition = new Vector2(endX, itemGrid.anchoredPosition.y);
        topPanel.anchoredPosition = new Vector2(endX, topPanel.anchoredPosition.y);


        foreach (var id in currentTweenIdList)
        {
            LeanTween.cancel(id);
        }

        currentTweenIdList = new List<int>();
        currentTweenIdList.Add(LeanTween.moveX(topPanel, startX, exitTime).setOnUpdate(KeepCanvasOpenWhenOpeningAndClosingTheMenu).setEase(tweenTypeOut).id);
        currentTweenIdList.Add(LeanTween.moveX(itemGrid, startX, exitTime).setEase(tweenTypeOut).setOnComplete(()=> {
            end?.Invoke();

            this.OnExitAnimationComplete?.Invoke();

        }).id);

        

    }

    /// <summary>
    /// The unused float parameter gives this method an Action&lt;float&gt; shape; it hides the
    /// canvas and resets the grid and the top panel.
    /// </summary>
    public void ResetPanelsAndTurnOffCanvas(float dummy = 0.0f)
    {
        this.SetGeneralCanvas(false);
        this.m_viewItemGridBehaviour.Reset();
        this.m_viewTopPannelBehaviour.Reset();
    }

    void SetGeneralCanvas(bool enable)
    {
        m_generalCanvas.SetActive(enable);
    }

    void KeepCanvasOpenWhenOpeningAndClosingTheMenu(float dummy = 0.0f)
    {

    }


    /// <summary>
    /// Compares only against the current state of animator layer 0, so a state that is still being
    /// transitioned into does not match yet.
    /// </summary>
    public bool GUI3DObjectIsState(string state)
    {

        AnimatorStateInfo currentBaseState = Gui3DObject_Animator.GetCurrentAnimatorStateInfo(0);


        if (currentBaseState.IsName(state))
            return true;

        return false;
    }


    /// <summary>
    /// Rebind returns the animator to its default state, and clearing any pending trigger before
    /// setting it makes the trigger fire from that fresh state.
    /// </summary>
    public void SetGUI3DObjectTrigger(string trigger)
    {
        Gui3DObjectAnimator.enabled = true;
        Gui3DObjectAnimator.Rebind();
        Gui3DObjectAnimator.ResetTrigger(trigger);
        Gui3DObjectAnimator.SetTrigger(trigger);
    }

    public void DisableTopPanelButtons(bool value)
    {
        ButtonTopBlocker.SetActive(value);
    }

    public void DisableMenuFullPanel(bool value)
    {
        ButtonFullBlocker.SetActive(value);
    }

    public ViewItemGridBehaviour ItemGrid
        {
            get { return m_viewItemGridBehaviour; }
        }

    public ViewTopPannelBehaviour TopPanel
        {
            get { return m_viewTopPannelBehaviour; }
        }

    public ViewExaminateMenu ExaminateItemPanel
    {
        get { return m_viewExaminatePanel; }
    }

        public ViewGrabItemPanel GrabItemPanel
        {
            get { return m_viewGrabItemPanel; }
        }

        public GameplayMenuFakeCursor Cursor
    {
            get{ return m_fakeMenuCursor;}
    }


        public ViewCommentaryPanel CommentaryPanel
    {
            get { return m_commentaryPanel; }
    }

        public ShowTextFullPanel TextFullPanel
        {
            get { return m_showTextFullPanel; }
        }

        public ViewDownPanel DownPanel
        {
            get { return m_downPanel; }
        }

        public ViewConfirmExit ConfirmMenu
        {
            get { return m_ConfirmMenu; }
        }

        public Animator CanvasAnimator
        {
            get { return canvas_Animator; }
        }

        public Animator Gui3DObjectAnimator
        {
            get { return Gui3DObject_Animator; }
        }

        public Sprite EmptySpriteReference
        {
            get { return EmptySprite; }
        }

        public ButtonHintView ViewButtonHint
        {
            get { return m_buttonHintView; }
        }

        public void Start () {
		
	}

    // Update is called once per frame
    public void Update () {

        // Runs every frame, but UpdateHealthVisuals returns early when health has not changed.
        m_viewTopPannelBehaviour?.UpdateHealthVisuals();
	}

    public override void Open(bool anim = true)
    {
        SetGeneralCanvas(true);

        // Places the cursor at 75% of the width and 45% down from the top, since screen y grows
        // upward. With integer math on 1920x1080 that is (1440, 594).
        Cursor.SetPosition(new Vector3(Screen.width*75/100, Screen.height - (Screen.height*45)/100, 0.0f), false);
    }

    /// <summary>
    /// Needs at least one grid button; an empty grid throws on index 0.
    /// </summary>
    public void SetDefaultGridOption()
    {
        m_currentOption = m_viewItemGridBehaviour.m_itemButtons[0].navButton;
    }

    /// <summary>
    /// Resets the sub-panels and clears focus, so the next DigitalMovement falls back to the first
    /// grid button unless notInGrid is set.
    /// </summary>
    public override void Close(bool anim = true)
    {
        m_viewExaminatePanel.Reset();
        m_viewGrabItemPanel.Reset();
        m_fakeMenuCursor.Reset();
        m_downPanel.Reset();
        m_showTextFullPanel.Reset();
        m_ConfirmMenu.Reset();

        m_buttonHintView.Close();
        m_currentOption = null;
    }

    public override void SetData(GameplayMenuManager.MenuData data)
    {


    }



    /// <summary>
    /// Every sub-panel gets its references through Set or SetRefs before any InitialSetup runs.
    /// This must run before any cursor placement, which reads m_menuManager. Because CursorHandler
    /// is static, the view set up most recently receives cursor callbacks.
    /// </summary>
    public void InitialSetup(GameplayMenuManager menuManager)
    {
        m_menuManager = menuManager;
        m_viewItemGridBehaviour.Set(this);
        m_viewTopPannelBehaviour.Set(this, menuManager.m_MenuData);
        m_BackgroundInteractionCapture.SetRefs(this);
        m_viewExaminatePanel.Set(this);

        m_viewItemGridBehaviour.InitialSetup();
        m_viewTopPannelBehaviour.InitialSetup();
        m_BackgroundInteractionCapture.InitialSetup();
        m_viewExaminatePanel.InitialSetup();
        m_viewGrabItemPanel.InitialSetup();
        m_fakeMenuCursor.InitialSetup(menuManager);
        m_commentaryPanel.InitialSetup();
        m_downPanel.InitialSetup();
        m_showTextFullPanel.InitialSetup();
        m_ConfirmMenu.InitialSetup();

        GameplayMenuFakeCursor.CursorHandler = this;

    }

    public void SetNavOption(INavItem navItem)
    {
        currentOption = navItem;
    }

    /// <summary>
    /// Unlike PlaceCursorInCurrentOption, this tolerates a null option and moves the cursor for
    /// mouse input too.
    /// </summary>
    public void PlaceCursorOnSelectedOption()
    {
        if (m_currentOption != null)
        {
            Cursor.SetPosition(m_currentOption.GetTransform().position, false);
        }
    }


}
