/*
 * Shows a collectable item as a 3D model in a camera-rendered view and forwards pointer input to
 * it. SetItem hooks into an ImageViewRotation's callbacks and starts an Addressables prefab load.
 * OnItemLoaded then instantiates the prefab under m_toRotateObject, enables clicking and fires the
 * intro animation, and Update runs InitializeObject a frame later to give the item its puzzle or
 * observation callbacks. While clickable, LateUpdate turns the object from the latest rotation
 * vector, and pointer positions from the image are re-projected into this camera for raycast hover
 * and clicks. ResetItem and Close undo the session, and only Close releases the load handle.
 */
using System;
using TS.Items;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class Gui3DObject : MonoBehaviour {
    private ImageViewRotation m_imageRotation;
    [SerializeField] private Transform m_toRotateObject;
    [SerializeField] private Camera m_camera;
    /// <summary>
    /// Last direction from ImageViewRotation; zero means no rotation, and the value holds until the
    /// next OnObjectRotate call.
    /// </summary>
    private Vector2 m_rotationVector = Vector2.zero;
    private GameObject m_currentGo;
    /// <summary>
    /// Degrees per second at full input; LateUpdate multiplies it by each vector component and
    /// Time.deltaTime.
    /// </summary>
    private float rotationSpeed = 200f;
    private Quaternion m_initialRot;

    private float timeToScale = 0.6f;

    public Action<string, string, int> OnHintClick;

    public Action<string> OnPuzzleItemCompleted;

    public Action<string, string, int> OnItemTextOpenEvent;

    public Action<string, string> ArchiveFileOpenEvent;

    public Action<string> OpenLetterOrCommentEvent;

    private ItemObservationBase m_itemObs;

    private float timer;
    bool m_clickableObject = false;

    public AudioSource SonidoZoom; 

    private void Start()
    {
        // Captured once so SetItem and ResetItem can return the pivot to its starting rotation.
        m_initialRot = m_toRotateObject.rotation;
    }

    public void OnObjectRotate(Vector2 rotationVector)
    {
        m_rotationVector = rotationVector;
    }

    /// <summary>
    /// Element currently under the cursor, or null; OnMouseMoved compares against it so MouseEnter
    /// and MouseExit fire only when the hovered element changes.
    /// </summary>
    IFakeClick LastElement;

    public void OnMouseMoved(Vector2 imageSize, Vector2 mousePosition)
    {
        if (!m_clickableObject) return;

        Vector2 imageSize_2 = imageSize / 2;

        // Scales the image-local point, taken relative to the image centre, to -1..1 on each axis.
        // Example: a 400x300 image and the point (100,-75) give (0.5,-0.5).
        mousePosition = new Vector2(mousePosition.x / imageSize_2.x, mousePosition.y / imageSize_2.y);

        // Maps -1..1 onto camera pixels; pixelWidth/2 is integer division. Continuing the example
        // with a 1920x1080 camera: 0.5*960+960 = 1440 and -0.5*540+540 = 270.
        mousePosition = new Vector2((mousePosition.x * (m_camera.pixelWidth / 2)) + (m_camera.pixelWidth / 2),
            (mousePosition.y * (m_camera.pixelHeight / 2)) + (m_camera.pixelHeight / 2));
        Ray ray = m_camera.ScreenPointToRay(mousePosition);

        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            // A hit on a collider without IFakeClick yields null, which still counts as a change
            // and exits the previous element.
            IFakeClick box3D = hit.transform.GetComponent<IFakeClick>();
            if (LastElement != box3D)
            {
                LastElement?.MouseExit();
                box3D?.MouseEnter();
                LastElement = box3D;
            }
        } else
        {
            LastElement?.MouseExit();
            LastElement = null;
        }
    }

    void LateUpdate()
    {
        if (!m_clickableObject)
            return;
        float rotX = m_rotationVector.x * rotationSpeed * Time.deltaTime;
        float rotY = m_rotationVector.y * rotationSpeed * Time.deltaTime;
        // The rotations are in world space, so horizontal input always yaws about world up and
        // vertical input always pitches about world right, whatever the current orientation.
        // Example: x = 1 at 0.016 s per frame turns -3.2 degrees.
        m_toRotateObject.Rotate(Vector3.up, -rotX, Space.World);
        m_toRotateObject.Rotate(Vector3.right, rotY, Space.World);
    }

    private string m_itemId;
    private CollectableGuiItem m_itemCollectable;
    private object m_itemData;

    string addressableBasePath = "Items";

    public Animator Gui3DObjectAnimator;

    public Animator loadingCanvasAnim;

    private Action OnItemReadyCallback;

    public void SetItem(string itemId, GameObject itemToSet, ImageViewRotation imageRotation, CollectableGuiItem itemCollectable, object itemData = null, Action onItemReady = null)
    {
        OnItemReadyCallback = onItemReady;

        m_itemId = itemId;
        m_itemCollectable = itemCollectable;

        m_itemData = itemData;
        m_imageRotation = imageRotation;
        // Plain assignment, not +=, so these replace whatever handlers the view held before.
        m_imageRotation.OnObjectRotateEvent = OnObjectRotate;
        m_imageRotation.OnMouseClickPressed = OnMousePressed;
        m_imageRotation.OnMouseMoved = OnMouseMoved;

        var prevRT = RenderTexture.active;

        Application.backgroundLoadingPriority = ThreadPriority.High;

        m_toRotateObject.transform.rotation = m_initialRot;
        // The pivot's own mesh stays hidden while the prefab loads; ResetItem shows it again.
        m_toRotateObject.GetComponent<MeshRenderer>().enabled = false;

        var addressableItemName = itemCollectable.AddressableItemName;

        // Example: an AddressableItemName of "Lamp" loads "Items/Lamp.prefab".
        var URL = addressableBasePath + "/" + addressableItemName + ".prefab";
        handle = Addressables.LoadAssetAsync<GameObject>(URL);
        handle.Completed += OnItemLoaded;
    }

    AsyncOperationHandle<GameObject> handle;

    private Action<bool> m_eventCallOnItemAnimInReady;

    public void OnItemLoaded(AsyncOperationHandle<GameObject> operation)
    {
        Application.backgroundLoadingPriority = ThreadPriority.Normal;

        // Parented to m_toRotateObject so that LateUpdate's rotation of the pivot carries the item
        // with it.
        m_currentGo = Instantiate(operation.Result, m_toRotateObject);

        // Update needs this flag to run InitializeObject.
        m_waitFrame = true;
        SetObjectClickable(true);

        timer = 0f;
        // The item starts at zero scale before the RotateObjectIn trigger fires.
        m_toRotateObject.localScale = Vector3.zero;

        SetGUI3DObjectTrigger("RotateObjectIn");
    }



    private void InitializeObject()
    {
        // A prefab may carry both interfaces; each one present is set up independently.
        var itemPuzzle = m_currentGo.GetComponent<IItemPuzzle>();        
        var itemObservable = m_currentGo.GetComponent<IItemObservable>();

        if(itemPuzzle != null)
        { 
            itemPuzzle.SetupItem(m_itemId, m_itemData, OnItemPuzzleReady, OnHintClick);
        }

        if (itemObservable != null)
        {
            itemObservable.SetupItem(m_itemCollectable, OpenLetterOrCommentEvent);
            
        }

        if(itemObservable != null)
        {
            // Kept only in the ItemObservationBase case, the one SetItemClickEvaluationAction can
            // forward to.
            if (itemObservable is ItemObservationBase itemBase)
                m_itemObs = itemBase;
        }
        if(SonidoZoom!=null)
            SonidoZoom.Play();
    }


    bool m_waitFrame = false;
    int m_frameCounter = 0;

    void Update()
    {
        // Frame delay: the first Update after OnItemLoaded only raises the counter to 1, and the
        // next one runs InitializeObject and clears the flag.
        if (m_waitFrame)
        {
            if (m_frameCounter >= 1)
            {
                InitializeObject();
                m_frameCounter = 0;
                m_waitFrame = false;
            }
            else
            {
                m_frameCounter++;
            }
        }        
    }

    public void Close()
    {
        // The instance is destroyed only if one exists; the handle is released even without one.
        if (m_currentGo != null)
            Destroy(m_currentGo);

        if (handle.IsValid())
        {
            // Unsubscribing before Release keeps OnItemLoaded from running for this load
            // afterwards.
            handle.Completed -= OnItemLoaded;
            Addressables.Release(handle);
        }
    }

    public void OnItemPuzzleReady(string itemId)
    {
        OnPuzzleItemCompleted?.Invoke(itemId);
    }
    public void OnItemTextOpen(string itemId, string textId, int page = 0)
    {
        OnItemTextOpenEvent?.Invoke(itemId, textId, page);
    }


    /// <summary>
    /// Stops clicks and returns the pivot to its start, but unlike Close it keeps the load handle.
    /// The hover callback stays attached, but OnMouseMoved returns early once clicking is off.
    /// </summary>
    public void ResetItem()
    {
        SetObjectClickable(false);
        if (handle.IsValid())
            handle.Completed -= OnItemLoaded;
        m_toRotateObject.transform.rotation = m_initialRot;
        if(m_imageRotation != null)
        {
            m_imageRotation.OnObjectRotateEvent = null;
            m_imageRotation.OnMouseClickPressed = null;
        }        
        m_toRotateObject.GetComponent<MeshRenderer>().enabled = true;
        if (m_currentGo != null)
        {
            Destroy(m_currentGo);
        }
    }

    /// <summary>
    /// Uses the same image-to-camera projection as OnMouseMoved; a hit on anything with IFakeClick
    /// gets OnMouseClick, and other hits are ignored.
    /// </summary>
    public void OnMousePressed(Vector2 imageSize, Vector2 mousePosition)
    {
        if (!m_clickableObject) return;

        Vector2 imageSize_2 = imageSize / 2;

        mousePosition = new Vector2(mousePosition.x / imageSize_2.x, mousePosition.y / imageSize_2.y);

        mousePosition = new Vector2((mousePosition.x * (m_camera.pixelWidth / 2)) + (m_camera.pixelWidth / 2),
            (mousePosition.y * (m_camera.pixelHeight / 2)) + (m_camera.pixelHeight / 2));
        Ray ray = m_camera.ScreenPointToRay(mousePosition);

        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            hit.transform.GetComponent<IFakeClick>()?.OnMouseClick();
        }
    }

    public void SetObjectClickable(bool set)
    {
        m_clickableObject = set;
    }

    public void SetItemClickEvaluationAction(ExternalEvaluation extEval )
    {
        // Unity's object test, so a destroyed component also counts as absent.
        if(m_itemObs)
            m_itemObs.SetClickEvaluationOnAnim(extEval);
    }

    public void OnItemInReady()
    {
        // One-shot: cleared after invoking, so a later call does nothing until SetItem supplies a
        // new callback.
        OnItemReadyCallback?.Invoke();
        OnItemReadyCallback = null;
    }


    public void SetGUI3DObjectTrigger(string trigger)
    {
        Gui3DObjectAnimator.enabled = true;
        // Rebind returns the animator to its default state and ResetTrigger drops any pending
        // trigger, so the new trigger plays from the start.
        Gui3DObjectAnimator.Rebind();
        Gui3DObjectAnimator.ResetTrigger(trigger);
        Gui3DObjectAnimator.SetTrigger(trigger);
        
    }
}
