/*
 * Slides this object between its starting local position and a position offset along one local
 * axis, following on or off packets from the director.
 */
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_OnOffButton : SceneActorEvent
{
    public enum MovePivot
    {
        x,
        y,
        z
    }

    public MovePivot rotationPivot;
    public float speed;
    public float onMovement;
    public bool isAnimating;
    public LTDescr onOffTween;
    private Vector3 offPosition;
    private Vector3 onPosition;
    private GameObject m_ownGO;

    public void Awake()
    {
        offPosition = transform.localPosition;
        // onMovement is added along the axis chosen by rotationPivot. With y and 0.2, the on
        // position is the start plus (0, 0.2, 0).
        Vector3 offSet = new Vector3(onMovement, 0, 0);
        if (rotationPivot == MovePivot.y)
            offSet = new Vector3(0, onMovement, 0);
        if (rotationPivot == MovePivot.z)
            offSet = new Vector3(0, 0, onMovement);
        onPosition = offPosition + offSet;
        m_ownGO = gameObject;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        onOffTween = null;
        m_ownGO = null;
    }


    public override void EventFromDirector(object payload)
    {
        ActorAnimationOnOff.Packet data = payload as ActorAnimationOnOff.Packet;

        if (data != null)
        {
            if (data.state)
            {
                TriggerAnimation(true);
            }
            else
            {
                TriggerAnimation(false);
            }

            isAnimating = true;
        }
    }

    public void Update()
    {
    }

    void TriggerAnimation(bool turnOn)
    {
        Vector3 position = turnOn ? onPosition : offPosition;
        // Cancelling the running tween lets a new command take over mid-move. speed is the tween
        // duration in seconds.
        if (onOffTween != null)
        {
            LeanTween.cancel(onOffTween.id);
        }

        onOffTween = LeanTween.moveLocal(m_ownGO, position, speed).setEaseInCubic();
    }
}
