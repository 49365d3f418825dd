/*
 * Reports a mouse release on this actor's collider to the director as a mouse packet marked
 * OnClickDown; director events are ignored.
 */
using FlowDirector.Nodes.ActorController;
using FlowDirector.Nodes.ActorEvents;
using FlowDirector.Nodes.Gameplay.SFX;
using FlowDirector.Ports;
using UnityEngine;

public class ActorEvent_TouchActions : SceneActorEvent
{
    public override void EventFromDirector(object payload)
    {
    }
   

    private void OnMouseUp()
    {
        var packet = new ActorMouseEvents.Packet();
        packet.eventTriggered = ActorMouseEvents.Packet.EventType.OnClickDown;
        SendEvent(packet);
    }
}
