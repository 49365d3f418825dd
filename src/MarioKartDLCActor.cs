/*
 * Counts ordered checkpoint steps for a flow-director node and reports completion.
 * EventFromDirector acts on the packet's port name. "Interruptor" forces the enter trigger, and
 * "AlreadyCompleted" marks the actor done. "Setup" resets the counters, copies the incoming packet
 * into a return packet and hooks OnStay to all three points. OnStay adds one to sum each time a
 * point whose id equals the stored next id reports, and resets on any other point. When sum equals
 * max, it sends "OnCompleted" back.
 */
using UnityEngine;
using FlowDirector.Nodes.Custom;

public class MarioKartDLCActor : OperatingRoomCustomActor
{
  
    public ActorEvent_TriggerFlow forceOnEnter;

    /// <summary>
    /// A payload that is not a Packet is ignored; each port name is checked separately.
    /// </summary>
    public override void EventFromDirector(object payload)
    {
        OperatingRoomCustomNode.Packet packet =
              (payload as OperatingRoomCustomNode.Packet);

        if (packet != null)
        {
            if (packet.portName == "Interruptor")
            {
                forceOnEnter.ForceOnPlayerEnter();
            }

            if (packet.portName == "Setup")
            {
     
                Debug.Log("mario kart setup");

                isActive = true;
                isCompleted = false;

                isRitualCompleted = false;

                sum = 0;
                current = 0;
                next = 0;

                // A fresh packet is built so that later renaming its port to "OnCompleted" leaves
                // the incoming packet untouched.
                returnPacket = new OperatingRoomCustomNode.Packet();

                returnPacket.nodeID = packet.nodeID;

                returnPacket.portName = packet.portName;

                returnPacket.data = packet.data;

                // Plain assignment replaces any earlier handler, so running Setup again does not
                // hook OnStay twice.
                firstPoint.onStay = OnStay;
                secondPoint.onStay = OnStay;
                thirdPoint.onStay = OnStay;
            }

            if(packet.portName == "AlreadyCompleted")
            {
                isActive = false;
                isCompleted = true;
            }
        }
    }

    public override void OnStay(DetectLaps col)
    {
        if (!isActive)
        {
            return;
        }

        if (isCompleted)
        {
            return;
        }

        // Zero in both fields means no reference point yet, so the first point reported becomes
        // current.
        if (current == 0 && next == 0)
        {
            current = col.id;
            next = col.nextId;
        }

        // Reports from the current point change nothing. Example with points 1→2, 2→3, 3→1 and max
        // 3: starting on 1, reaching 2, 3 and then 1 raises sum to 3 and completes.
        if (current != col.id)
        {
            if (next == col.id)
            {
                sum++;

                current = col.id;
                next = col.nextId;

                if (sum == max)
                {
                    isActive = false;
                    isRitualCompleted = true;
                    isCompleted = true;

                    returnPacket.portName = "OnCompleted";
                    SendEvent(returnPacket);
                }
            }
            else
            {
                // A point reached out of order clears all progress, and the next report sets a new
                // starting point.
                sum = 0;
                current = 0;
                next = 0;
            }
        }
    }

    public override void Update()
    {
        if (isCompleted)
        {
            return;
        }
    }
}
