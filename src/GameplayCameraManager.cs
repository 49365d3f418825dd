/*
 * Drives the gameplay camera through Cinemachine. Scene entry binds the main virtual camera to the
 * player and applies the scene's post-process profile. It then reports readiness only after a
 * fixed frame delay counted in Update. Temporary cameras are entered and left by priority changes,
 * and Update detects when the output camera has settled so it can fire the stored completion
 * callback. The class also maps effect ids to post-process profiles, drives shadow and glitch
 * post-process weights with LeanTween, produces directional impulse shakes, and keeps a static
 * instance for debug text and profile changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.Rendering.PostProcessing;
using System;
using Tormented.CameraCompanion;
using XPostProcessing;



public class GameplayCameraManager : TormentedManager
{
    [Header("Post process")]
    public PostProcessVolume ShadowsPostProcess;

    private GlitchAnalogNoise glitchNoise;
    private AnalogGlitch analogGlitch;
    private GlitchImageBlock blockGlitch;

    /// <summary>
    /// Inspector list of effect-to-profile pairs, copied into m_postProcessDict at setup.
    /// </summary>
    [SerializeField] private List<PostProcessType> postProcessDefinitions;

    [Header("Shake")]
    public CinemachineImpulseSource impulseSource;

    /// <summary>
    /// Raw signals swapped into the impulse source per shake type before each impulse.
    /// </summary>
    public SignalSourceAsset hitShakeRawSignal=null;
    public SignalSourceAsset lightShootLeftRawSignal = null;
    public SignalSourceAsset lightShootRightShakeRawSignal = null;
    public SignalSourceAsset strongShootLeftRawSignal = null;
    public SignalSourceAsset strongShootRightShakeRawSignal= null;


    public enum CameraEffects
    {
        NormalGameplay = 0,
        MenuBlur,
        InteractiveZoom,
        CommentaryZoom,

    }
    [Serializable]
    public class PostProcessType
    {
        public CameraEffects cameraEffectId;
        public PostProcessProfile cameraProfile;

    }

    private CinemachineBrain m_sceneCamera;
    private CinemachineVirtualCameraBase m_mainVirtualCamera;
    private CinemachineVirtualCameraBase m_zoomInCamera;
    private CinemachineVirtualCameraBase m_currVirtualCamera;

    /// <summary>
    /// Callback stored by MoveToCamera or BackToGameCamera and fired once when U_CameraTransition
    /// sees the transition end.
    /// </summary>
    private Action<bool> m_OnEndAnimationCallback;

    private bool m_inCameraTransition = false;
    private bool m_inMainCamera = true;
    private GameplayCameraEffects m_gameplayCameraEffects;
    private Vector3 lastCameraPos = Vector3.zero;
    private Vector3 finalCamPosition;

    private bool m_managerInitialized = false;
    /// <summary>
    /// Number of Update frames to wait after scene entry before the camera counts as in position.
    /// </summary>
    private int m_waitFrames = 15;

    /// <summary>
    /// Set on scene entry to forward the manager-ready callback once the frame wait completes.
    /// </summary>
    private Action OnCameraInPosition;
    private bool m_cameraInitialized;
    private int m_counter;

    private IGameplaySceneManager m_sceneManager;

    public CompanionCamera CompanionCamera;

    public CinemachineBrain GetBrain()
    {
        return m_sceneCamera;
    }

    private void OnDestroy()
    {
        OnCameraInPosition = null;
        m_postProcessDict?.Clear();
        m_postProcessDict = null;
        CompanionCamera = null;
        m_sceneManager = null;
        ShadowsPostProcess = null;
        glitchNoise = null;
        analogGlitch = null;
        blockGlitch = null;
        postProcessDefinitions?.Clear();
        postProcessDefinitions = null;
        impulseSource = null;
        hitShakeRawSignal = null;
        lightShootLeftRawSignal = null;
        lightShootRightShakeRawSignal = null;
        strongShootLeftRawSignal = null;
        strongShootRightShakeRawSignal = null;
        m_sceneCamera = null;
        m_mainVirtualCamera = null;
        m_zoomInCamera = null;
        m_currVirtualCamera = null;
        m_OnEndAnimationCallback = null;
        m_gameplayCameraEffects = null;
        m_ownGo = null;
        m_gameplayMenuManager = null;
    }

    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs);
        // Sets the static instance used by SetLog and ChangeCameraProfile.
        instance = this;
        m_sceneManager = managerRefs.gameplaySceneManager;
        m_gameplayMenuManager = managerRefs.menuManager;
        m_postProcessDict = new Dictionary<CameraEffects, PostProcessProfile>();
        glitchNoise = ShadowsPostProcess.profile.GetSetting<GlitchAnalogNoise>();
        analogGlitch = ShadowsPostProcess.profile.GetSetting<AnalogGlitch>();
        blockGlitch = ShadowsPostProcess.profile.GetSetting<GlitchImageBlock>();
        // Only the first profile per effect id is kept; later duplicates are ignored.
        foreach (PostProcessType item in postProcessDefinitions)
        {

            if (!m_postProcessDict.ContainsKey(item.cameraEffectId))
            {
                m_postProcessDict.Add(item.cameraEffectId, item.cameraProfile);
            }

        }
        onManagerReady?.Invoke(true);

    }


    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        // Scenes without camera references report ready at once and leave the manager
        // uninitialized, so Update does nothing for them.
        try
        {
            m_mainVirtualCamera = m_managerRefs.sceneRequiredComponents.CameraGameplayRefs.MainVirtualCamera;
        }
        catch (Exception)
        {

            onManagerReady?.Invoke(true);
            return;
        }

        m_currVirtualCamera = m_mainVirtualCamera;

        var cameraGameplayRef = m_managerRefs.sceneRequiredComponents.CameraGameplayRefs;
        m_sceneCamera = cameraGameplayRef.SceneCamera;
        m_gameplayCameraEffects = cameraGameplayRef.CameraEffectsManager;

        m_currVirtualCamera = m_mainVirtualCamera;
        var playerReferences = m_managerRefs.characterManager.PlayerReferences();

        SetPlayerReferences(playerReferences);
        CompanionCamera?.SetupCamera(playerReferences);

        // Applies the scene-type profile before enabling Update, which starts the frame wait.
        SetCameraProfile(CameraEffects.NormalGameplay, false);
        m_managerInitialized = true;
        m_sceneCamera.OutputCamera.orthographic = false;

        // Readiness is deferred: Update invokes this after m_counter passes m_waitFrames, so with
        // 15 it fires on the 16th frame.
        OnCameraInPosition = () =>
        {
            onManagerReady?.Invoke(true);
        };
    }

    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        // Resetting these makes the next scene entry wait the full frame delay again and start
        // from the main camera.
        m_managerInitialized = false;
        m_cameraInitialized = false;
        m_inMainCamera = true;
        m_counter = 0;
        onManagerReady?.Invoke(true);
    }

    public void MoveToCamera(CinemachineVirtualCamera cameraToGo, Action<bool> OnEndAnimationCallback)
    {
        // A null target means returning to the main camera with the same callback.
        if (cameraToGo == null)
        {
            BackToGameCamera(OnEndAnimationCallback);
            return;
        }
        if (m_zoomInCamera != null)
            m_zoomInCamera.m_Priority = 0;
        m_mainVirtualCamera.m_Priority = 0;
        // The target is raised above the main and previous zoom cameras, which are dropped to 0,
        // so the Cinemachine brain blends to it.
        cameraToGo.m_Priority = 10000;
        m_inCameraTransition = true;
        // Infinity makes the first frame's movement check fail, so the transition cannot end
        // before the camera starts moving.
        lastCameraPos = Vector3.positiveInfinity;
        finalCamPosition = cameraToGo.VirtualCameraGameObject.transform.position;
        m_OnEndAnimationCallback = OnEndAnimationCallback;
        m_zoomInCamera = cameraToGo;
        m_inMainCamera = false;
    }

    public void BackToGameCamera(Action<bool> OnEndAnimationCallback)
    {
        m_currVirtualCamera.m_Priority = 0;
        // The main camera is treated as a ClearShot, and the target position is taken from its
        // live child.
        finalCamPosition = ((CinemachineClearShot)m_mainVirtualCamera).LiveChild.VirtualCameraGameObject.transform.position;
        m_currVirtualCamera = m_mainVirtualCamera;
        if (m_zoomInCamera != null)
            m_zoomInCamera.m_Priority = 0;
        // Uses a priority higher than the 10000 given by MoveToCamera, so the main camera wins.
        m_mainVirtualCamera.m_Priority = 100000;

        // If the output camera is already within 0.1 units of the target, the callback fires
        // immediately and no transition is tracked.
        if (Vector3.Distance(m_sceneCamera.OutputCamera.transform.position, finalCamPosition) < 0.1f)
        {
            m_inCameraTransition = false;
            m_mainVirtualCamera.m_Priority = 100000;
            OnEndAnimationCallback?.Invoke(true);
            return;
        }
        m_inCameraTransition = true;
        lastCameraPos = Vector3.positiveInfinity;
        m_OnEndAnimationCallback = OnEndAnimationCallback;
    }

    #region Debug
    float debugheight = 20;
    float debugSeparation = 2f;
    float debugWidth = 300f;

    private Queue<string> debugText;

    void OnGUI()
    {
        if (debugText == null || debugText.Count <= 0)
            return;

        float currYPos = 0;
        // Each line is offset by the separation and then the height, so with 2 and 20 the first
        // label is at y 2 and the second at y 24.
        foreach (string line in debugText)
        {
            currYPos += debugSeparation;
            GUI.Label(new Rect(10, currYPos, debugWidth, debugheight), line);
            currYPos += debugheight;
        }
    }
    #endregion

    #region Static
    private static GameplayCameraManager instance;

    static public void SetLog(string log)
    {
        // Calls made before InitialSetup sets the instance are dropped.
        if (!instance)
            return;

        if (instance.debugText == null)
            instance.debugText = new Queue<string>();

        instance.debugText.Enqueue(log);
    }
    static public void ChangeCameraProfile(CameraEffects cameraEffect)
    {
        // Does nothing until an instance has been set up; it never forces the profile.
        if (instance != null)
            instance.SetCameraProfile(cameraEffect, false);
    }
    #endregion




    private void Update()
    {

        // Nothing runs until a scene entry finds camera references.
        if (!m_managerInitialized)
            return;

        U_CameraTransition();


        if (!m_cameraInitialized)
        {
            // Counts frames once per scene entry; after the callback fires, m_cameraInitialized
            // stays true until OnSceneExit.
            m_counter++;
            if (m_counter > m_waitFrames)
            {
                m_counter = 0;
                m_cameraInitialized = true;
                OnCameraInPosition?.Invoke();
            }
        }

    }

    /// <summary>
    /// A transition ends when the camera is within 0.1 units of the target or moved less than 0.1
    /// units since the last frame. lastCameraPos is reset when a transition starts, so the first
    /// frame only ends it if the camera is already within 0.1 units of the target.
    /// </summary>
    void U_CameraTransition()
    {
        if (m_inCameraTransition)
        {
            var currentCameraPos = m_sceneCamera.OutputCamera.transform.position;
            var differenceWithLastPost = Vector3.Distance(currentCameraPos, lastCameraPos);
            lastCameraPos = currentCameraPos;
            if (Vector3.Distance(currentCameraPos, finalCamPosition) < 0.1f || differenceWithLastPost < 0.1f)
            {
                m_inCameraTransition = false;
                m_OnEndAnimationCallback?.Invoke(true);
            }
        }

    }

    public void SetPlayerReferences(Transform trackPoint)
    {
        if (m_mainVirtualCamera == null)
        {
            Debug.Log("No virtual camera set on scene");
            return;
        }
        m_mainVirtualCamera.Follow = trackPoint;
        m_mainVirtualCamera.LookAt = trackPoint;
    }

    public Transform GetMainCameraTransform()
    {
        if (m_sceneCamera == null)
        {
            Debug.Log("No Main camera set on scene");
            // Falls back to this manager's own transform so callers always receive a transform.
            return transform;
        }
        return m_sceneCamera.transform;
    }




    #region Posprocessing

    private Dictionary<CameraEffects, PostProcessProfile> m_postProcessDict;

    public void SetCameraProfile(CameraEffects cameraEffect, bool force = false)
    {
        // Before InitialSetup the dictionary is null and every profile change is ignored.
        if (m_postProcessDict == null)
            return;

        if (cameraEffect == CameraEffects.NormalGameplay)
        {
            // Normal gameplay always uses the profile configured for the current scene's type
            // instead of the dictionary.
            var currSceneId = m_sceneManager.GetCurrentSceneID();
            var sceneData = m_sceneManager.GetSceneData().GetSceneData(currSceneId);


            if (sceneData == null)
            {
                Debug.LogError("Error Obtaining scene data");
                return;
            }
            if (sceneData.typeSetting.profile == null)
            {
                Debug.LogError("Profile not set for scenes of type: " + sceneData.typeSetting.sceneType);
                return;
            }

            m_gameplayCameraEffects?.SetProfile(sceneData.typeSetting.profile, force);

        }
        else
        {
            var currSceneId = m_sceneManager.GetCurrentSceneID();
            var sceneData = m_sceneManager.GetSceneData().GetSceneData(currSceneId);
            var sceneType = sceneData.typeSetting.sceneType;

            if (m_postProcessDict.ContainsKey(cameraEffect))
            {
                var newCameraEffect = m_postProcessDict[cameraEffect];
                // In Past and Mirror scenes the commentary zoom keeps the scene's own profile,
                // while the other effects still use their mapped profile.
                if (sceneType == SceneDataSO.SceneType.Past || sceneType == SceneDataSO.SceneType.Mirror)
                {
                    if (cameraEffect == CameraEffects.CommentaryZoom)
                        newCameraEffect = sceneData.typeSetting.profile;
                }

                m_gameplayCameraEffects?.SetProfile(newCameraEffect, force);
            }
            else
            {
                // Effects without a mapped profile fall back to the effects component's default.
                m_gameplayCameraEffects?.SetDefaultProfile(force);
            }
        }
    }
    public void SetCameraDefaultProfile()
    {
    }




    #endregion


    public class CameraManagerPacket : TSManagerPacket
    {
    }
    public class MoveToCameraPacket : CameraManagerPacket
    {
        public CinemachineVirtualCamera virtualCamera;
    }




    public void SendPacket(CameraManagerPacket cameraManagerPacket)
    {
        if (cameraManagerPacket is MoveToCameraPacket packet)
        {
            // The packet's OnReady is called once the camera transition finishes, or immediately
            // when already in place.
            Action<bool> onEndCallback = (onOk) =>
            {
                packet.OnReady();
            };

            // A null camera in the packet sends the view back to the main camera.
            if (packet.virtualCamera != null)
            {
                MoveToCamera(packet.virtualCamera, onEndCallback);
                return;
            }
            BackToGameCamera(onEndCallback);
        }
    }


    #region Generate Shakes
    /// <summary>
    /// Ids of running LeanTweens, kept so a new update or stop can cancel the previous tween.
    /// </summary>
    int shadowTweenId;
    int noiseTweenId;
    int analogTweenId;

    public Vector2 shadowWeight = new Vector2(0.01f, 0.16f);
    public Vector2 noiseFading = new Vector2(0.87f, 0.98f);
    public Vector2 blockFading = new Vector2(0.83f, 0.99f);


    public void UpdateShadowPostProcess(float value, float maxDuration)
    {

        // Cancels a running fade started by StopShadowPostProcess so it cannot overwrite the
        // values set below.
        if (LeanTween.isTweening(shadowTweenId))
        {
            LeanTween.cancel(shadowTweenId);
        }

        // Example with value 5 and maxDuration 10: t is 0.5, giving weight 0.085, noise fading
        // 0.925 and block fading 0.91. Mathf.Lerp clamps t to the 0 to 1 range.
        var currentWeight = Mathf.Lerp(shadowWeight.x, shadowWeight.y, value / maxDuration);
        var currentNoiseFading = Mathf.Lerp(noiseFading.x, noiseFading.y, value / maxDuration);
        var currentBlockFading = Mathf.Lerp(blockFading.x, blockFading.y, value / maxDuration);

        ShadowsPostProcess.weight = currentWeight;

        if (glitchNoise != null)
            glitchNoise.NoiseFading.value = currentNoiseFading;
        if (blockGlitch != null)
            blockGlitch.Fade.value = currentBlockFading;

    }

    public void StopShadowPostProcess()
    {
        if (LeanTween.isTweening(shadowTweenId))
        {
            LeanTween.cancel(shadowTweenId);
        }

        // Fades the shadow volume weight from its current value to 1 over one second.
        shadowTweenId = LeanTween.value(m_ownGo, ShadowsPostProcess.weight, 1, 1)
           .setOnUpdate((float val) =>
           {
               ShadowsPostProcess.weight = val;
           }).id;

        if (LeanTween.isTweening(noiseTweenId))
        {
            LeanTween.cancel(noiseTweenId);
        }

        // Without the noise setting the glitch fade is skipped, and only the weight tween runs.
        if (glitchNoise == null)
            return;

        // Fades noise to 0 over one second, and drives the block glitch fade with the same value.
        noiseTweenId = LeanTween.value(m_ownGo, glitchNoise.NoiseFading.value, 0, 1)
            .setOnUpdate((float val) =>
            {
                glitchNoise.NoiseFading.value = val;
                if (blockGlitch != null)
                    blockGlitch.Fade.value = val;
            }).id;

    }

    public void GenerateShake()
    {
        if (impulseSource == null)
        {
            Debug.LogWarning("CAN'T SHAKE, IMPULSE SOURCE NOT ASSIGNED!!");
            return;
        }

        // Adds an impulse listener to the currently active virtual camera if it has none, so the
        // impulse actually moves that camera.
        if (m_sceneCamera.ActiveVirtualCamera.VirtualCameraGameObject.GetComponent<CinemachineImpulseListener>() == null)
        {
            m_sceneCamera.ActiveVirtualCamera.VirtualCameraGameObject.AddComponent<CinemachineImpulseListener>();
        }

        impulseSource.GenerateImpulse();

    }

    private GameplayMenuManager m_gameplayMenuManager;

    public enum TypeOfShake
    {
        Hit,
        LightShoot,
        StrongShoot
    }

    GameObject m_ownGo;

    private void Awake()
    {
        // Cached because the LeanTween calls need a GameObject to attach their tweens to.
        m_ownGo = gameObject;
    }

    public void GenerateShake(TypeOfShake typeOfShake, Transform source)
    {
        if (impulseSource == null)
        {
            // Without an impulse source this only logs the warning from the plain overload.
            GenerateShake();
            return;
        }
        switch (typeOfShake)
        {
            case TypeOfShake.Hit:
                impulseSource.m_ImpulseDefinition.m_Randomize = true;
                impulseSource.m_ImpulseDefinition.m_RawSignal = hitShakeRawSignal;
                break;
            case TypeOfShake.LightShoot:
                impulseSource.m_ImpulseDefinition.m_Randomize = false;

                var cameraTransform = m_sceneCamera.OutputCamera.transform;
                // Picks the side from the shot direction relative to the camera. With camera
                // forward (0,0,1), right (1,0,0) and source forward (1,0,0), the difference is
                // (1,0,-1), the dot product is 1, and the right-hand signal is used.
                bool positiveShot = Vector3.Dot(source.forward - cameraTransform.forward, cameraTransform.right) > 0;

                if (positiveShot)
                    impulseSource.m_ImpulseDefinition.m_RawSignal = lightShootRightShakeRawSignal;
                else
                    impulseSource.m_ImpulseDefinition.m_RawSignal = lightShootLeftRawSignal;

                break;

            case TypeOfShake.StrongShoot:
                impulseSource.m_ImpulseDefinition.m_Randomize = false;
                var cameraTransform1 = m_sceneCamera.OutputCamera.transform;
                // Same side test as the light shot, choosing between the strong-shot signals.
                bool positiveShot1 = Vector3.Dot(source.forward - cameraTransform1.forward, cameraTransform1.right) > 0;

                if (positiveShot1)
                    impulseSource.m_ImpulseDefinition.m_RawSignal = strongShootRightShakeRawSignal;
                else
                    impulseSource.m_ImpulseDefinition.m_RawSignal = strongShootLeftRawSignal;

                break;

        }

        // Fires the impulse with whichever signal and randomize setting were just written into the
        // shared impulse definition.
        GenerateShake();

    }

    #endregion Generate Shakes

}


/// <summary>
/// Holds only a start point Transform, assigned in the inspector.
/// </summary>
public class TapeRecorder : MonoBehaviour
{
    public Transform startPoint;
}
