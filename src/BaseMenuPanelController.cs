/*
 * Drives a menu panel that slides in and out horizontally with LeanTween, and passes user input to
 * subclasses only while the panel is selected and not moving. InitialSetup records the on-screen
 * position and parks the panel 2900 units to the right, hidden. OpenWithAnimation tweens it back
 * in and CloseWithAnimation tweens it out, while ForceOpen and ForcedClose do the same without a
 * tween. Subclasses hook OnEnter, OnExit, OnUserTriggerAction and GetMainNavItem, and fill
 * m_options so that each open refreshes their data. InitialSetup must run before any open or
 * close, since it sets both positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class BaseMenuPanelController : MonoBehaviour
{
    /// <summary>
    /// Option behaviours whose ForceUpdateData is called on every open, before the panel appears.
    /// </summary>
    protected List<OptionMenuButtonBaseBehaviour> m_options = new List<OptionMenuButtonBaseBehaviour>();

    /// <summary>
    /// DetectBack calls this directly on Cancel, so it must be assigned before Cancel can reach
    /// DetectBack.
    /// </summary>
    public System.Action OnUser_PressedBackOnPanel;

    /// <summary>
    /// initPos is the on-screen local position, and endPos is initPos shifted 2900 units right, the
    /// off-screen parking spot.
    /// </summary>
    private Vector2 initPos;
    private Vector2 endPos;

    protected bool m_isSelected = false;

    private GameObject m_ownGO;

    #region Monobehaviour
    private void Awake()
    {
        m_ownGO = gameObject;
    }


    public virtual void OnDestroy()
    {
        // Every close path here passes true and every open path passes false when registering
        // OnUserAction.
        UserInputManager.ListenToActions(OnUserAction, true);
        m_options?.Clear();
        m_options = null;
        OnUser_PressedBackOnPanel = null;
        m_ownGO = null;
    }

    #endregion

    #region Public Methods
    public virtual void InitialSetup()
    {
        RectTransform rt = this.transform as RectTransform;

        initPos = rt.localPosition;
        endPos = initPos + new Vector2(2900, 0);

        SetInitialPos(true);
        gameObject.SetActive(false);
    }

    void SetInitialPos(bool end = false)
    {
        (transform as RectTransform).localPosition = end ? endPos : initPos;
    }

    bool isAnimating = false;
    public void CloseWithAnimation(System.Action OnEndCallBack)
    {
        // Input is detached first, so no action reaches the panel during the exit tween.
        UserInputManager.ListenToActions(OnUserAction, true);

        isAnimating = true;
        // The tween always starts from the on-screen position and slides to endPos, wherever the
        // panel was before.
        SetInitialPos();
        gameObject.SetActive(true);

        m_isSelected = false;

        OnExit();
        LaunchAnim(endPos, () =>
        {
            gameObject.SetActive(false);
            isAnimating = false;

            OnEndCallBack?.Invoke();

        });
    }

    /// <summary>
    /// The endPos parameter shadows the field. Open (to initPos) and close (to endPos) both use
    /// this 0.2 second ease-in-sine tween on the panel's local position.
    /// </summary>
    private void LaunchAnim(Vector3 endPos, Action OnEndCallback)
    {
        Transform t = transform;
        LeanTween.moveLocal(m_ownGO, endPos, 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(OnEndCallback);
    }

    public void OpenWithAnimation(System.Action OnEndCallBack)
    {
        // Options are refreshed before the panel is shown, so it never appears with stale values.
        UpdatePanelData();

        isAnimating = true;
        SetInitialPos(true);

        gameObject.SetActive(true);
        m_isSelected = true;

        OnEnter();

        // Input is attached only in the completion callback, so actions pressed during the
        // slide-in are not received.
        LaunchAnim(initPos, () =>
        {
            GameplayMenuFakeCursor.SetNavOption(GetMainNavItem(), true);
            isAnimating = false;
            OnEndCallBack?.Invoke();
            UserInputManager.ListenToActions(OnUserAction, false);
        });
    }

    private void UpdatePanelData()
    {
        m_options.ForEach((q) => q.ForceUpdateData());
    }

    private void OnUserAction(UserInputManager.UserAction action, object payload)
    {
        // Both conditions gate subclass handling: nothing passes during a tween or after
        // deselection, for example right after Cancel.
        if ((!isAnimating) && m_isSelected)
        {
            OnUserTriggerAction(action, payload);
        }
    }
    protected virtual void OnEnter()
    {

    }

    protected virtual void OnExit()
    {

    }

    protected virtual void OnUserTriggerAction(UserInputManager.UserAction action, object payload)
    {
        DetectBack(action);
    }

    /// <summary>
    /// Places the panel at initPos with no tween; like CloseWithAnimation it stops listening and is
    /// deselected.
    /// </summary>
    public void ForcedClose()
    {
        // Unlike CloseWithAnimation, this does not call OnExit.
        UserInputManager.ListenToActions(OnUserAction, true);
        m_isSelected = false;
        isAnimating = false;
        SetInitialPos();
        gameObject.SetActive(false);
    }

    public void ForceOpen()
    {
        // Same sequence as OpenWithAnimation but applied at once: input and cursor are set
        // immediately instead of after a tween.
        UpdatePanelData();

        isAnimating = false;
        SetInitialPos();

        gameObject.SetActive(true);
        m_isSelected = true;

        OnEnter();
        UserInputManager.ListenToActions(OnUserAction, false);

        GameplayMenuFakeCursor.SetNavOption(GetMainNavItem(), true);
    }


    public virtual INavItem GetMainNavItem()
    {
        return null;
    }

    #endregion

    #region navInput
    protected void DetectBack(UserInputManager.UserAction action)
    {
        if (action == UserInputManager.UserAction.Cancel)
        {
            // Deselecting first means OnUserAction drops any further actions while the back
            // handler runs.
            m_isSelected = false;
            OnUser_PressedBackOnPanel();
        }
    }
    #endregion



    #region navigation
    /// <summary>
    /// Links items into a vertical ring. With three items A, B, C, A gets up C and down B, and C
    /// gets down A. A single item points to itself, and an empty list does nothing. Items that are
    /// not NavItemButton are skipped but still serve as neighbours.
    /// </summary>
    protected void SetNavItems(List<INavItem> navItems)
    {
        for (int i = 0; i < navItems.Count; i++)
        {
            // previous item, if first, takes the last
            INavItem previous = i > 0 ? navItems[i - 1] : navItems[navItems.Count - 1];
            // current item
            INavItem current = navItems[i];
            // next item, if last, takes the first
            INavItem next = i == navItems.Count - 1 ? navItems[0] : navItems[i + 1];

            NavItemButton navItemButton = current as NavItemButton;

            if (navItemButton == null) continue;

            // assign navigation
            navItemButton.navigationReferences.up = previous;
            navItemButton.navigationReferences.down = next;

        }
    }


    public virtual void SetNavParent(NavItemButton menuButtonNavButton)
    {

    }
    #endregion


    public virtual void SetSelected()
    {
        m_isSelected = true;
    }
}
