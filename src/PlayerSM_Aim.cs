/*
 * Animator state behaviour for the player's aiming state. On enter it refreshes the weapon and
 * fixes an arm-height reference point. If there is no living target it picks the nearest visible
 * enemy, then resets stale triggers and starts tracking. Each frame without a transition, it
 * either keeps the aim angle level while the player steers manually, or turns the body toward the
 * target with a LeanTween and maps the target's elevation into the "AimAngle" float. Input is
 * subscribed in PostEnter and removed in PreExit. Stick and D-pad turning work only after
 * m_canUseManualRotation opens, and shoot, reload and dash inputs become Animator triggers.
 */
using UnityEngine;

public class PlayerSM_Aim : SceneLinkedSMB<PlayerController>
{
    private PlayerController m_playerController;
    private Animator m_anim;
    /// <summary>
    /// Holds the player's transform, cached in OnStart. All the rotation here reads and writes it.
    /// </summary>
    private Transform transform;
    private GameObject m_ownGO;
    private WeaponBase m_weaponBase;
    private Transform m_cameraTransform;
    private EnemiesManager m_enemiesManager;
    private PlayerMovementManager m_playerManager;
    private PlayerController.CharacterData m_characterData;

    [SerializeField] private float turnSmoothTime = 0.17f;
    /// <summary>
    /// Used as the duration in seconds of the rotateY tween, so a larger value gives a slower turn.
    /// </summary>
    [Tooltip("Que tan rapido caroline apuntara a un enemigo automaticamente")]
    public float rotateToEnemySpeed = 0.3f;

    /// <summary>
    /// Layers tested by the line-of-sight raycast in IsInLineOfSight.
    /// </summary>
    public LayerMask whatToHit;

    /// <summary>
    /// Set true by manual turning and by nothing else here. While it is true, NoTransitionUpdate
    /// stops tracking the target.
    /// </summary>
    private bool allowFreeAim = false;
    public bool showAimDebugRay;

    /// <summary>
    /// Step added to or removed from "IdleRotationBlend" per input event, with the result clamped
    /// to 0..1. At 0.025 it takes 40 events to go from 0 to 1.
    /// </summary>
    public float rotationSpeedDelta = 0.025f;

    private float currentCameraAngle;
    private int m_allowManualRotationTweenId = -1;
    private int m_rotateToEnemyTweenId = -1;

    private void OnDestroy()
    {
        // Stops the legs-layer fade and unsubscribes from input before the cached references are
        // cleared.
        TryCancelTween(m_setLayerLeightTweenId);
        m_playerController.UserActionEvent -= ManageInput;

        m_Brain = null;
        m_playerController = null;
        m_anim = null;
        transform = null;
        m_ownGO = null;
        m_weaponBase = null;
        m_cameraTransform = null;
        m_enemiesManager = null;
        m_playerManager = null;
        m_characterData = null;
    }

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
        m_anim = animator;
        transform = m_playerController.transform;
        m_ownGO = m_playerController.gameObject;
        m_weaponBase = m_playerController.GetCurrentWeaponBase();
        m_cameraTransform = m_playerController.GetPlayerCamera();
        m_enemiesManager = m_playerController.GetEnemiesManager();
        m_playerManager = m_playerController.GetPlayerManager();
        m_characterData = m_playerController.m_characterData;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Read again on each enter so a weapon switch since the last visit is picked up.
        m_weaponBase = m_playerController.GetCurrentWeaponBase();

        // Captured once per enter and not updated while in the state. It is the origin of the
        // vertical angle computed in UpdateAimAngle.
        armsPos = transform.position + new Vector3(0, m_weaponBase.AimHeightReference, 0);

        if (m_playerController.m_target == null || m_playerController.m_target.IsDead())
            m_playerController.SetAimTarget(ChooseTarget());

        // Manual turning stays closed until a turn toward a target completes, or until TrackEnemy
        // finds no target.
        m_canUseManualRotation = false;

        SetAllowFreeAim(false);
        // Removing here and adding in PostEnter leaves at most one input subscription per pass
        // through the state.
        m_playerController.UserActionEvent -= ManageInput;

        m_anim.SetFloat("IdleRotationBlend", 0);
        TweenAngle(0);

        TrackEnemy();

