/*
 * Polls one Rewired player each frame and caches the camera-relevant inputs as public fields that
 * the camera modes read. SetController must be called before Update, because Update reads the
 * stored player without a null check. The fields hold only the latest frame's values, so modes
 * must read them after Update runs in that frame. Button fields use the down variants, so they are
 * true only on the frame of the press, not while the button is held.
 */
using UnityEngine;
using Rewired;

namespace Tormented.CameraCompanion
{
    public class ControllerData
    {
        private Player m_controller;
        public bool camButtonPressed;
        public Vector2 leftAxisMovement;
        public Vector2 rightAxisMovement;
        public bool isLeftAxisMoving;
        public bool isRightAxisMoving;
        public float craneMovement;
        public bool isCraneMoving;
        public bool isDpadHPressed;
        public bool isDpadVPressed;
        public bool dpadPressUp;
        public bool dpadPressDown;
        public bool dpadPressLeft;
        public bool dpadPressRight;
        public bool backButtonPressed;
        public bool isDutchPressed;
        public float dutchValue;

        public void SetController(Player controller)
        {
            m_controller = controller;
        }
        
        public void Update()
        {
            camButtonPressed = m_controller.GetButtonDown("FreecamEnable");
            leftAxisMovement = m_controller.GetAxis2D("Horizontal Axis", "Vertical Axis");
            rightAxisMovement = m_controller.GetAxis2D("Right Horizontal Axis", "Right Vertical Axis");
            // Exact comparison, so any non-zero axis value, however small, counts as moving.
            isLeftAxisMoving = leftAxisMovement != Vector2.zero;
            isRightAxisMoving = rightAxisMovement != Vector2.zero;

            craneMovement = m_controller.GetAxis("Crane");
            isCraneMoving = craneMovement != 0;

            isDpadVPressed = m_controller.GetButtonDown("Vertical DPAD");

            string vName = "Vertical DPAD";
            string hName = "Horizontal DPAD";

            dpadPressUp = m_controller.GetButtonDown(vName);
            // The negative-button query reads the opposite direction of the same axis, so one
            // action name yields both up and down presses.
            dpadPressDown = m_controller.GetNegativeButtonDown(vName);
            isDpadVPressed = dpadPressUp || dpadPressDown;

            dpadPressRight = m_controller.GetButtonDown(hName);
            dpadPressLeft = m_controller.GetNegativeButtonDown(hName);
            isDpadHPressed = dpadPressLeft || dpadPressRight;

            backButtonPressed = m_controller.GetButtonDown("BackButton");

            dutchValue = m_controller.GetAxis("Dutch");
            // Any non-zero Dutch axis value marks the roll input as active this frame.
            isDutchPressed = (dutchValue != 0);
        }
    }
}
