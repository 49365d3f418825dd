/*
 * Hands this actor's Cinemachine virtual camera to the director in two ways. An async Packet is
 * answered by calling its OnReceivedEvent callback with a new packet holding the camera. A
 * PacketSync request is answered by returning a new PacketSync with the camera.
 */
using System;
using Cinemachine;
using UnityEngine;

public class ActorEvent_VirtualCamera : SceneActorEvent
{
    

    public CinemachineVirtualCamera virtualCamera;


    public override void EventFromDirector(object payload)
    {
        var packet = payload as ActorEvent_VirtualCamera.Packet;
        if (packet != null)
        {
            var newPacket = new Packet
            {
                virtualCamera = virtualCamera
            };
            packet.OnReceivedEvent?.Invoke(newPacket);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        virtualCamera = null;
    }

    public override SceneActorPacketSync EventFromDirectorSync(SceneActorPacketSync actorPacketSync)
    {
        // Other sync packet types fall through to the base handler.
        if (actorPacketSync is PacketSync)
        {
            return new PacketSync()
            {
                virtualCamera = this.virtualCamera
            };
        }

        return base.EventFromDirectorSync(actorPacketSync);
    }

    public void Start()
    {
    }

    public class Packet
    {
        public CinemachineVirtualCamera virtualCamera;
        public System.Action<Packet> OnReceivedEvent;
    }

    public class PacketSync : SceneActorPacketSync
    {
        public CinemachineVirtualCamera virtualCamera;
    }
}
