/*
 * Clickable key that reports its own object name as a character when pressed. Each click restarts
 * a short down-and-back tween, plays the configured sound and then raises OnButtonPressed.
 */
using System;
using UnityEngine;


public class ComputerButton : Puzzle3DModelInteractuable, IFakeClick
{
    private string m_character = "";
    public Action<string> OnButtonPressed;

    public Vector3 distance = new Vector3(0, -0.006f, 0f);
    public float animTime = .1f;

    private Vector3 initialPos;
    private int currentTween = 0;
    [HideInInspector] public string buttonSoundId;
    
    private GameObject m_ownGO;

    private void Awake()
    {
        m_ownGO = gameObject;
    }

    private void OnDestroy()
    {
        m_character = null;
        OnButtonPressed = null;
        m_ownGO = null;
    }
    
    private void Start()
    {
        // The character is taken from the object's name, so renaming the object changes the value
        // sent to listeners.
        m_character = transform.name;
        initialPos = transform.position;
    }

    public override void OnMouseClick(MouseData data = null)
    {
        // Snapping back to the rest position and cancelling the previous tween stop rapid clicks
        // from starting a new tween partway through a move and drifting away from initialPos.
        transform.position = initialPos;
        LeanTween.cancel(currentTween);
        // A ping-pong count of one moves the key by distance and back once, with each leg lasting
        // animTime.
        LTDescr descr = LeanTween.move(m_ownGO, initialPos + distance, animTime).setLoopPingPong(1);
        SFXManagerProxy.Instance.PlaySFX(buttonSoundId, 1f);
        OnButtonPressed?.Invoke(m_character);
        // The id is kept so that the next click can cancel this tween.
        currentTween = descr.id;
    }
}
