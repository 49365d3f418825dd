/*
 * Lets the player grab a wardrobe or stretcher and push it along its forward axis under director
 * control. OnSetup stores the reply template and can restore a saved position. OnActivate or
 * OnActivateBack checks the player's angle, parents the player to the object and tweens them into
 * a grip pose. After that, every other packet is treated as user input and passed to ProcessInput.
 * Movement goes through SetRigidbodySpeed, which tweens both the body's velocity and the
 * animator's PushValue; Cancel input releases the player and reports OnExit.
 */
using FlowDirector;
using FlowDirector.Data;
using FlowDirector.Nodes.Custom;
using UnityEngine;
using FlowDirector.Nodes.Gameplay.UserActions;
using UnityEngine.Serialization;

public class PushMechanicCustomActor : SceneActorEvent
{
    public GameObject playerObject;
    public GameObject parentObject;
    /// <summary>
    /// Target speed of the pushed body; SetRigidbodySpeed normalizes every direction, so input
    /// strength never changes it.
    /// </summary>
    public float pushSpeed = 1f;
    public Transform playerSetPosition;
    public Transform playerSetPositionBack;
    public bool stopInmediatelyOnExit;
    public PlayerAngleDetector frontAngle;
    public PlayerAngleDetector backAngle;
    public GameObject FrontPlayerColl;
    public GameObject BackPlayerColl;

    private float setPositionTweenTime = 0.3f;
    private float speedTweenTime = 0.5f;
    private Animator playerAnimator;
    private Rigidbody parentObjectBody;
    /// <summary>
    /// Becomes true only when the grip tween finishes; until then, and after Cancel, ProcessInput
    /// ignores all input.
    /// </summary>
    private bool active = false;

    private PushMechanicCustomNode.Packet returnPacket;

    /// <summary>
    /// Remembers that OnSetup asked for position saving, so each OnExit carries the object's local
    /// position back in data.
    /// </summary>
    private bool tempSave = false;
    private string moveSFXID;
    private string wardrobeSFXID = "wardrobe_move";
    private string stretcherSFXID = "stretcher_movement";

    public enum PushType
    {
        wardrobe,
        stretcher
    }

    public PushType pushType;
    /// <summary>
    /// 1 when gripped from the front and -1 from the back; it flips D-pad motion, so up input moves
    /// the body the other way on a back grip.
    /// </summary>
    private int m_pushDirection = 1;
    /// <summary>
    /// Ids of the running velocity and PushValue tweens, kept so that a new request can cancel them
    /// first.
    /// </summary>
    private int speedTweenID;
    private int floatTweenID;
    private float oldValue;

    private void OnDestroy()
    {
        wardrobeSFXID = null;
        stretcherSFXID = null;
        moveSFXID = null;
        playerObject = null;
        parentObject = null;
        playerSetPosition = null;
        playerSetPositionBack = null;
        frontAngle = null;
        backAngle = null;
        FrontPlayerColl = null;
        BackPlayerColl = null;
        playerAnimator = null;
        parentObjectBody = null;
        returnPacket = null;
    }

    private void Start()
    {
        // The sound is chosen once here, so changing pushType after Start does not change it.
        moveSFXID = pushType == PushType.wardrobe ? this.wardrobeSFXID : this.stretcherSFXID;
        parentObjectBody = parentObject.GetComponent<Rigidbody>();
        playerAnimator = playerObject.GetComponent<PlayerController>().GetAnimator();
    }

    public void CammillaWallActions(string collider, string action)
    {
    }

