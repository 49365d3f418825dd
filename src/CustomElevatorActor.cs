/*
 * Runs a pair of elevator doors as a state machine driven by packets from the CustomElevator flow
 * node. EventFromDirector stores a pending instruction and the packet to answer. Update calls
 * UpdateDoors each frame, which consumes the instruction by current status and slides both door
 * objects between cached open and closed positions. It reports back through SendEvent when a move
 * finishes. Trigger contacts tagged Player or Camilla stop open doors from timing out and make
 * closing doors reopen, and Camilla entering or leaving sends its own custom action to the node.
 */
using FlowDirector.Nodes.Custom;
using UnityEngine;
using UnityEngine.Serialization;

public class CustomElevatorActor : SceneActorEvent
{
    public GameObject ElevatorDoors;
    public GameObject ElevatorDoorsAux;
    public Vector3 localMoveTo;
    public Vector3 localMoveToAux;

    /// <summary>
    /// Seconds for a full open or close. UpdateDoorsPositions turns the 0..1 aperture into elapsed
    /// time over this span, so a change to it mid-move keeps the aperture fraction, not the elapsed
    /// time.
    /// </summary>
    [FormerlySerializedAs("time")] public float closingDoorTime = 2f;
    /// <summary>
    /// Seconds the open doors wait with nobody in the trigger before closing by themselves; the
    /// count restarts whenever Player or Camilla is inside.
    /// </summary>
    public float recloseTime = 7f;
    private float recloseTimer = 0;
    /// <summary>
    /// Idle time after which the closing warning sound plays, once per open period; the default 0
    /// plays it on the first idle frame. With 5 here and recloseTime 7, the warning comes 2 seconds
    /// before the doors start closing.
    /// </summary>
    public float closeDoorTelegraphTime = 0f;

    private bool hasCamilla = false;
    public bool playerOnDoors = false;

    private enum DoorInstruction
    {
        None = 0,
        Open,
        Close,
        ForceClose
    }

    /// <summary>
    /// Set by EventFromDirector and reset to None by UpdateDoors when read, so a request acts at
    /// most once and a newer one overwrites an unread older one.
    /// </summary>
    private DoorInstruction m_currDoorInstruction = DoorInstruction.None;

    private enum DoorStatus
    {
        DoorClosed = 0,
        DoorOpened,
        Opening,
        Closing,
        DoorPaused
    }

    /// <summary>
    /// The doors begin open, matching aperture 1 and the positions SetComponent caches as the open
    /// end.
    /// </summary>
    private DoorStatus m_currDoorStatus = DoorStatus.DoorOpened;
    /// <summary>
    /// Marks the first frame after a status change so that status's entry work runs once; starting
    /// true gives the initial open state that entry.
    /// </summary>
    private bool m_changingDoorState = true;
    
    // Elevator status
    private float m_doorApertureInterpolation = 1f;
    
    private Vector3 endPosition;
    private Vector3 startPosition;
    
    private Vector3 endPositionAux;
    private Vector3 startPositionAux;

    private int currentTween = 0;
    private int currentTweenAux = 0;

    private bool isClosed;
    public bool isClosing;
    
    /// <summary>
    /// The last director packet, kept so the requesting node can be answered when the doors finish
    /// moving; it is cleared after the answer.
    /// </summary>
    public CustomElevator.CustomElevatorPacket returnPacket;
    
    private bool m_telegraphSoundLaunched = false;

