/*
 * Orbit camera mode that keeps a Cinemachine virtual camera looking at the player's head and moves
 * it around that head. The camera's offset from the head is stored separately and edited in
 * spherical form from stick input, while the head's world position is re-read every frame. The
 * transform then eases toward head plus offset. The camera button exits the mode, and the back
 * button switches to FreeCam.
 */
using Cinemachine;
using UnityEngine;

namespace Tormented.CameraCompanion
{
    public class OrbitCam : CamMode
    {
        // all position add to camFollower
        private Vector3 m_positionInsideFollower;
        // camFollower position in the world
        private Vector3 m_camFollowerPosition;
        private CinemachineTransposer m_transPoser;


        public OrbitCam(Transform playerhead, CinemachineVirtualCamera virtualCamera, ControllerData controller, CompanionCamera companion)
        : base(playerhead, virtualCamera, controller, companion) { }


        public override void Setup()
        {
            // The look-at target is set once here, so Setup must run before the mode is used.
            m_virtualCamera.m_LookAt = m_playerhead;
        }

        public override float GetDutchValue()
        {
            return m_virtualCamera.m_Lens.Dutch;
        }

        public override void OnEnter()
        {
            m_virtualCamera.Priority = int.MaxValue;
        }

        public override void SetCameraPos(Transform cameraTrans, float lastDutch)
        {
            // The passed transform is not read; the pose comes from the main camera instead.
            m_virtualCamera.transform.position = Camera.main.transform.position;
            m_virtualCamera.transform.rotation = Camera.main.transform.rotation;

            m_virtualCamera.m_Lens.Dutch = lastDutch;

            m_camFollowerPosition = m_playerhead.position;
            // Stores the offset from the head, so the camera's starting spot is preserved while
            // the orbit follows the head.
            m_positionInsideFollower = m_virtualCamera.transform.position - m_playerhead.position;
            m_virtualCamera.transform.position = m_camFollowerPosition + m_positionInsideFollower;
        }

        public override void Update()
        {
            if (m_controller.camButtonPressed)
            {
                m_companion.ExitCamMode();
                return;
            }
            if (m_controller.backButtonPressed)
            {
                m_companion.ChangeCamMode(CompanionCamera.CamModes.FreeCam);
                return;
            }

            // The head is re-read every frame, so the orbit follows the player even without stick
            // input.
            m_camFollowerPosition = m_playerhead.position;

            if (m_controller.isLeftAxisMoving || m_controller.isRightAxisMoving)
            {
                float movementSpeed = m_companion.movementSpeed;
                Vector2 leftMovement = m_controller.leftAxisMovement;
                Vector2 rightMovement = m_controller.rightAxisMovement;

                // The right stick's inverted vertical axis is cubed like the other inputs, then
                // placed first in the spherical delta.
                float zoom = movementSpeed * Mathf.Pow(rightMovement.y * -1, 3);
                leftMovement.x = movementSpeed * Mathf.Pow(leftMovement.x, 3);
                leftMovement.y = movementSpeed * Mathf.Pow(leftMovement.y, 3);
                Vector3 movementDistance = new Vector3(zoom, leftMovement.x, leftMovement.y);

                // The offset is converted to spherical form, nudged by this frame's scaled delta
                // one component at a time, and converted back to Cartesian.
                Vector3 spherePos = SphericalMathHelpers.CartesianToSpherical(m_positionInsideFollower);
                spherePos += movementDistance * Time.unscaledDeltaTime;
                m_positionInsideFollower = SphericalMathHelpers.SphericalToCartesian(spherePos);
            }

            Vector3 curPos = m_virtualCamera.transform.position;
            Vector3 desPos = m_camFollowerPosition + m_positionInsideFollower;

            if (m_controller.isDutchPressed)
            {
                float orbitSpeed = m_companion.orbitSpeed;
                Vector3 rotDistance = new Vector3(0, 0, m_controller.dutchValue);
                rotDistance.z = orbitSpeed * Mathf.Pow(rotDistance.z, 3);
                rotDistance *= Time.unscaledDeltaTime;

                m_virtualCamera.m_Lens.Dutch += rotDistance.z;
            }
            // Movement is capped at 10 units per second, so jumps of the head or offset are
            // smoothed rather than snapped.
            m_virtualCamera.transform.position = Vector3.MoveTowards(curPos, desPos, 10 * Time.unscaledDeltaTime);
        }

        public override void OnExit()
        {
            m_virtualCamera.Priority = 0;
        }

        public override void Destroy()
        {
            m_playerhead = null;
            m_virtualCamera = null;
            m_controller = null;
            m_companion = null;
            m_transPoser = null;
        }
    }
}