    public override void EventFromDirector(object payload)
    {
        var packet = payload as PushMechanicCustomNode.Packet;
        if (packet != null)
        {
            if (packet.portName == "OnSetup")
            {
                returnPacket = new PushMechanicCustomNode.Packet();
                returnPacket.nodeID = packet.nodeID;
                returnPacket.portName = packet.portName;
                returnPacket.inputPacket = packet.inputPacket;
                returnPacket.data = packet.data;
                if (packet.savePosition)
                {
                    Debug.Log("Received Save Position!!!" + packet.savePosition);
                    // data is unboxed as Vector3, so the cast throws unless the packet holds a
                    // Vector3, as OnExit stores.
                    parentObject.transform.localPosition = ((Vector3)packet.data);
                    tempSave = packet.savePosition;
                }
            }
            if (packet.portName == "OnActivate" || packet.portName == "OnActivateBack")
            {
                returnPacket = new PushMechanicCustomNode.Packet();
                returnPacket.nodeID = packet.nodeID;
                returnPacket.portName = packet.portName;
                returnPacket.inputPacket = packet.inputPacket;
                returnPacket.data = packet.data;
                PlayerAngleDetector angleToCheck = null;
                // OnActivateBack is checked against frontAngle and OnActivate against backAngle; a
                // null detector skips the check.
                if (packet.portName != nameof(PushMechanicCustomNode.OnActivate))
                {
                    angleToCheck = frontAngle;
                }
                else
                {
                    angleToCheck = backAngle;
                }
                // Outside the angle, the grip is refused at once with an OnExit, so the flow
                // resumes without the player ever attaching.
                if (angleToCheck != null && !angleToCheck.OnAngle())
                {
                    PushMechanicCustomNode.Packet exitPacket = new PushMechanicCustomNode.Packet();
                    exitPacket.portName = "OnExit";
                    exitPacket.nodeID = returnPacket.nodeID;
                    if (tempSave)
                    {
                        exitPacket.data = parentObject.transform.localPosition;
                    }
                    SendEvent(exitPacket);
                    return;
                }

                // Parenting first lets the player ride along with the body once it moves.
                playerObject.transform.SetParent(parentObject.transform);
                playerAnimator.SetBool("Push", true);
                var finalPosition = playerSetPosition;
                playerAnimator.speed = 1;
                // Both player colliders are switched off here, and then only the one for the grip
                // side is switched back on.
                if (FrontPlayerColl != null)
                {
                    FrontPlayerColl.SetActive(false);
                }

                if (BackPlayerColl != null)
                {
                    BackPlayerColl.SetActive(false);
                }

                if (packet.portName != nameof(PushMechanicCustomNode.OnActivate))
                {
                    if (BackPlayerColl != null)
                    {
                        BackPlayerColl.SetActive(true);
                    }
                    m_pushDirection = -1;
                    finalPosition = playerSetPositionBack;
                }
                else
                {
                    if (FrontPlayerColl != null)
                    {
                        FrontPlayerColl.SetActive(true);
                    }

                    m_pushDirection = 1;
                    finalPosition = playerSetPosition;
                }
                // Movement input stays ignored until this 0.3 second snap ends; then only rotation
                // is frozen, so the body can slide.
                LeanTween.move(playerObject, finalPosition.position, setPositionTweenTime)
                    .setOnComplete(() =>
                    {
                        active = true;
                        parentObjectBody.constraints = RigidbodyConstraints.FreezeRotation;
                    });
                // Each frame slerps from the current rotation by the tween ratio, and because the
                // ratio ends at 1, the player lands exactly on the grip rotation.
                LeanTween.value(gameObject, 0, 1, setPositionTweenTime).setOnUpdateRatio((float val, float ratio) =>
                {
                    playerObject.transform.rotation = Quaternion.Slerp(playerObject.transform.rotation,
                        finalPosition.rotation, ratio);
                });
            }
            else
            {
                // Any other port name, even before activation, is forwarded as input; ProcessInput
                // drops it while active is false.
                returnPacket = new PushMechanicCustomNode.Packet();
                returnPacket.nodeID = packet.nodeID;
                returnPacket.portName = packet.portName;
                returnPacket.inputPacket = packet.inputPacket;
                ProcessInput(returnPacket.inputPacket);
            }
        }
    }

