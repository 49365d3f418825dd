/*
 * Turns cursor and stick input over a RawImage into callbacks for a 3D viewer. Each frame, Update
 * reads the shared fake cursor and reports its image-local position. It detects a click when press
 * and release happen inside the image at almost the same spot, and it sends a rotation vector from
 * either the right stick or a drag. Pointer clicks and IFakeClick clicks both reach
 * OnImageClicked.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageViewRotation : MonoBehaviour, IPointerClickHandler, IFakeClick
{
    [SerializeField] private RawImage rawImage;
    private Vector2 clickInitialPosition = Vector2.zero;
    private Vector2 currentDeltaVector = Vector2.zero;

    /// <summary>
    /// True from a press inside the image until the button is released; while it is set, the stick
    /// branches are skipped.
    /// </summary>
    private bool capturingClick = false;

    /// <summary>
    /// Where the last press inside the image happened; reset to zero on every release.
    /// </summary>
    Vector3 m_initialClickPosition;

    public Action<Vector2> OnObjectRotateEvent;

    public Action OnImageClicked;

    public Action<Vector2, Vector2> OnMouseClickPressed;

    public Action<Vector2, Vector2> OnMouseMoved;

    void Start()
    {
        
    }

    bool GetSubmitButtonUp()
    {
        return UserInputManager.AcceptButtonUp();
    }

    bool GetSubmitButtonDown()
    {
        return UserInputManager.AcceptButtonDown();
    }

    void Update()
    {
        // Without the fake cursor singleton, no input is processed at all.
        if (GameplayMenuFakeCursor.Instance == null) return;

        if (Input.GetMouseButtonDown(0) || GetSubmitButtonDown())
        {
            if (InsideRawImage(GameplayMenuFakeCursor.Instance.MousePosition))
            {
                m_initialClickPosition = GameplayMenuFakeCursor.Instance.MousePosition;
                var mPos = Input.mousePosition;
            }
        }

        Vector2 mousePos = GlobalMousePositionToLocalImage(GameplayMenuFakeCursor.Instance.MousePosition);
        // Sent every frame, even when the cursor is outside the image; the listener decides what
        // to do with it.
        OnMouseMovement(new Vector2(rawImage.rectTransform.rect.width, rawImage.rectTransform.rect.height), mousePos);


        if (Input.GetMouseButtonUp(0) || GetSubmitButtonUp())
        {
            if (InsideRawImage(GameplayMenuFakeCursor.Instance.MousePosition))
            {
                var pos = GameplayMenuFakeCursor.Instance.MousePosition;
                // A release counts as a click only if the cursor moved less than 0.01 units since
                // the press, so drags do not click.
                if (Vector3.Distance(m_initialClickPosition, pos) < 0.01f)
                {
                    mousePos = GlobalMousePositionToLocalImage(GameplayMenuFakeCursor.Instance.MousePosition);
                    OnMouseClick(new Vector2(rawImage.rectTransform.rect.width, rawImage.rectTransform.rect.height), mousePos);
                }
            }

            m_initialClickPosition = Vector3.zero;
        }

        // Stick input drives rotation when no mouse button is held; 0.3 on the squared length is a
        // magnitude of about 0.55.
        if (!capturingClick && !Input.GetMouseButton(0) && GetCurrentAxisVector().sqrMagnitude > 0.3f)
        {
            currentDeltaVector = GetCurrentAxisVector();
            InformRotationVectorChange(currentDeltaVector);
            return;
        }
        else if (!capturingClick && !Input.GetMouseButton(0) && GetCurrentAxisVector().sqrMagnitude <= 0.3f && currentDeltaVector.sqrMagnitude > 0)
        {
            // currentDeltaVector is not cleared here, so the zero vector is sent every frame while
            // the stick rests after use.
            InformRotationVectorChange(Vector2.zero);
            return;
        }
        else if (!capturingClick && Input.GetMouseButton(0) && InsideRawImage(GameplayMenuFakeCursor.Instance.MousePosition))
        {
            capturingClick = true;
            clickInitialPosition = GlobalMousePositionToLocalImage(GameplayMenuFakeCursor.Instance.MousePosition);
        } else if (capturingClick && Input.GetMouseButton(0))
        {
            var tempPos = GlobalMousePositionToLocalImage(GameplayMenuFakeCursor.Instance.MousePosition);
            // Only the direction of the drag is sent, at unit length, so rotation speed does not
            // grow with drag distance. Example: a start of (0,0) and a cursor at (30,40) give
            // (0.6,0.8).
            currentDeltaVector = (tempPos - clickInitialPosition).normalized;
            InformRotationVectorChange(currentDeltaVector);
        } else if(capturingClick && !Input.GetMouseButton(0))
        {
            currentDeltaVector = Vector2.zero;
            capturingClick = false;
            InformRotationVectorChange(currentDeltaVector);

        }
    }

    bool InsideRawImage(Vector3 mousePosition)
    {
        var posMouse = GlobalMousePositionToLocalImage(mousePosition);
        return rawImage.rectTransform.rect.Contains(posMouse);
    }

    Vector2 GlobalMousePositionToLocalImage(Vector3 mousePosition)
    {
        Vector2 localPosition = Vector2.zero;
        // Treats the cursor position as a world point and converts it into the rect's local space,
        // relative to its pivot.
        localPosition = rawImage.rectTransform.InverseTransformPoint(mousePosition);
        return new Vector2(localPosition.x, localPosition.y);
    }

    void InformRotationVectorChange(Vector2 vectorChange)
    {
        OnObjectRotateEvent?.Invoke(vectorChange);
    }

    Vector2 GetCurrentAxisVector()
    {
        return GameplayMenuFakeCursor.GetRightAxis();
    }

    public void OnMouseClick(Vector2 imageSize, Vector2 mousePosition)
    {
        OnMouseClickPressed?.Invoke(imageSize, mousePosition);
    }

    public void OnMouseMovement(Vector2 imageSize, Vector2 mousePosition)
    {
        OnMouseMoved?.Invoke(imageSize, mousePosition);
    }

    /// <summary>
    /// Only left-button clicks reach OnImageClicked.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        OnImageClicked?.Invoke();
    }

    /// <summary>
    /// IFakeClick entry point; it shares OnImageClicked with OnPointerClick.
    /// </summary>
    public void OnMouseClick(MouseData data = null)
    {
        OnImageClicked?.Invoke();
    }

    public void MouseEnter(MouseData data = null)
    {
    }

    public void MouseExit(MouseData data = null)
    {
    }
}
