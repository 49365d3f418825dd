/*
 * Makes a 3D puzzle element behave as a push button. A click dips the mesh, or this object if no
 * mesh is set, by moveByDistance and back. It then plays buttonSoundId and raises both the plain
 * and the int-carrying pressed events. Two lock flags can mute either the events alone or the
 * whole response.
 */
using System;
using UnityEngine;

public class GenericButton : Puzzle3DModelInteractuable, IFakeClick
{
    public Action OnButtonPressed;
    public Action<int> OnButtonPressedInt;
    [Header("Button")]
    public GameObject buttonMesh;
    [SerializeField] int buttonPressedInt;
    
    [Tooltip("Cuanto se moverá el boton una vez presionado")]
    public Vector3 moveByDistance = new Vector3(0, -0.006f, 0);
    [Tooltip("Cuanto tiempo se demorará el movimiento")]
    public float animTime = 0.1f;

    Vector3 initialPos;

    [HideInInspector]public string buttonSoundId;

    int currentTween;

    GameObject m_movingObject;

    [Tooltip("Clickear sobre el boton produce movimiento y sonido pero no envía evento")]
    bool m_eventLocked;
    [Tooltip("Clickear sobre el boton no produce ningun tipo de respuesta")]
    bool m_completelyLocked;


    void Start()
    {
        SetInitialPosition();
    }

    public override void OnMouseClick(MouseData data = null)
    {
        if (m_completelyLocked) {Debug.LogWarning("button completely locked"); return;}
        AnimMovement();
        PlaySFX();
        if (!m_eventLocked) { SendOnButtonPressedEvent(); return;}
        Debug.LogWarning("button pressed but no event sent");
    }

    public void LockCompletely(bool value)
    {
        m_completelyLocked = value;
    }

    public void LockEvent(bool value)
    {
        m_eventLocked = value;
    }

    void AnimMovement()
    {
        // Snapping back and cancelling the previous tween stops rapid clicks from drifting the
        // button, because each press starts from rest.
        m_movingObject.transform.position = initialPos;
        LeanTween.cancel(currentTween);
        // setLoopPingPong(1) makes one trip out and back, so a press takes about 2 × animTime,
        // which is 0.2 s by default.
        var tween = LeanTween.move(m_movingObject, initialPos + moveByDistance, animTime).setLoopPingPong(1);
        currentTween = tween.id;
    }

    void PlaySFX()
    {
        SFXManagerProxy.Instance.PlaySFX(buttonSoundId, 1f);
    }

    void SetInitialPosition()
    {
        if (buttonMesh == null)
        {
            m_movingObject = gameObject;
        }
        else {
            m_movingObject = buttonMesh;
        }
        // The world position is captured in Start, so if the button moves later, presses snap it
        // back to the old spot.
        initialPos = m_movingObject.transform.position;
    }

    public virtual void SendOnButtonPressedEvent()
    {
        OnButtonPressed?.Invoke();
        OnButtonPressedInt?.Invoke(buttonPressedInt);
    }
}