    /// <summary>
    /// Maps one user action to body motion: the stick and D-pad set or stop velocity along the
    /// body's forward axis, and Cancel ends the push.
    /// </summary>
    public void ProcessInput(Gameplay_UserActions_OnInputEvent.InputEvent inputEvent)
    {
        if (inputEvent == null)
        {
            Debug.LogError("InputEvent nulo!!!!");
            return;
        }

        if (Camera.main == null)
        {
            Debug.LogError("Camara nula!");
            return;
        }

        if (!active) return;
        UserInputManager.UserAction input = inputEvent.userAction;
        object payload = inputEvent.payload;
        if (input == UserInputManager.UserAction.LeftAxisMove)
        {
            Vector2 direction = (Vector2)payload;
            direction = direction.normalized;
            // Stick input is made camera-relative and then projected onto the body's forward axis,
            // so only the along-axis part counts; pushing sideways gives nearly zero and stops the
            // body.
            Vector3 moveCam = direction.y * Camera.main.transform.forward + direction.x * Camera.main.transform.right;
            Vector3 fixedPos = Vector3.Project(moveCam.normalized, parentObject.transform.forward);
            fixedPos.y = 0;

            // Below a length of 0.1 (0.01 squared) the input counts as released, and only a moving
            // body is stopped, so a resting body is not re-tweened every frame.
            if (fixedPos.sqrMagnitude < 0.01)
            {
                if (parentObjectBody.velocity.sqrMagnitude > 0.01)
                {
                    CancelMovement();
                }
            }

            if (fixedPos.sqrMagnitude > 0.01)
            {
                SetRigidbodySpeed(fixedPos);
            }
        }

        if (input == UserInputManager.UserAction.DPADMove)
        {
            Vector2 direction = (Vector2)payload;
            // Only the sign of the vertical D-pad value matters: up gives 1, down gives -1 and
            // purely horizontal input gives 0.
            int mult = direction.y == 0 ? 0 : direction.y > 0 ? 1 : -1;
            if (mult == 0)
            {
                if (parentObjectBody.velocity.sqrMagnitude > 0.01)
                {
                    CancelMovement();
                }
            }

            if (mult != 0)
            {
                // Example: gripped from the back (m_pushDirection -1) and pressing up, the target
                // velocity is -forward times pushSpeed.
                SetRigidbodySpeed(parentObject.transform.forward * (mult * m_pushDirection));
            }
        }

        if (input == UserInputManager.UserAction.Cancel)
        {
            // Cancel releases the player and restores unit scale after unparenting. It then
            // reports OnExit, locks the body and stops both tweens before CancelMovement runs.
            playerObject.transform.SetParent(null);
            playerObject.transform.localScale = Vector3.one;
            PushMechanicCustomNode.Packet exitPacket = new PushMechanicCustomNode.Packet();
            exitPacket.portName = "OnExit";
            exitPacket.nodeID = returnPacket.nodeID;
            if (tempSave)
            {
                exitPacket.data = parentObject.transform.localPosition;
            }

            SendEvent(exitPacket);
            parentObjectBody.constraints = RigidbodyConstraints.FreezeAll;
            playerAnimator.SetBool("Push", false);
            active = false;
            if (LeanTween.isTweening(speedTweenID))
            {
                LeanTween.cancel(speedTweenID);
                CancelSound();
            }

            if (LeanTween.isTweening(floatTweenID))
            {
                LeanTween.cancel(floatTweenID);
            }

            // With this set, the body halts at once instead of keeping its current velocity.
            if (stopInmediatelyOnExit)
            {
                parentObjectBody.velocity = Vector3.zero;
            }

            if (FrontPlayerColl != null)
            {
                FrontPlayerColl.SetActive(false);
            }

            if (BackPlayerColl != null)
            {
                BackPlayerColl.SetActive(false);
            }

            CancelMovement();
        }
    }

    /// <summary>
    /// A wardrobe's velocity is zeroed at once; a stretcher keeps its speed and eases to rest over
    /// speedTweenTime through the zero-direction call below.
    /// </summary>
    private void CancelMovement()
    {
        CancelSound();
        if (pushType == PushType.wardrobe)
        {
            parentObjectBody.velocity = new Vector3();
        }

        SetRigidbodySpeed(Vector3.zero);
    }

    /// <summary>
    /// Replaces any running velocity and PushValue tweens with new half-second tweens toward
    /// direction.normalized * pushSpeed. A zero direction eases the body to a stop and plays no
    /// move sound.
    /// </summary>
    private void SetRigidbodySpeed(Vector3 direction)
    {
        if (LeanTween.isTweening(speedTweenID))
        {
            LeanTween.cancel(speedTweenID);
        }

        if (LeanTween.isTweening(floatTweenID))
        {
            LeanTween.cancel(floatTweenID);
        }

        Vector3 finalVelocity = direction.normalized * pushSpeed;
        var speedTween = LeanTween.value(gameObject, parentObjectBody.velocity, finalVelocity, speedTweenTime).setOnUpdate((Vector3 val) =>
            {
                parentObjectBody.velocity = val;
            }
        );
        speedTweenID = speedTween.id;
        if (direction != Vector3.zero)
        {
            SFXManagerProxy.Instance.PlayMonolithicSFX(moveSFXID, moveSFXID, 1, true);
        }

        oldValue = playerAnimator.GetFloat("PushValue");
        // The PushValue target is -dot(velocity direction, forward) * speed * m_pushDirection.
        // Example: with pushSpeed 1, a front grip and velocity along forward, dot is 1 and the
        // target is -1; a back grip pressing up gives velocity -forward, dot -1 and again a target
        // of -1.
        float angle = -Vector3.Dot(finalVelocity.normalized, parentObjectBody.transform.forward.normalized);
        if (angle == 0)
        {
            angle = Mathf.Sign(oldValue);
        }
        floatTweenID = LeanTween.value(gameObject, oldValue, finalVelocity.magnitude * angle * m_pushDirection, speedTweenTime).setOnUpdate((float val) =>
        {
            playerAnimator.SetFloat("PushValue",val);
        }).id;
        // This runs right after the tween starts, so it only clears a body that is already near
        // rest.
        if (parentObjectBody.velocity.sqrMagnitude < 0.01)
        {
            parentObjectBody.velocity = Vector3.zero;
        }
    }

    private void CancelSound()
    {
        SFXManagerProxy.Instance.StopMonolithicSFX(moveSFXID);
    }
}
