/*
 * Base for camera modes driven by a shared ControllerData and owned by a CompanionCamera. Each
 * mode implements enter, per-frame update, exit, pose handoff through SetCameraPos and the Dutch
 * roll read by GetDutchValue, plus Destroy to drop references.
 */
using UnityEngine;
using Cinemachine;

namespace Tormented.CameraCompanion
{
    public abstract class CamMode
    {
        protected Transform m_playerhead;
        protected CinemachineVirtualCamera m_virtualCamera;
        protected ControllerData m_controller;
        protected CompanionCamera m_companion;

        public abstract void OnEnter();
        public abstract void Update();
        public abstract void OnExit();
        /// <summary>
        /// Receives the previous pose and roll so a mode switch continues from where the last mode
        /// left the camera.
        /// </summary>
        public abstract void SetCameraPos(Transform currCameraPos, float lastDutch);
        public abstract void Setup();
        public abstract float GetDutchValue();
        public abstract void Destroy();

        public CamMode(Transform playerhead, CinemachineVirtualCamera virtualCamera, ControllerData controller, CompanionCamera companion)
        {
            m_playerhead = playerhead;
            m_virtualCamera = virtualCamera;
            m_controller = controller;
            m_companion = companion;
        }
    }
}
