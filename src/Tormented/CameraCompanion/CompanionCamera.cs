/*
 * Drives a free-roaming companion camera from Rewired player 1. Nothing happens until SetupCamera
 * supplies the player's head. The first Update after that builds the FreeCam and Orbit modes
 * around that head, fetches the gameplay scene manager and binds the controller data to the
 * player. On later frames, while the camera is off, the camera button turns it on if the scene
 * settings allow it. While it is on, the d-pad tunes movement and orbit speeds and the active mode
 * updates. ExitCamMode and ChangeCamMode rely on those modes already existing.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.Serialization;

namespace Tormented.CameraCompanion
{
    public class CompanionCamera : MonoBehaviour
    {
        /// <summary>
        /// Starting speeds, copied into the public speed fields in Awake; the starting movement
        /// speed also sets the movement-speed cap.
        /// </summary>
        private float init_orbitSpeed = 80;
        private float init_movementSpeed = 3;
        private float init_craneSpeed = 5;

        private Transform playerHead;
        public Cinemachine.CinemachineVirtualCamera OrbitCamera;
        public Cinemachine.CinemachineVirtualCamera FreeCamera;

        public GameplayCameraManager cameraManager;
        bool m_cameraEnabled = false;
        Player targetPlayer;
        bool m_rewiredStart = false;
        bool m_setupReady = false;
        private ControllerData m_controller;
        private IGameplaySceneManager gameplayManager;

        [HideInInspector] public float addSpeedStep = .1f;
        [HideInInspector] public float orbitSpeed = 0;
        [HideInInspector] public float movementSpeed = 0;
        [HideInInspector] public float craneSpeed = 0;

        Dictionary<CamModes, CamMode> camModeDict = new Dictionary<CamModes, CamMode>();

        private CamModes m_currCamMode;

        void Awake()
        {
            orbitSpeed = init_orbitSpeed;
            movementSpeed = init_movementSpeed;
            craneSpeed = init_craneSpeed;
        }

        private void InitialSetup()
        {
            m_controller = new ControllerData();
            FreeCam freeCam = new FreeCam(this.playerHead, FreeCamera, m_controller, this);
            // Dictionary.Add throws on a duplicate key, so this setup must run only once; the
            // m_rewiredStart flag in Update ensures that.
            camModeDict.Add(CamModes.FreeCam, freeCam);
            freeCam.Setup();

            OrbitCam orbitCam = new OrbitCam(this.playerHead, OrbitCamera, m_controller, this);
            camModeDict.Add(CamModes.Orbit, orbitCam);
            orbitCam.Setup();

            gameplayManager = SingletonGameplaySceneManager.Instance;
        }

        void OnDestroy()
        {
            playerHead = null;
            OrbitCamera = null;
            FreeCamera = null;
            cameraManager = null;
            targetPlayer = null;
            m_controller = null;
            gameplayManager = null;

            if (camModeDict != null)
                foreach (var pair in camModeDict)
                {
                    pair.Value?.Destroy();
                }

            camModeDict?.Clear();
            camModeDict = null;
        }

        public void SetupCamera(Transform playerHead)
        {
            this.playerHead = playerHead;
            m_setupReady = true;
        }

        CamMode m_currCam
        {
            // Throws KeyNotFoundException until InitialSetup has filled the dictionary. The
            // default mode is FreeCam, the enum's first value.
            get { return camModeDict[m_currCamMode]; }
        }

        private bool canShowCameraCompanion
        {
            get
            {
                if (gameplayManager != null && gameplayManager.GetSceneData().gameSettings.EnabledCameraCompanion)
                {
                    return true;
                }

                return false;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!m_setupReady) return;

            if (!m_rewiredStart)
            {
                InitialSetup();
                targetPlayer = Rewired.ReInput.players.GetPlayer(1);
                m_rewiredStart = true;
                m_controller.SetController(targetPlayer);
            }
            else
            {
                m_controller.Update();

                if (!m_cameraEnabled)
                {
                    if (m_controller.camButtonPressed && canShowCameraCompanion)
                    {
                        m_cameraEnabled = true;

                        Transform camera = UnityEngine.Camera.main.transform;

                        // The mode starts at the main camera's current pose with a dutch angle of
                        // 0.
                        m_currCam.SetCameraPos(camera, 0);
                        m_currCam.OnEnter();

                        // The Cinemachine brain then updates on unscaled time, so the companion
                        // camera keeps moving when the game's time scale is reduced or zero.
                        cameraManager.GetBrain().m_IgnoreTimeScale = true;
                    }
                }
                else
                {
                    if (m_controller.isDpadHPressed)
                    {
                        // Each press changes speed by 10 percent (addSpeedStep): left raises it
                        // and right lowers it, clamped between 0.1 and 1.5 times the starting 3,
                        // which is 4.5. From 3, left gives 3.3, 3.63, 3.99, 4.39, then 4.83, which
                        // is capped to 4.5.
                        if (m_controller.dpadPressLeft)
                            movementSpeed += movementSpeed * addSpeedStep;
                        if (m_controller.dpadPressRight)
                            movementSpeed -= movementSpeed * addSpeedStep;

                        if (movementSpeed < 0.1)
                            movementSpeed = 0.1f;

                        if (movementSpeed > init_movementSpeed * 1.5f)
                            movementSpeed = init_movementSpeed * 1.5f;
                    }

                    if (m_controller.isDpadVPressed)
                    {
                        // Up raises and down lowers orbit speed by 10 percent, clamped between 1
                        // and 90. From the starting 80, up gives 88 and then 90.
                        if (m_controller.dpadPressUp)
                            orbitSpeed += orbitSpeed * addSpeedStep;
                        if (m_controller.dpadPressDown)
                            orbitSpeed -= orbitSpeed * addSpeedStep;

                        if (orbitSpeed < 1)
                            orbitSpeed = 1;
                        if (orbitSpeed > 90)
                            orbitSpeed = 90;
                    }

                    m_currCam.Update();
                }
            }
        }

        public void ExitCamMode()
        {
            m_currCam.OnExit();
            // Leaving always resets to FreeCam, so the next activation starts in free mode.
            m_currCamMode = CamModes.FreeCam;

            m_cameraEnabled = false;

            cameraManager.GetBrain().m_IgnoreTimeScale = false;
        }

        public void ChangeCamMode(CamModes camModeToChange)
        {
            // The target mode is placed at the main camera with the current mode's dutch value
            // before the switch, so the view carries over.
            camModeDict[camModeToChange].SetCameraPos(UnityEngine.Camera.main.transform, m_currCam.GetDutchValue());
            m_currCam.OnExit();
            m_currCamMode = camModeToChange;
            m_currCam.OnEnter();
        }

        public enum CamModes
        {
            FreeCam, Orbit
        }
    }
}
