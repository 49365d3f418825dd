/*
 * Switches the gameplay camera through a request to the game and a later reply. A SetVirtualCamera
 * pulse reads the actor on CameraActor and asks that scene actor, synchronously, for its
 * Cinemachine virtual camera. It then forwards the camera to the game in a MoveToCameraPacket.
 * SetDefaultVirtualCamera sends the same packet with no camera set. When a MoveToCameraPacket
 * comes back as an external actor event, OnVirtualCameraReady fires.
 */
using Cinemachine;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using Newtonsoft.Json.Linq;
using TS;
using UnityEngine;
using UnityEngine.Events;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    [NodeTint("#ff384d")]
    public class ActorVirtualCamera : FD_BaseNode
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public ActorPort CameraActor;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort SetVirtualCamera;
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public FlowPort SetDefaultVirtualCamera;
        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public FlowPort OnVirtualCameraReady;

        protected override void Init()
        {
            base.Init();
        }
        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case nameof(SetVirtualCamera):
                    ActorPort cameraActor = GetInputValue<ActorPort>(nameof(CameraActor));
                    // A missing or blank actor ID ends the pulse with a log only, so no packet
                    // goes to the game and no ready event follows from it.
                    if (cameraActor == null || string.IsNullOrEmpty(cameraActor.actorID))
                    {
                        Debug.Log("actor null or not set");
                        return;
                    }

                    var packet = new ActorEvent_VirtualCamera.PacketSync();
                    packet.actorUID = cameraActor.actorID;
                    var returnPacket = (ActorEvent_VirtualCamera.PacketSync)SendEventToSceneActorSync(packet);
                    // A null reply means no camera came back, so only an error is logged and the
                    // game receives nothing.
                    if (returnPacket != null)
                    {
                        SendMoveCameraPacket(returnPacket.virtualCamera);
                    }
                    else
                    {
                        Debug.LogError("Error, no camera ref return");
                    }
                    break;
                case nameof(SetDefaultVirtualCamera):
                    SendMoveCameraPacket();
                    break;
                default:
                    return;
            }
        }
        void SendMoveCameraPacket(CinemachineVirtualCamera virtualCamera = null)
        {

            var packet = new GameplayCameraManager.MoveToCameraPacket();
            // Unity's bool conversion on Object treats a destroyed camera as false too, so such a
            // camera leaves the packet's field unset, just like the default request.
            if (virtualCamera)
            {
                packet.virtualCamera = virtualCamera;
            }

            SendEventToGame(packet);
        }

        public override void OnExternalActorEvent(string actorId, object o)
        {
            // Any MoveToCameraPacket fires the output, whatever actor ID comes with it and
            // whichever pulse sent the request.
            if (o is GameplayCameraManager.MoveToCameraPacket)
            {
                SendEventToNodePort(nameof(OnVirtualCameraReady));
            }
        }

        /// <summary>
        /// Pairs an event kind with a camera actor ID; eventTriggered starts as EventType.None, the
        /// enum's first value.
        /// </summary>
        public class Packet
        {
            public EventType eventTriggered;
            public string cameraActorID;
            public enum EventType
            {
                None,
                SetCamera,
                CameraReady,
                Error,
            }
        }
    }
}
