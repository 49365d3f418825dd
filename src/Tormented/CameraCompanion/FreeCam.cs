/*
 * Free-flying camera mode that moves a Cinemachine virtual camera from the shared stick, crane and
 * Dutch inputs. SetCameraPos seeds its own position and rotation state from a handoff pose, and
 * Update then advances that state each frame and writes it back to the camera. All motion scales
 * with unscaled delta time, so it keeps working when the game's time scale is zero. The camera
 * button exits the mode, and the back button switches to Orbit.
 */
using Cinemachine;
using UnityEngine;

namespace Tormented.CameraCompanion
{
    public class FreeCam : CamMode
    {
        private Quaternion rotParent;
        private Quaternion rotChild;
        private Vector3 posParent;

        public FreeCam(Transform playerhead, CinemachineVirtualCamera virtualCamera, ControllerData controller, CompanionCamera companion)
        : base(playerhead, virtualCamera, controller, companion) { }


        public override void Setup()
        {

        }

        public override void OnEnter()
        {
            // The highest priority makes Cinemachine prefer this virtual camera over all others
            // while the mode is active.
            m_virtualCamera.Priority = int.MaxValue;
        }

        public override void Destroy()
        {
            m_playerhead = null;
            m_virtualCamera = null;
            m_controller = null;
            m_companion = null;
        }

        public override void SetCameraPos(Transform cameraTrans, float lastDutch)
        {
            m_virtualCamera.transform.position = cameraTrans.position;
            m_virtualCamera.transform.rotation = cameraTrans.rotation;

            // Position and rotation are kept in fields so Update can accumulate changes and
            // overwrite the transform once per frame.
            posParent = m_virtualCamera.transform.position;

            m_virtualCamera.m_Lens.Dutch = lastDutch;

            rotParent = m_virtualCamera.transform.rotation;
            // The child rotation stays identity, so the final rotation comes from rotParent alone.
            rotChild = Quaternion.identity;
        }

        public override void Update()
        {
            // The return stops this frame's movement from being applied after the mode has been
            // left or changed.
            if (m_controller.camButtonPressed)
            {
                m_companion.ExitCamMode();
                return;
            }

            if (m_controller.backButtonPressed)
            {
                m_companion.ChangeCamMode(CompanionCamera.CamModes.Orbit);
                return;
            }

            // Rotationen
            if (m_controller.isRightAxisMoving)
            {
                float orbitSpeed = m_companion.orbitSpeed;
                Vector2 rightMovement = m_controller.rightAxisMovement;
                // The stick's vertical axis is inverted into pitch, and the horizontal axis
                // becomes yaw.
                Vector3 rotDistance = new Vector3(rightMovement.y * -1, rightMovement.x, 0);
                // Cubing keeps the sign and softens small deflections: with a stick value of 0.5
                // and orbitSpeed 100, the result is 12.5 degrees per second.
                rotDistance.x = orbitSpeed * Mathf.Pow(rotDistance.x, 3);
                rotDistance.y = orbitSpeed * Mathf.Pow(rotDistance.y, 3);
                rotDistance *= Time.unscaledDeltaTime;

                rotParent *= Quaternion.Euler(rotDistance.x, rotDistance.y, 0);
                Vector3 rotParentAngles = rotParent.eulerAngles;
                // Roll is cleared after each change so accumulated pitch and yaw cannot tilt the
                // horizon; tilt comes only from the Dutch lens value.
                rotParent.eulerAngles = new Vector3(rotParentAngles.x, rotParentAngles.y, 0);
            }

            // movement
            if (m_controller.isLeftAxisMoving)
            {
                float movementSpeed = m_companion.movementSpeed;
                Vector2 leftMovement = m_controller.leftAxisMovement;
                leftMovement.x = movementSpeed * Mathf.Pow(leftMovement.x, 3);
                leftMovement.y = movementSpeed * Mathf.Pow(leftMovement.y, 3);
                Vector3 movementDistance = new Vector3(leftMovement.x, 0, leftMovement.y);
                // The move is rotated into the camera's facing direction, so forward on the stick
                // moves along the camera's view.
                Vector3 movementToAdd = rotParent * movementDistance;
                // Lerp from p to p+m by t gives p+m*t, so this moves m units per second while the
                // frame time stays at or below 1.
                posParent = Vector3.Lerp(posParent, posParent + movementToAdd, Time.unscaledDeltaTime);
            }

            if (m_controller.isCraneMoving)
            {
                float craneMove = m_controller.craneMovement;
                float craneSpeed = m_companion.craneSpeed;
                craneSpeed = craneSpeed * Mathf.Pow(craneMove, 3);

                Vector3 movementToAdd = posParent;
                movementToAdd.y += craneSpeed;
                // Same lerp pattern as above, but applied to world height only, so the crane
                // ignores the camera's facing.
                posParent = Vector3.Lerp(posParent, movementToAdd, Time.unscaledDeltaTime);
            }

            if (m_controller.isDutchPressed)
            {
                float orbitSpeed = m_companion.orbitSpeed;
                Vector3 rotDistance = new Vector3(0, 0, m_controller.dutchValue);
                rotDistance.z = orbitSpeed * Mathf.Pow(rotDistance.z, 3);
                rotDistance *= Time.unscaledDeltaTime;

                m_virtualCamera.m_Lens.Dutch += rotDistance.z;
            }

            m_virtualCamera.transform.rotation = rotParent * rotChild;
            m_virtualCamera.transform.position = posParent;
        }

        public override float GetDutchValue()
        {
            return m_virtualCamera.m_Lens.Dutch;
        }

        public override void OnExit()
        {
            m_virtualCamera.Priority = 0;
        }
    }
}
