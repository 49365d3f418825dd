/*
 * Turns fake-cursor click, enter and exit notifications into FakeCursorEvents packets and sends
 * them with SendEvent. The notifications arrive by calls to the public handlers. When a proxy is
 * assigned, they also arrive through the proxy's events, which Start subscribes to and OnDestroy
 * unsubscribes from. Payloads from the director are ignored.
 */
using FlowDirector;
using FlowDirector.Data;
using FlowDirector.Nodes.ActorEvents;
using UnityEngine;

public class ActorEvent_FakeCursorRaycastReceiver : SceneActorEvent, IFakeClick
{
    [UnityEngine.Tooltip("Optional: receives the input from another object")]
    public FakeCursorProxy fakeCursorProxy;

    private void Start()
    {
        // The proxy lets another object's input drive this actor. Without a proxy, only direct
        // calls reach the handlers.
        if (fakeCursorProxy != null)
        {
            fakeCursorProxy.OnMouseClickEvent += OnMouseClick;
            fakeCursorProxy.OnMouseEnterEvent += MouseEnter;
            fakeCursorProxy.OnMouseExitEvent += MouseExit;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Unsubscribing stops the proxy from holding delegates to this destroyed component and
        // invoking them.
        if (fakeCursorProxy != null)
        {
            fakeCursorProxy.OnMouseClickEvent -= OnMouseClick;
            fakeCursorProxy.OnMouseEnterEvent -= MouseEnter;
            fakeCursorProxy.OnMouseExitEvent -= MouseExit;
        }

        fakeCursorProxy = null;
    }

    public override void EventFromDirector(object payload) { }

    /// <summary>
    /// Each handler creates a fresh packet. Packets are never reused between events.
    /// </summary>
    public void OnMouseClick(MouseData data)
    {
        FakeCursorEvents.Packet packet = new FakeCursorEvents.Packet();
        packet.eventTriggered = FakeCursorEvents.Packet.EventType.OnClickDown;
        packet.data = data;

        SendEvent(packet);
    }

    public void MouseEnter(MouseData data)
    {
        FakeCursorEvents.Packet packet = new FakeCursorEvents.Packet();
        packet.eventTriggered = FakeCursorEvents.Packet.EventType.OnMouseEnter;
        packet.data = data;

        SendEvent(packet);
    }

    public void MouseExit(MouseData data)
    {
        FakeCursorEvents.Packet packet = new FakeCursorEvents.Packet();
        packet.eventTriggered = FakeCursorEvents.Packet.EventType.OnMouseExit;
        packet.data = data;

        SendEvent(packet);
    }
}
