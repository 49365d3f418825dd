/*
 * Drives an on-screen pointer that stands in for the mouse in gameplay menus. Input code moves it
 * through UpdatePosition or SetPosition and reports button presses. Between Open and Close, Update
 * raycasts the UI and then the 3D scene at the pointer, sends MouseEnter and MouseExit to
 * IFakeClick components and tints the pointer. A left-button release goes to the hovered element
 * with MouseData built from the GameplayMenuManager, or to OnMouseLeftUp when nothing is hovered.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class GameplayMenuFakeCursor : MonoBehaviour, IFakeCursor
{
    /// <summary>
    /// Set by InitialSetup and cleared in OnDestroy; the static helpers return defaults while it is
    /// null.
    /// </summary>
    public static GameplayMenuFakeCursor Instance;
    public GameplayMenuManager m_gameplayMenuManager;
    [SerializeField] RectTransform m_pointerImage;
    [SerializeField] PointerTypes[] pointerTypes;
    Image m_imageRef;
    /// <summary>
    /// Remembers the current tint so Highlight only writes the colour when the state changes.
    /// </summary>
    bool isHighlight;
    [SerializeField] Color highlightColor;

    //Return Position
    public Action<Vector3> OnMouseClickEvent;
    public Action<Vector3> OnMouseMoveEvent;
    public Action<Vector3> OnMouseLeftUp { get; set; }

    public float Speed = 5;
    public LeanTweenType tweenType = LeanTweenType.easeInCubic;
    public float tweenTime = 0.1f;
    /// <summary>
    /// The up and down flags are mutually exclusive: each click handler sets one and clears the
    /// other, and Reset clears both.
    /// </summary>
    private bool m_mouseClickUp;
    private bool m_mouseClickDown;
    private Vector3 m_mousePosition;
    public bool MouseClickLeftUp { get { return m_mouseClickUp; } }
    public bool MouseClickLeftDown { get { return m_mouseClickDown; } }
    public Vector3 MousePosition { get { return m_mousePosition; } }

    public bool MouseOff;//inventory dont activated through cursor

    /// <summary>
    /// The IFakeClick currently under the pointer; Update compares against it to decide when to
    /// send MouseExit and MouseEnter, and OnMouseClickLeftUp sends it the click.
    /// </summary>
    IFakeClick lastElement;
    GameObject lastElementGO;

    public bool HintablePuzzleOn;

    [Serializable]
    public class PointerTypes
    {
        public string PointerType;
        public Sprite defaultSprite;
        public GameObject PointerGO;
        public PointerType Pointer;
    }

    public enum PointerType
    {
        Normal,
        Hand,
        Magnify,
        LeftArrow,
        RightArrow
    }

    private void Awake()
    {
        m_ownGO = gameObject;
    }

    /// <summary>
    /// Clearing the static Instance makes the static helpers fall back to their defaults; delegates
    /// and references are dropped with it.
    /// </summary>
    public virtual void OnDestroy()
    {
        Instance = null;
        m_gameplayMenuManager = null;
        OnMouseClickEvent = null;
        OnMouseMoveEvent = null;
        OnMouseLeftUp = null;
        m_pointerImage = null;
        m_imageRef = null;
        lastElement = null;
        lastElementGO = null;
        m_PointerEventData = null;
        m_Raycaster = null;
        pointerTypes = null;
        m_ownGO = null;
    }

    private bool panelEnabled;
    private PointerEventData m_PointerEventData;
    public GraphicRaycaster m_Raycaster;
    private GameObject m_ownGO;

    public static void DisableInputs()
    {
        Instance.panelEnabled = false;
    }

    public void Update()
    {
        if (!panelEnabled)
        {
            return;
        }

        List<RaycastResult> resultRayCast = new List<RaycastResult>();
        m_PointerEventData = new PointerEventData(EventSystem.current);
        // The UI raycast uses the pointer's own screen position, while the 3D raycasts below use
        // m_mousePosition.
        m_PointerEventData.position = transform.position;
        m_Raycaster.Raycast(m_PointerEventData, resultRayCast);

        IFakeClick newLastElement = null;
        var oldLastElement = lastElement;

        foreach (var r in resultRayCast)
        {
            var go = r.gameObject;
            newLastElement = go.GetComponent<IFakeClick>();

            if (newLastElement == null) continue;

            if (newLastElement != lastElement)
            {
                lastElement?.MouseExit();
                newLastElement?.MouseEnter();

                lastElement = newLastElement;
                lastElementGO = go;
            }//IFakeClick is up
            // Returning here skips the 3D raycasts and the tint logic at the end, so hovering a UI
            // element does not change the pointer colour.
            return;//only one IFakeClick, the first one ignoring the rest
        }

        // Reached only when no UI hit carries an IFakeClick; this first cast uses
        // Physics.Raycast's default layers.
        Ray ray = Camera.main.ScreenPointToRay(m_mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            var go = hit.transform.gameObject;
            newLastElement = go.GetComponent<IFakeClick>();

            if (newLastElement != null)
            {
                lastElement?.MouseExit();
                newLastElement.MouseEnter();

                lastElement = newLastElement;
                lastElementGO = go;
            }
        }

        // When the first 3D hit had no IFakeClick, a cast limited to the HintablePuzzle3DItem
        // layer can still find one; a miss or a hit without the component ends the hover.
        if (newLastElement == null)
        {
            var l = LayerMask.NameToLayer("HintablePuzzle3DItem");
            var layerMask = 1 << l;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
            {
                var go = hit.transform.gameObject;

                newLastElement = go.GetComponent<IFakeClick>();

                if (newLastElement != null)
                {
                    lastElement?.MouseExit();
                    newLastElement?.MouseEnter();

                    lastElement = newLastElement;
                    lastElementGO = go;
                }
                else//Means that has the layer but not the interaction (ig it is a 3d model on purpose)
                {
                    lastElement?.MouseExit();
                    lastElement = null;
                    lastElementGO = null;
                }
            }
            else
            {
                lastElement?.MouseExit();
                lastElement = null;
                lastElementGO = null;
            }
        }

        //second check to ensure that it mouse exit
        if (newLastElement == null && oldLastElement != null)
        {
            // Leaving every element clears the pointer tint; the branches below set it when
            // entering or switching to an element.
            MouseExitIFakeClick(oldLastElement);
        }
        else if (oldLastElement == null && newLastElement != null)
        {
            MouseEnterIFakeClick(newLastElement);
        }
        else if (newLastElement != null && newLastElement != oldLastElement)
        {
            MouseEnterIFakeClick(newLastElement, oldLastElement);
        }
    }

    /// <summary>
    /// Item observation targets keep the plain pointer colour; any other IFakeClick tints it.
    /// </summary>
    void MouseEnterIFakeClick(IFakeClick clickEnter, IFakeClick swapClickExit = null)
    {
        if (clickEnter is ItemObservationClick)
        {
            Highlight(false);
        }
        else
        {
            Highlight(true);
        }
    }

    void MouseExitIFakeClick(IFakeClick fakeClickComponent)
    {
        Highlight(false);
    }
    /// <summary>
    /// The Image is cached before SetCursorType so SetCenterPoint has one even without a Normal
    /// entry; Instance is registered afterwards, and Open must still follow before Update reacts.
    /// </summary>
    public void InitialSetup(GameplayMenuManager menuManager)
    {
        m_pointerImage.gameObject.SetActive(false);
        m_imageRef = m_pointerImage.GetComponent<Image>();
        SetCursorType(PointerType.Normal);
        Instance = this;
        m_gameplayMenuManager = menuManager;
    }

    public void Open()
    {
        panelEnabled = true;
        m_pointerImage.gameObject.SetActive(true);
        SetCursorType(PointerType.Normal);
        Highlight(false);
    }

    public void Close()
    {
        panelEnabled = false;
        m_pointerImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike Close, this also restores the Normal pointer and clears both click flags.
    /// </summary>
    public void Reset()
    {
        panelEnabled = false;
        SetCursorType(PointerType.Normal);
        m_pointerImage.gameObject.SetActive(false);
        m_mouseClickUp = false;
        m_mouseClickDown = false;
    }

    /// <summary>
    /// A null sprite falls back to the Normal pointer; otherwise the sprite replaces the current
    /// pointer's image and the pivot is re-applied.
    /// </summary>
    public void SetItemSprite(Sprite sprite)
    {
        if (sprite == null)
        {
            SetCursorType(PointerType.Normal);
            return;
        }
        m_imageRef.sprite = sprite;
        SetCenterPoint(m_pointerImage.transform);
    }

    /// <summary>
    /// Entries are matched by their PointerType string; with no break the last match wins, and with
    /// no match the current pointer stays but is still re-centred.
    /// </summary>
    public void SetSprite(string spriteType)
    {
        if ((pointerTypes != null) && (pointerTypes.Length > 0))
        {
            foreach (PointerTypes pointerType in pointerTypes)
            {
                if (pointerType.PointerType == spriteType)
                {
                    foreach (PointerTypes entry in pointerTypes)
                    {
                        entry.PointerGO.SetActive(false);
                    }
                    pointerType.PointerGO.SetActive(true);
                    m_pointerImage = pointerType.PointerGO.GetComponent<RectTransform>();
                    m_imageRef = pointerType.PointerGO.GetComponent<Image>();
                    m_imageRef.sprite = pointerType.defaultSprite;
                }
            }
        }        
        SetCenterPoint(m_pointerImage.transform);
    }

    /// <summary>
    /// Activates only the first entry whose enum matches, hides all others and retargets
    /// m_pointerImage and m_imageRef to it.
    /// </summary>
    public void SetCursorType(PointerType pointerTypeToSet)
    {
        if ((pointerTypes != null) && (pointerTypes.Length > 0))
        {
            foreach (PointerTypes pointerType in pointerTypes)
            {
                if (pointerType.Pointer == pointerTypeToSet)
                {
                    foreach (PointerTypes entry in pointerTypes)
                    {
                        entry.PointerGO.SetActive(false);
                    }
                    pointerType.PointerGO.SetActive(true);
                    m_pointerImage = pointerType.PointerGO.GetComponent<RectTransform>();
                    m_imageRef = pointerType.PointerGO.GetComponent<Image>();
                    m_imageRef.sprite = pointerType.defaultSprite;
                    break;
                }
            }
        }
        SetCenterPoint(m_pointerImage.transform);
    }

    /// <summary>
    /// Converts the sprite's pixel pivot into the 0 to 1 pivot a RectTransform expects: pivot (16,
    /// 48) on a 64×64 sprite gives (0.25, 0.75), so the sprite's hot spot lands on the cursor
    /// position set next.
    /// </summary>
    public void SetCenterPoint(Transform imagePointer)
    {
        Vector2 pivot = m_imageRef.sprite.pivot;
        Vector2 sizeSprite = new Vector2(m_imageRef.sprite.rect.width, m_imageRef.sprite.rect.height);
        pivot = new Vector2(pivot.x / sizeSprite.x, pivot.y / sizeSprite.y);
        m_imageRef.rectTransform.pivot = pivot;
        imagePointer.position = transform.position;
    }

    public void ResetDefaultSprite()
    {
        SetCursorType(PointerType.Normal);
        Highlight(false);
    }

    public void UpdatePosition(Vector3 deltaPosition)
    {
        if (!UserInputManager.InputEnabled)
            return;

        // Scales movement by screen width and frame time: Speed 5 on a 1920-wide screen gives
        // about 8.89, times 1.5 and 60 × deltaTime, so a unit delta moves about 13.3 pixels per
        // frame at 60 fps.
        float speedRatio = Speed * Screen.width / 1080f;
        transform.position += deltaPosition * speedRatio * 1.5f * Time.deltaTime * 60;
        // Keeps the pointer on screen, x within 0 to width − 30 and y within 30 to height, and
        // flattens z.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, 0, Screen.width - 30), Mathf.Clamp(transform.position.y, 30, Screen.height), 0);
        m_mousePosition = transform.position;
    }

    public void SetPosition(Vector3 currPosition, bool isMouse = false)
    {
        if (!UserInputManager.InputEnabled)
            return;

        // A real mouse snaps the pointer; other input eases it there with LeanTween over
        // tweenTime.
        if(isMouse)
        {
            transform.position = currPosition;
        }
        else
        {
            LeanTween.move(m_ownGO, currPosition, tweenTime).setEase(tweenType);
        }
        // Stored as the destination at once, so the 3D raycasts aim at the target before the tween
        // finishes.
        m_mousePosition = currPosition;
    }

    /// <summary>
    /// A release goes to the hovered element with the current item state, or, with nothing hovered,
    /// raises OnMouseLeftUp with the pointer position.
    /// </summary>
    public void OnMouseClickLeftUp()
    {
        m_mouseClickUp = true;
        m_mouseClickDown = false;
        if (lastElement != null)
        {
            lastElement?.OnMouseClick(CreateMouseData());
        }
        else
        {
            OnMouseLeftUp?.Invoke(m_mousePosition);
        }
    }

    public MouseData CreateMouseData()
    {
        // Any exception while reading the manager, such as when it is not yet assigned, yields
        // null MouseData for the receiver.
        try
        {
            return new MouseData()
            {
                isGrabbingItem = m_gameplayMenuManager.m_isUsingItem,
                grabbedItemID = m_gameplayMenuManager.m_usingItemId,
                usingItemClick = m_gameplayMenuManager.m_usingItemClick,
                itemSelected = m_gameplayMenuManager.m_itemOnGridSelected
            };
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// These static wrappers return an empty or null result instead of querying UserInputManager
    /// while no cursor is registered.
    /// </summary>
    public static Vector2 GetRightAxis()
    {
        if (Instance == null)
        {
            return Vector2.zero;
        }
        return UserInputManager.GetRightAxis();
    }

    public static List<string> GetButtonNamesForAction(string action)
    {
        if (Instance == null)
        {
            return new List<string>();
        }
        return UserInputManager.GetButtonNamesForAction(action);
    }

    public static bool? WasLastJoystick()
    {
        if (Instance == null)
        {
            return null;
        }
        return UserInputManager.WasLastJoystick();
    }

    public void OnMouseClickLeftDown()
    {
        m_mouseClickUp = false;
        m_mouseClickDown = true;
    }

    /// <summary>
    /// Writes a colour only on a state change: highlightColor when enabling, a fixed colour when
    /// disabling.
    /// </summary>
    public void Highlight(bool enable, string itemType = null)
    {
        if(enable && !isHighlight)
        {
            isHighlight = enable;
            m_imageRef.color = highlightColor;
        }
        else if(!enable && isHighlight)
        {
            isHighlight = enable;
            m_imageRef.color = new Color(255, 255, 255, 255);
        }        
    }

    public static ICursorHandler CursorHandler;

    /// <summary>
    /// Hands the option to the static CursorHandler and, when asked and the last input was a
    /// joystick, moves the cursor onto it; a null WasLastJoystick counts as not joystick.
    /// </summary>
    public static void SetNavOption(INavItem navItem, bool placeOnPosition = false)
    {
        if (navItem == null)
        {
            return;
        }
        if (CursorHandler == null)
        {
            Debug.Log("No cursor handler assigned, possible error on navigation");
        }
        CursorHandler?.SetNavOption(navItem);
        bool wasLastJoystick = UserInputManager.WasLastJoystick() == true;
        if (placeOnPosition && wasLastJoystick)
        {
            PlaceCursorOnSelectedOption();
        }

    }

    public static void PlaceCursorOnSelectedOption()
    {
        CursorHandler?.PlaceCursorOnSelectedOption();
    }

    /// <summary>
    /// Dropping the hovered element means the next Update sends it no MouseExit.
    /// </summary>
    public static void OnSceneExit()
    {
        Instance.lastElement = null;
    }
}