    private float m_currAnimTimer;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        returnPacket = null;
        ElevatorDoors = null;
        ElevatorDoorsAux = null;
    }

    public override void SetComponent(SceneFlowActor sceneFlowActor, object payload = null)
    {
        base.SetComponent(sceneFlowActor, payload);

        // The doors' current world position is the open end, and localMoveTo, taken in the doors'
        // own local space, gives the closed end. This must run before the doors first move.
        startPosition = ElevatorDoors.transform.position;
        endPosition = ElevatorDoors.transform.TransformPoint(localMoveTo);
       
        startPositionAux = ElevatorDoorsAux.transform.position;
        endPositionAux = ElevatorDoorsAux.transform.TransformPoint(localMoveToAux);
    }
    
    public override void EventFromDirector(object payload)
    {
        // Payloads of any other type are ignored.
        CustomElevator.CustomElevatorPacket customElevatorPacket = payload as CustomElevator.CustomElevatorPacket;
        if (customElevatorPacket != null)
        {
            returnPacket = customElevatorPacket;

            if (customElevatorPacket.open)
            {
                m_currDoorInstruction = DoorInstruction.Open;

                // If the doors already rest in the requested state, the packet goes back at once.
                // The instruction is still queued, and UpdateDoors then drops it.
                if(m_currDoorStatus == DoorStatus.DoorOpened)
                    // llamamos al evento si esta Opened
                    SendEvent(customElevatorPacket);
            }
            else
            {
                // Any packet without open set counts as a close request; forceClosed picks the
                // instant close over the timed one.
                if(customElevatorPacket.forceClosed)
                    m_currDoorInstruction = DoorInstruction.ForceClose;
                else
                    m_currDoorInstruction = DoorInstruction.Close;
                
                if(m_currDoorStatus == DoorStatus.DoorClosed)
                    // llamamos al evento si esta Closed
                    SendEvent(customElevatorPacket);
            }
        }
    }

    /// <summary>
    /// The new packet carries only the requesting node's id and the OnDoorsClosed flag, so the node
    /// fires just its OnDoorsClosed port. With a null packet, only the local flags change.
    /// </summary>
    private void OnDoorsClosed(CustomElevator.CustomElevatorPacket pkPacket = null)
    {
        isClosed = true;
        isClosing = false;

        if (pkPacket != null)
        {
            CustomElevator.CustomElevatorPacket packet = new CustomElevator.CustomElevatorPacket();
            packet.nodeID = pkPacket.nodeID;
            packet.OnDoorsClosed = true;
            SendEvent(packet);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Entries are ignored while fully closed, but exits are always handled, so something
        // inside can still clear its flag when it leaves.
        if (m_currDoorStatus == DoorStatus.DoorClosed)
            return;
        
        if (other.CompareTag("Camilla"))
        {
            CamillaSetStatus(true);
        }

        if (other.CompareTag("Player"))
        {
            playerOnDoors = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Camilla"))
        {
            CamillaSetStatus(false);     
        }

        if (other.CompareTag("Player"))
        {
            playerOnDoors = false;
        }
    }

    /// <summary>
    /// hasCamilla feeds the same hold-open checks as playerOnDoors. The packet has no nodeID, which
    /// CustomElevator accepts, and the node fires its customAction as the camillaStay or
    /// camillaLeave output.
    /// </summary>
    private void CamillaSetStatus(bool camillaInDoors)
    {
        hasCamilla = camillaInDoors;

        CustomElevator.CustomElevatorPacket customElevatorPacket = new CustomElevator.CustomElevatorPacket();
        string eventName = "camillaStay";

        if (!camillaInDoors)
            eventName = "camillaLeave";
        
        customElevatorPacket.customAction = eventName;
        SendEvent(customElevatorPacket);
    }

    private void UpdateDoors()
    {
        if (isGamePaused)
            return;
        
        switch (m_currDoorStatus)
        {
            case DoorStatus.DoorOpened:
                // Entering the open state restarts the idle count and re-arms the warning sound.
                if (m_changingDoorState)
                {
                    m_changingDoorState = false;
                    recloseTimer = 0;
                    m_telegraphSoundLaunched = false;
                }

                // Only Close and ForceClose act here; an Open request while already open is
                // consumed and dropped.
                if (m_currDoorInstruction != DoorInstruction.None)
                {
                    DoorInstruction currInstruction = m_currDoorInstruction;
                    m_currDoorInstruction = DoorInstruction.None;

                    if (currInstruction == DoorInstruction.Close)
                        StartClosingDoors();

                    if (currInstruction == DoorInstruction.ForceClose)
                    {
                        StartForcedClose();
                        return; // Returning to skip the camilla input check
                    }
                }
                else
                {
                    // With recloseTime 7, the doors start closing 7 seconds after the last frame
                    // Player or Camilla was inside.
                    if (playerOnDoors || hasCamilla)
                    {
                        recloseTimer = 0;
                    }
                    else
                    {
                        recloseTimer += Time.deltaTime;
                    }

                    if (!m_telegraphSoundLaunched && recloseTimer >= closeDoorTelegraphTime)
                    {
                        SFXManagerProxy.Instance?.sfxManager.PlaySFXWithLocation("Elevator_TelegraphClosingDoors", gameObject);
                        m_telegraphSoundLaunched = true;
                    }
                    
                    if (recloseTimer >= recloseTime)
                        StartClosingDoors();
                }

                break;
            case DoorStatus.DoorClosed:
                if (m_changingDoorState)
                {
                    m_changingDoorState = false;
                }

                if (m_currDoorInstruction != DoorInstruction.None)
                {
                    DoorInstruction currInstruction = m_currDoorInstruction;
                    m_currDoorInstruction = DoorInstruction.None;

                    // Only Open acts on closed doors; close requests are consumed and dropped.
                    if (currInstruction == DoorInstruction.Open)
                    {
                        StartOpeningDoors();
                        m_changingDoorState = true;
                    }
                }
                break;
            case DoorStatus.Opening:
                if (m_changingDoorState)
                {
                    m_changingDoorState = false;
                }

                // Any instruction that arrives while the doors are opening is cleared and not
                // acted on.
                DoorInstruction instructionWhenOpening = m_currDoorInstruction;
                m_currDoorInstruction = DoorInstruction.None;

                UpdateDoorsPositions(true);

                // Completion answers the stored open request by setting OnDoorsOpened on that same
                // packet, which the node turns into its OnDoorsOpened output.
                if (m_doorApertureInterpolation >= 1)
                {
                    m_currDoorStatus = DoorStatus.DoorOpened;
                    m_changingDoorState = true;

                    if (returnPacket != null && returnPacket.open)
                    {
                        returnPacket.OnDoorsOpened = true;
                        SendEvent(returnPacket);
                        returnPacket = null;
                    }
                }

                break;
            case DoorStatus.Closing:
                if (m_changingDoorState)
                {
                    m_changingDoorState = false;
                }

                DoorInstruction instructionWhenClosing = m_currDoorInstruction;
                m_currDoorInstruction = DoorInstruction.None;

                // Reopening starts from the current aperture. With closingDoorTime 2, doors 40%
                // open reach full open after 1.2 seconds.
                if (playerOnDoors || hasCamilla || instructionWhenClosing == DoorInstruction.Open)
                {
                    StartOpeningDoors();
                    break;
                }

                UpdateDoorsPositions(false);

                if (m_doorApertureInterpolation <= 0)
                {
                    m_currDoorStatus = DoorStatus.DoorClosed;
                    m_changingDoorState = true;

                    // A pending close request hears back once the doors are shut.
                    if (returnPacket != null && !returnPacket.open)
                    {
                        OnDoorsClosed(returnPacket);
                        returnPacket = null;
                    }
                }

                break;
            case DoorStatus.DoorPaused:
                if (m_changingDoorState)
                {
                    m_changingDoorState = false;
                }
                break;
        }
    }

    /// <summary>
    /// Skips the animation: the doors snap to the closed end and the requesting node is told at
    /// once.
    /// </summary>
    private void StartForcedClose()
    {
        m_currDoorStatus = DoorStatus.DoorClosed;
        SetDoorOnInterpolation(0);
        m_changingDoorState = true;
        OnDoorsClosed(returnPacket);
        returnPacket = null;
    }

    private void StartOpeningDoors()
    {
        m_changingDoorState = true;
        m_currDoorStatus = DoorStatus.Opening;
        SFXManagerProxy.Instance.sfxManager.PlaySFXWithLocation("Elevator_OpeningDoors", gameObject);
    }

    private void StartClosingDoors()
    {
        m_changingDoorState = true;
        m_currDoorStatus = DoorStatus.Closing;
        SFXManagerProxy.Instance?.sfxManager.PlaySFXWithLocation("Elevator_ClosingDoors", gameObject);
    }

    private void UpdateDoorsPositions(bool opening)
    {
        // With closingDoorTime 2 and aperture 0.5, the elapsed time is 1. Opening with a 0.02
        // second frame gives 1.02, so the new aperture is 0.51. The clamp makes it land on exactly
        // 0 or 1, so the completion checks fire.
        float currentAnimTime = m_doorApertureInterpolation * closingDoorTime; // Initial time
        float timeToGo = opening ? (currentAnimTime + Time.deltaTime) : (currentAnimTime - Time.deltaTime);
        
        if (timeToGo > closingDoorTime)
            timeToGo = closingDoorTime;
        else if (timeToGo < 0f)
            timeToGo = 0f;

        float requestedInterpolation = timeToGo / closingDoorTime;
        SetDoorOnInterpolation(requestedInterpolation);
    }

    private void SetDoorOnInterpolation(float interpolation)
    {
        m_doorApertureInterpolation = interpolation;

        // The lerp runs from the closed end at 0 to the open end at 1, so aperture 1 puts each
        // door at its cached start position.
        ElevatorDoors.transform.position = Vector3.Lerp(endPosition, startPosition, m_doorApertureInterpolation);
        ElevatorDoorsAux.transform.position = Vector3.Lerp(endPositionAux, startPositionAux, m_doorApertureInterpolation);
    }

    void Update()
    {
        UpdateDoors();
    }
}