        // Clears triggers set before entering so they cannot fire a transition out of this state
        // straight away.
        m_anim.ResetTrigger("Shoot");
        m_anim.ResetTrigger("Reload");
        m_anim.ResetTrigger("EmptyShoot");
        m_anim.ResetTrigger("Backdash");
        m_anim.ResetTrigger("ForceAim");
    }

    public override void OnSLStatePostEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_playerController.UserActionEvent += ManageInput;
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // During manual aiming the vertical aim is eased back to level every frame instead of
        // following a target.
        if (allowFreeAim)
        {
            TweenAngle(0);
            return;
        }

        TrackEnemy();
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Fades the legs layer out over the default 1 s.
        TweenToLayerWeight(0);

        m_playerController.UserActionEvent -= ManageInput;

        // Cancels the pending 0.3 s delayed call so it cannot reopen manual turning after the
        // state has been left.
        if (LeanTween.isTweening(m_allowManualRotationTweenId))
            LeanTween.cancel(m_allowManualRotationTweenId);
    }

    void TrackEnemy()
    {
        if (m_playerController.m_target != null)
        {
            RotateTowardsEnemy(m_playerController.m_target.transform);
            UpdateAimAngle(m_playerController.m_target.GetEyesReference());
            return;
        }

        // With no target, manual turning is allowed at once.
        AllowManualRotation();
    }

    void RotateTowardsEnemy(Transform targetTransform)
    {
        // Skips the turn when the positions coincide, since LookRotation would receive a zero
        // vector.
        if (targetTransform.position == transform.position)
            return;

        // Only the yaw of this look rotation is used, so the body turns on Y alone.
        Quaternion look = Quaternion.LookRotation(targetTransform.position - transform.position);
        var euler = look.eulerAngles;

        // A new rotate tween starts only once the previous one has finished. Manual rotation opens
        // 0.3 seconds after a turn completes.
        if (LeanTween.isTweening(m_rotateToEnemyTweenId))
            return;

        // On completion it also sets allowFreeAim back to false, so tracking resumes even if
        // manual input had turned it on meanwhile.
        m_rotateToEnemyTweenId = LeanTween.rotateY(m_ownGO, euler.y, rotateToEnemySpeed).setOnComplete(() =>
        {
            m_allowManualRotationTweenId = LeanTween.delayedCall(0.3f, AllowManualRotation).id;
            SetAllowFreeAim(false);
        }).id;
    }

    void AllowManualRotation()
    {
        m_canUseManualRotation = true;
    }

    void UpdateAimAngle(Transform eyes)
    {

        // Sign of the angle: +1 when the eyes are above the arm point, -1 when they are level or
        // below.
        int side = eyes.transform.position.y > armsPos.y ? 1 : -1;

        // a is the direction to the eyes and b is that direction flattened to arm height, so their
        // dot product is the cosine of the elevation.
        Vector3 a = (eyes.position - armsPos);
        Vector3 g = eyes.position;
        g.y = armsPos.y;
        Vector3 b = g - armsPos;
        a = a.normalized;
        b = b.normalized;
        float dot = Vector3.Dot(a, b);

        // Clamping keeps Acos in its domain if float rounding pushes the dot product just past ±1.
        if (dot > 1)
            dot = 1;
        else if (dot < -1)
            dot = -1;

        float angleInDeg = Mathf.Acos(dot) * Mathf.Rad2Deg * side;

        // Maps ±45° onto ±1. Example: eyes 1 up and 1 across gives dot 0.707, 45°, so 1. Nothing
        // clamps the result, so 90° maps to 2.
        angleInDeg = MapValue(-45, 45, -1, 1, angleInDeg);

        TweenAngle(angleInDeg);
    }

    int verticalAngleTween;
    void TweenAngle(float angle)
    {
        // Eases from the Animator's current value over 0.15 s. Each new target cancels the running
        // ease, so per-frame calls keep chasing the latest angle.
        var current = m_anim.GetFloat("AimAngle");

        if (angle != current)
        {
            if (LeanTween.isTweening(verticalAngleTween))
                LeanTween.cancel(verticalAngleTween);

            verticalAngleTween = LeanTween.value(m_ownGO, current, angle, 0.15f).setOnUpdate((float val) =>
            {
                m_anim.SetFloat("AimAngle", val);
            }).id;
        }
    }

    void RotateUsingAnalogAxis(Vector2 input)
    {
        currentCameraAngle = m_cameraTransform.eulerAngles.y;

        Vector2 inputDir = input;
        // No stick input lets the idle-rotation blend and the legs layer decay.
        if (inputDir == Vector2.zero)
        {
            SetIdleRotationSpeed(-rotationSpeedDelta);
            return;
        }

        SetAllowFreeAim(true);

        // Atan2(x, y) puts 0° on stick-up and 90° on stick-right, and adding the camera yaw makes
        // the heading camera-relative. Example: stick right with camera yaw 30 gives 120.
        float rotation = Mathf.Atan2(inputDir.x, inputDir.y) * Mathf.Rad2Deg + currentCameraAngle;
        // Wraps only headings above 360, for example 350 + 90 = 440 becomes 80. Quaternion.Euler
        // accepts negative angles as they are.
        if (rotation != 0 && (rotation / 360.0f) > 1)
            rotation = rotation % 360;

        Quaternion target = Quaternion.Euler(0f, rotation, 0f);
        // The Slerp fraction is 0.17 × delta time × 30, roughly 0.085 per event at 60 fps.
        Quaternion smoothRotation = Quaternion.Slerp(transform.rotation, target, turnSmoothTime * Time.deltaTime * 30);

        transform.rotation = smoothRotation;
        SetIdleRotationSpeed(rotationSpeedDelta);
    }

    void RotateUsingDPadAxis(Vector2 inputDir)
    {
        inputDir = inputDir.normalized;
        if (inputDir.x != 0)
        {
            SetAllowFreeAim(true);
            // After normalizing, any y component makes |x| less than 1, so the next check replaces
            // this value. In effect a pure left or right press steps 30° and a diagonal steps 20°
            // (25 × 0.8).
            float rotationAmout = (Mathf.Abs(inputDir.y) == 0 ? 30 : 20) * inputDir.x;

            if (Mathf.Abs(inputDir.x) != 1 && inputDir.x != 0)
                rotationAmout = 25 * Mathf.Sign(inputDir.x) * 0.8f;

            Quaternion newRotation = Quaternion.Euler(0, rotationAmout + transform.rotation.eulerAngles.y, 0);
            // Slerps only part of the way toward that step, using the fraction 0.17 × delta time ×
            // 50.
            Quaternion smoothRotation = Quaternion.Slerp(transform.rotation, newRotation, turnSmoothTime * Time.deltaTime * 50);
            transform.rotation = smoothRotation;

            SetIdleRotationSpeed(rotationSpeedDelta);
            return;
        }
        SetIdleRotationSpeed(-rotationSpeedDelta);
    }

    void SetIdleRotationSpeed(float delta)
    {
        // Clamps the blend to 0..1. Example: 0.99 + 0.025 gives 1. The legs layer weight then
        // copies the blend.
        m_anim.SetFloat("IdleRotationBlend", Mathf.Min(Mathf.Max(m_anim.GetFloat("IdleRotationBlend") + delta, 0), 1));
        m_anim.SetLayerWeight(m_anim.GetLayerIndex("LegsLayer"), m_anim.GetFloat("IdleRotationBlend"));
    }

    void SetAllowFreeAim(bool allow)
    {
        // Cancels the rotate-to-enemy tween so it does not fight manual input.
        if (allow)
            TryCancelTween(m_rotateToEnemyTweenId);
        allowFreeAim = allow;
    }

    /// <summary>
    /// Returns the nearest enemy within EnemyDetectionRange that passes the line-of-sight test. It
    /// returns null if the manager is missing, there are no enemies, or none qualify.
    /// </summary>
    EnemyBrain ChooseTarget()
    {
        if (m_enemiesManager == null)
        {
            Debug.Log("enemies manager null...");
            return null;
        }

        var enemies = m_enemiesManager.GetActiveEnemies();

        if (enemies == null || enemies.Count <= 0)
            return null;

        int closestEnemyIndex = -1;
        var currenMaxDist = m_characterData.EnemyDetectionRange;

        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] == null)
                Debug.Log("enemigo nulo!");

            if (enemies[i].transform == null)
                Debug.Log("transform nulo!");

            var newDist = Vector3.Distance(transform.position, enemies[i].transform.position);

            // Because the limit shrinks to each accepted distance, only a closer or equally close
            // enemy can replace the current pick. A later enemy at the same distance wins.
            if (newDist <= currenMaxDist && IsInLineOfSight(enemies[i]))
            {
                currenMaxDist = newDist;
                closestEnemyIndex = i;
            }
        }

        if (closestEnemyIndex == -1)
        {
            Debug.Log("no close enemies founded");
            return null;
        }

        return enemies[closestEnemyIndex];
    }

    /// <summary>
    /// Casts from the camera track point to the enemy's eyes, or to its root if it has no detect
    /// component. A first hit that is not tagged "Enemy" blocks the view, and no hit at all counts
    /// as visible.
    /// </summary>
    bool IsInLineOfSight(EnemyBrain enemyBrain)
    {
        var colliderdetect = enemyBrain.GetNPCColliderDetectEnemy();

        Vector3 eyePos;

        if (colliderdetect != null)
        {
            // A detect component without an eyes transform is treated as not visible.
            if (colliderdetect.EyesPosition == null)
            {
                Debug.LogWarning("can't find enemy eyes, please make sure they're assigned");
                return false;
            }
            eyePos = colliderdetect.EyesPosition.position;
        }
        else
        {
            eyePos = enemyBrain.transform.position;
        }

        Vector3 playerCameraPos = m_playerController.GetCameraTrackPointReference().position;

        var directionFromCharToEnemy = (eyePos - playerCameraPos).normalized;
        float distanceBetweenCharAndEnemy = (eyePos - playerCameraPos).magnitude;

        if (showAimDebugRay)
            Debug.DrawRay(playerCameraPos, (eyePos - playerCameraPos).normalized * distanceBetweenCharAndEnemy, Color.red, distanceBetweenCharAndEnemy);

        RaycastHit hit;
        // The direction is normalized, so its magnitude is 1 and the cast length equals the full
        // distance to the eyes.
        if (Physics.Raycast(playerCameraPos, directionFromCharToEnemy, out hit, directionFromCharToEnemy.magnitude * distanceBetweenCharAndEnemy, whatToHit))
        {
            if (!hit.transform.CompareTag("Enemy"))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Each action is tested independently. Axis payloads are cast to Vector2 and the run payload
    /// to Tuple&lt;bool, bool&gt;, whose Item2 flags a dash.
    /// </summary>
    public void ManageInput(UserInputManager.UserAction action, object payload)
    {
        if (m_canUseManualRotation && action == UserInputManager.UserAction.LeftAxisMove)
        {
            Vector2 inputAxis = (Vector2)payload;
            RotateUsingAnalogAxis(inputAxis);
        }

        if (m_canUseManualRotation && action == UserInputManager.UserAction.DPADMove)
        {
            Vector2 inputAxis = (Vector2)payload;
            RotateUsingDPadAxis(inputAxis);
        }

        if (action == UserInputManager.UserAction.ReloadButton)
        {
            if (m_weaponBase.CanReload())
                m_anim.SetTrigger("Reload");
        }

        if (action == UserInputManager.UserAction.StartRunButton)
        {
            var isDashing = ((System.Tuple<bool, bool>)payload).Item2;

            if (isDashing)
                m_anim.SetTrigger("Backdash");
        }

        if (action == UserInputManager.UserAction.ShootButton)
        {
            // Shooting outside a light zone only raises the shadow message and sets no trigger.
            if (!m_playerManager.IsInLightZone())
            {
                m_playerController.triggerShootInShadowsMessage?.Invoke();
                return;
            }

            // The weapon type is written before the trigger so the shoot animation matches the
            // current weapon.
            m_anim.SetFloat("WeaponType", m_weaponBase.GetWeaponAnimatorFloat());
            // The crowbar always fires Shoot. Other weapons reload if they cannot shoot but can
            // reload, and otherwise play the empty shot.
            if (m_weaponBase.CanShoot() || m_weaponBase.weaponType == WeaponType.Crowbar)
            {
                m_anim.SetTrigger("Shoot");
            }
            else if (m_weaponBase.CanReload())
            {
                m_anim.SetTrigger("Reload");
            }
            else
            {
                m_anim.SetTrigger("EmptyShoot");
            }
        }
    }

    private int m_setLayerLeightTweenId;
    private float startLayerWeight;

    private void TweenToLayerWeight(float targetWeight, float blendTime = 1f)
    {
        // Starts from the legs layer's present weight, so an interrupted fade continues smoothly.
        startLayerWeight = m_anim.GetLayerWeight(m_anim.GetLayerIndex("LegsLayer"));

        TryCancelTween(m_setLayerLeightTweenId);
        m_setLayerLeightTweenId = LeanTween.value(animGameObject, startLayerWeight, targetWeight, blendTime).setOnUpdate(SetLegsLayerWeight).id;
    }

    private GameObject animGameObject
    {
        get
        {
            // Unity's overloaded == is true for a destroyed object, so this returns null once the
            // behaviour is gone.
            if (this == null) return null;
            return m_anim.gameObject;
        }
    }

    private void TryCancelTween(int tweenId)
    {
        if (LeanTween.isTweening(tweenId))
            LeanTween.cancel(tweenId);
    }

    void SetLegsLayerWeight(float value)
    {
        m_anim.SetLayerWeight(m_anim.GetLayerIndex("LegsLayer"), value);
    }

    private Vector3 armsPos;
    private bool m_canUseManualRotation;

    /// <summary>
    /// Linear remap from a0..a1 to b0..b1. Example: (-45, 45, -1, 1, 22.5) gives 0.5.
    /// </summary>
    public float MapValue(float a0, float a1, float b0, float b1, float a)
    {
        return b0 + (b1 - b0) * ((a - a0) / (a1 - a0));
    }
}
