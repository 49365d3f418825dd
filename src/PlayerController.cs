/*
 * Central component of the player character, tying together the animator, movement, weapon,
 * lantern, face, cloth and camera-shake requests. SetupController must run before EnableMovement
 * and before distance tracking in Update, both of which check isSet. Health and lantern state live
 * in CharacterData, which writes straight through to the save data supplied by the movement
 * manager. Damage enters through ReceiveDamage, is applied by the gameplay scene manager, and may
 * end in playerDeathEvent. A static instance backs SetPosition and ResetAnimation.
 */
using UnityEngine;
using System;
using TS.Items;
using UnityEngine.Events;

using Cinemachine;

public class PlayerController : MonoBehaviour
{
    public bool isSet;
    public GameObject playerMeshRoot;
    
    /// <summary>
    /// Set by the most recent Awake and cleared on destroy; the static helpers do nothing while it
    /// is null.
    /// </summary>
    private static PlayerController instance;

    public EnemyBrain m_target;

    /// <summary>
    /// Null until the first Update after setup, which only records the starting position.
    /// </summary>
    private Vector3? lastPlayerPosition;
    
    public CarolineSkinSwitcher skinChanger;

    private Transform m_playerCamera;

    [SerializeField]
    private PlayerMovement m_moveBehaviour;

    [SerializeField]
    private FaceExpressionController m_faceController;

    [SerializeField]
    private Animator m_anim;

    private Rigidbody m_rigidbody;
    private CapsuleCollider m_capsuleCollider;

    // MANAGERS
    private PlayerMovementManager m_playerManager;
    private UserInputManager m_userInputManager;
    private UserDataManager m_userDataManager;
    private EnemiesManager m_enemiesManager;
    private GlobalSFXManager m_sfxManager;

    // REFERENCES
    [SerializeField]
    private Transform m_cameraTrackPointReference;

    /// <summary>
    /// Rebuilt on each InitializeStates call, replacing the previous array.
    /// </summary>
    private SceneLinkedSMB<PlayerController>[] m_sceneLinkedSMBArray;

    // PLAYER SWITCH EVENTS
    public Action<UserInputManager.UserAction, object> UserActionEvent;

    // Weapon
    public PlayerWeaponBehaviour weaponBehaviour;

    private string m_currentAmmoId;

    public Action<float> playerDeathEvent;

    public enum BehaviourEvents
    {
        Rest,
        StartMoving,
        GotHit,
        Aim,
        HitRecover,
        Die,
        Reload
    }

    public AnimatorOverrideController m_animatorOverride;
    public bool AnimatorOverrideEditOnEditorPlay;

    [SerializeField]
    private AnimationOverrides HealthLocomotionOverrides;
    public GameObject PlayerMesh;

    public Action triggerShootInShadowsMessage;
    public Action OnDeadByShadowsEvent;

    public Action OnHitEvent;

    public Action OnGrabRelease;

    public float invulnerabilityTimeAfterHit = 1.0f;

    public bool isInvulnerable;

    private AttackData currentAttackData;

    public GrabbedButtonHint grabbedHint;
    
    public PlayerAnimationEventsProxy playerAnimationEventsProxy;

    public ArmsAnimations armsAnimations;

    [SerializeField]
    LanternSwitcher lanternController;
    [Header("Cloth")]
    public Cloth blouse;
    public Cloth blouseB;

    public BlouseFixer blouseFixer;
    
    /// <summary>
    /// Health and the two lantern flags read and write the PlayerSaveData object directly, so
    /// changes here change that object; the thresholds and limits are read-only values from scene
    /// data.
    /// </summary>
    public class CharacterData {
        
        // DATA---------------------------------------
        private SceneDataSO.MainPlayerData m_playerData;
        private PlayerSaveData m_playerSaveData;

        public CharacterData(SceneDataSO.MainPlayerData data, PlayerSaveData playerSaveData)
        {
            m_playerData = data;
            m_playerSaveData = playerSaveData;
        }

        public float CurrentHealth { get => m_playerSaveData.Health; set => m_playerSaveData.Health = value; }
        public bool adquiredLantern { get => m_playerSaveData.adquiredLantern; set => m_playerSaveData.adquiredLantern = value; }
        public bool lanternState { get => m_playerSaveData.lanternState; set => m_playerSaveData.lanternState = value; }

        public float InitialHealth { get => m_playerData.initialHealth; }
        public float MaximumHealth { get => m_playerData.maximumHealth; }

        public float HealthThresholdCautionPercentage { get => m_playerData.healthThresholdCautionPercentage; }
        public float HealthThresholdDangerPercentage { get => m_playerData.healthThresholdDangerPercentage; }
        public float EnemyDetectionRange { get => m_playerData.EnemyDetectionRange; }
    }

    [HideInInspector]
    public CharacterData m_characterData;

    [HideInInspector]
    public GameplaySceneManager m_gameplaySceneManager;
    
    public float timeDelayForDeathByGrab = 5f;
    
    private void OnDestroy()
    {
        playerMeshRoot = null;
		instance = null;
		m_target = null;
		lastPlayerPosition = null;
		skinChanger = null;
		m_playerCamera = null;
		m_moveBehaviour = null;
		m_faceController = null;
		m_anim = null;
		m_rigidbody = null;
		m_capsuleCollider = null;
        m_playerManager = null;
		m_userInputManager = null;
		m_userDataManager = null;
		m_enemiesManager = null;
		m_sfxManager = null;
		m_cameraTrackPointReference = null;
		m_sceneLinkedSMBArray = null;
		UserActionEvent = null;
        weaponBehaviour = null;
        m_currentAmmoId = null;
        playerDeathEvent = null;
        m_animatorOverride = null;
		HealthLocomotionOverrides = null;
		PlayerMesh = null;
		triggerShootInShadowsMessage = null;
		OnDeadByShadowsEvent = null;
		OnHitEvent = null;
		OnGrabRelease = null;
		currentAttackData = null;
		grabbedHint = null;
		playerAnimationEventsProxy = null;
		armsAnimations = null;
		lanternController = null;
		blouse = null;
		blouseB = null;
		blouseFixer = null;
        OnDeadByShadowsEvent -= OnDeadByShadow;
    }

    private void Awake()
    {
        instance = this;
        SetupInternalComponents();
    }

    /// <summary>
    /// Each enable turns cloth simulation off, re-links the state machine behaviours to this
    /// controller, and snaps the animator back to its Init state.
    /// </summary>
    private void OnEnable()
    {
        SetClothsState(false);
        InitializeStates();
        ResetStateMachineAnim();
    }
    
    /// <summary>
    /// Play on layer 0 followed by a manual Update applies the Init state within this frame instead
    /// of on the next animator tick.
    /// </summary>
    public void ResetStateMachineAnim()
    {
        if (m_anim != null)
        {
            m_anim.Play("Init", 0);
            m_anim.Update(Time.deltaTime);
        }
    }
    
    /// <summary>
    /// Order matters here. m_playerManager is assigned before CharacterData is built, because
    /// m_playerSavedData reads from it. The override controller is pushed to the animator before
    /// UpdateAnimations edits it. The interface argument must be a GameplaySceneManager, or the
    /// cast throws.
    /// </summary>
    public void SetupController(PlayerMovementManager playerManager, EnemiesManager enemiesManager, UserInputManager userInputManager, Transform cameraPosition, UserDataManager userDataManager, GlobalSFXManager sfxManager, IGameplaySceneManager gameplaySceneManager)
    {
        m_playerManager = playerManager;
        m_enemiesManager = enemiesManager;
        m_userInputManager = userInputManager;
        m_userDataManager = userDataManager;
        m_playerCamera = cameraPosition;
        m_sfxManager = sfxManager;
        animatorOverride = m_animatorOverride;
        m_characterData = new CharacterData(gameplaySceneManager.GetSceneData().mainPlayerData, m_playerSavedData);
        m_gameplaySceneManager = (GameplaySceneManager)gameplaySceneManager;
        UpdateAnimations();
        PlayerMesh.transform.GetComponent<PlayerStepsReceiver>().Setup(m_sfxManager);
        lanternController.SetLanternMesh(m_characterData.adquiredLantern);
        lanternController.SetLightsStates(m_characterData.lanternState);

        OnDeadByShadowsEvent += OnDeadByShadow;

        InitializeStates();

        isSet = true;
        
        skinChanger.EnableSkin(userDataManager.GetCurrentSkin());
    }
    
    /// <summary>
    /// Fetched from the movement manager on every access rather than cached.
    /// </summary>
    private PlayerSaveData m_playerSavedData { get => m_playerManager.GetSavePlayerData(); }

    /// <summary>
    /// Movement is added to the gameplay total only once it passes 0.1 units from the last recorded
    /// position, so small steps build up. For example, at 0.04 units per frame, the third frame
    /// measures 0.12, which is added whole before the baseline moves.
    /// </summary>
    public void Update()
    {
        if (isSet)
        {
             // Track Player Movement
             if (!lastPlayerPosition.HasValue) {
                 lastPlayerPosition = transform.position;
                 return;
             }

             // 10 centimeters threshold
             float distanceMoved = Vector3.Distance(transform.position, lastPlayerPosition.Value);
             if (distanceMoved > 0.1f) {
                 lastPlayerPosition = transform.position;
                 m_userDataManager.GetActualGameplayData().accumulatedDistance += distanceMoved;
             }
        }
    }

    /// <summary>
    /// Setting this also assigns the controller to the animator, so the animator is updated by
    /// assignment alone.
    /// </summary>
    private AnimatorOverrideController animatorOverride
    {
        get
        {
            return m_animatorOverride;
        }
        set
        {
            m_animatorOverride = value;
            m_anim.runtimeAnimatorController = animatorOverride;
        }
    }

    /// <summary>
    /// Runs in Awake and relies on the serialized face controller and animator; the weapon
    /// behaviour is found in the child objects and is set up at once.
    /// </summary>
    private void SetupInternalComponents()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        m_capsuleCollider = GetComponent<CapsuleCollider>();
        
        weaponBehaviour = GetComponentInChildren<PlayerWeaponBehaviour>();
        
        weaponBehaviour.InitialSetup();
        m_faceController.Setup(this, m_anim);
        animatorOverride = m_animatorOverride;
    }

    public void ChangeFace(FaceExpressionController.CarolinExpressions expression)
    {
        m_faceController.ChangeExpression(expression);
    }

    protected void InitializeStates()
    {
        // Important to pass this instance in order for Player variables can be read on SceneLinkedSMB'behaviours
        m_sceneLinkedSMBArray = SceneLinkedSMB<PlayerController>.Initialise(m_anim, this);
    }

    public Vector3 GetCameraTargetPos()
    {
        return m_cameraTrackPointReference.position;
    }

    internal float GetCurrentHealth()
    {
        return m_characterData.CurrentHealth;
    }

    public Transform GetCameraTrackPointReference()
    {
        return m_cameraTrackPointReference;
    }

    public UserInputManager GetUserInputManager()
    {
        return m_userInputManager;
    }

    public Transform GetPlayerCamera()
    {
        return m_playerCamera;
    }

    public PlayerMovementManager GetPlayerManager()
    {
        return m_playerManager;
    }

    public EnemiesManager GetEnemiesManager()
    {
        return m_enemiesManager;
    }

    public Animator GetAnimator()
    {
        return m_anim;
    }

    public void EnableEnemyDetection(EnemiesManager enemiesManager)
    {
        m_enemiesManager = enemiesManager;
    }

    /// <summary>
    /// Refuses to run before SetupController. Each call adds another input subscription, so calling
    /// it twice delivers every input twice.
    /// </summary>
    public void EnableMovement(UserInputManager userInputManager, Transform cameraPosition)
    {
        if(!isSet)
        {
            Debug.Log("Controller not set, please run SetupController first");
            return;
        }
        m_userInputManager = userInputManager;
        m_playerCamera = cameraPosition;

        m_moveBehaviour.EnableMovement(true);

        m_userInputManager.UserActionEvent += OnUserInputReceived;
    }

    /// <summary>
    /// Pausing freezes the animator, blocks damage and drops the input subscription. Unpausing
    /// restores speed and vulnerability but does not resubscribe input; that needs EnableMovement.
    /// </summary>
    public void PausePlayer(bool pause = true)
    {
        if (pause)
        {
            SetInvulnerability(true);
            m_anim.speed = 0;
            m_userInputManager.UserActionEvent -= OnUserInputReceived;
        }
        else
        {
            SetInvulnerability(false);
            m_anim.speed = 1;
        }
        m_moveBehaviour.PausePlayer(pause);
    }
    
    public void DisableMovement()
    {
        m_userInputManager.UserActionEvent -= OnUserInputReceived;
        m_moveBehaviour.DisableMovement();
    }

    public void SpawnPlayerOnPosition(Vector3 spawnPosition, Quaternion rotation)
    {
        transform.position = spawnPosition;
        transform.rotation = rotation;
    }

    /// <summary>
    /// Relays each input to whatever listens on UserActionEvent.
    /// </summary>
    public void OnUserInputReceived(UserInputManager.UserAction action, object payload)
    {
        UserActionEvent?.Invoke(action, payload);
    }

    /// <summary>
    /// Same as the overload below, with the kill result discarded.
    /// </summary>
    public void ReceiveDamage(AttackData attackData)
    {
        ReceiveDamage(attackData, out bool rWasKilled);
    }
    
    /// <summary>
    /// Editor context-menu action that subtracts 30 from health directly, bypassing the gameplay
    /// scene manager, and then refreshes the wounded animations.
    /// </summary>
    [ContextMenu("DoDamage")]
    private void DoDamageToCaroline()
    {
        m_characterData.CurrentHealth -= 30f;
        UpdateAnimations();
    }

    private bool GodModeStatus
    {
        get => GameplaySceneManager.GodModeStatus;
    }
    
    /// <summary>
    /// Guards run in order: god mode, already dead, then invulnerability, which grab attacks
    /// ignore. A hit that passes sets invulnerability, which is not cleared here; the damage is
    /// truncated to an int and negated, so 12.7 becomes -12. A kill by grab reports the death with
    /// timeDelayForDeathByGrab, and any other kill with zero. OnHitEvent fires for every hit that
    /// passes the guards, including a kill.
    /// </summary>
    public void ReceiveDamage(AttackData attackData, out bool wasKilled)
    {
        wasKilled = false;
        if (GodModeStatus) {
             return;
        }
        
        if (m_characterData.CurrentHealth <= 0)
        {
            return;
        }

        if (isInvulnerable && !attackData.isGrabAttack)
        {
            Debug.Log("nope, is invulnerable");
            return;
        }
        
        isInvulnerable = true;
        
        if (m_characterData.CurrentHealth > 0.0f)
        {
            currentAttackData = attackData;
            // Check and trigger appropriate behaviours for each stat
            m_gameplaySceneManager.UpdateMainPlayerHealth(-(int)attackData.Damage);
            if (m_characterData.CurrentHealth <= 0) {
                wasKilled = true;
                if (attackData.isGrabAttack) {
                    OnPlayerDeath(timeDelayForDeathByGrab);
                }
                else {
                    OnPlayerDeath(0f);
                }
            }
        }
        
        OnHitEvent?.Invoke();
    }
    
    /// <summary>
    /// The tween moves the rigidbody's object by the impulse over one second with an ease-out curve
    /// and clears invulnerability when it completes. Damage is applied immediately, while the tween
    /// runs.
    /// </summary>
    public void ReceiveDamageWithImpulse(AttackData attackData, Vector3 impulse, out bool wasKilled)
    {
        LeanTween.move(GetRigidbody().gameObject, GetRigidbody().gameObject.transform.position + impulse, 1.0f).setEase(LeanTweenType.easeOutQuad).setOnComplete(delegate ()
        {
            SetInvulnerability(false);
        });;
        ReceiveDamage(attackData, out wasKilled);
    }

    public GrabbedButtonHint GetGrabbedHint()
    {
        return grabbedHint;
    }

    /// <summary>
    /// Drives the animator's GrabEnemyIndex float parameter.
    /// </summary>
    public void UpdateGrabbingEnemyIndex(float newIndex)
    {
        m_anim.SetFloat("GrabEnemyIndex", newIndex);
    }

    public AttackData GetCurrentAttackData()
    {
        return currentAttackData;
    }

    public void ResetAttackData()
    {
        currentAttackData = null;
    }
    
    private void OnDeadByShadow()
    {
        m_anim.SetTrigger("ShadowsDead");
    }
    
    public bool IsInLightZone()
    {
        return m_moveBehaviour.isInLightZone;
    }

    /// <summary>
    /// The limit is the danger percentage times the maximum, and both it and the health are
    /// truncated to int before comparing. With 0.25 and 100 the limit is 25, so a health of 25.8
    /// becomes 25 and counts as wounded.
    /// </summary>
    public bool IsWounded()
    {
        float limit = m_characterData.HealthThresholdDangerPercentage * m_characterData.MaximumHealth;
        if ((int)m_characterData.CurrentHealth <= (int)limit) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// After toggling the mesh, the arms layer and state machine are refreshed so the animator
    /// matches the visible state.
    /// </summary>
    public void ShowMesh(bool b)
    {
        playerMeshRoot.SetActive(b);
        
        UpdateWeaponAnim();
        ResetStateMachineAnim();
        
        weaponBehaviour.ShowMesh(b);
    }

    /// <summary>
    /// The lantern is changed only if it has been acquired: equipping the weapon with ID "Lighter"
    /// turns it off, and any other equip, or an unequip, turns it on, playing the switch sound each
    /// time.
    /// </summary>
    public void EquipWeapon(bool equip, GameObject currentWeapon, WeaponHelper wHelper)
    {
        weaponBehaviour.SetWeapon(equip, currentWeapon, wHelper, m_anim);
        
        UpdateWeaponAnim();

        m_anim.SetTrigger("ForceAim");

        if(!m_characterData.adquiredLantern)
            return;
        
        if (equip && wHelper.WeaponID == "Lighter")
        {
            SetLanternStatus(false);
            return;
        }

        SetLanternStatus(true);
    }
    
    /// <summary>
    /// Weight 1 enables the arms layer when a weapon is held; UpdateArmsAnims then swaps in the
    /// clips for that weapon.
    /// </summary>
    public void UpdateWeaponAnim()
    {
        if (GetCurrentWeaponBase())
        {
            m_anim.SetLayerWeight(m_anim.GetLayerIndex("ArmsLayer"), 1f);
        }
        else
        {
            m_anim.SetLayerWeight(m_anim.GetLayerIndex("ArmsLayer"), 0f);
        }
        
        UpdateArmsAnims();
    }
    
    public WeaponBase GetCurrentWeaponBase()
    {
        return weaponBehaviour.GetCurrentWeapon();
    }
    
    /// <summary>
    /// Zeroes health and sets the Dead animator flag directly, without raising playerDeathEvent; it
    /// does nothing if health is already zero or below.
    /// </summary>
    public void ForcePlayerDeath()
    {
        if (m_characterData.CurrentHealth > 0.0f)
        {
            m_characterData.CurrentHealth = 0f;
            m_anim.SetBool("Dead", true);
        }
    }

    /// <summary>
    /// Cloth simulation is switched off before listeners receive the death delay.
    /// </summary>
    private void OnPlayerDeath(float deathDelay)
    {
        SetClothsState(false);
        playerDeathEvent?.Invoke(deathDelay);
    }
    
    public GlobalSFXManager GetSFXManager()
    {
        return m_sfxManager;
    }

    [ContextMenu("UpdateAnimations")]
    public void UpdateAnimations()
    {
        UpdateLocomotionAnims();
        UpdateArmsAnims();
    }

    /// <summary>
    /// Each override is keyed by its original clip's name. While wounded, the override clip
    /// replaces it; otherwise the original is restored. Writes happen only when the value differs,
    /// and a wounded entry with no override clip keeps its current clip.
    /// </summary>
    private void UpdateLocomotionAnims()
    {
        bool isWounded = IsWounded();
        //on the list of overrides
        foreach(AnimationLink animData in HealthLocomotionOverrides.Overrides)
        {
            if(animData != null && animData.originalClip != null)
            {
                var name = animData.originalClip.name;
                if (isWounded)
                {
                    if (animData.overrideClip != null && animData.overrideClip != m_animatorOverride[name])
                    {
                        m_animatorOverride[name] = animData.overrideClip;
                    }
                }
                else if(animData.originalClip != null && animData.originalClip != m_animatorOverride[name])
                {
                    m_animatorOverride[name] = animData.originalClip;
                }
            }
        }
    }

    public bool OnLocomotionState()
    {
        return m_anim.GetBool("OnLocomotion");
    }
    
    public void SetInvulnerability(bool value)
    {
        isInvulnerable = value;
    }
    
    private void UpdateArmsAnims()
    {
        // Without arms data, the layer weight set by UpdateWeaponAnim is left as it is.
        if(armsAnimations == null) //happens on in-game data setup
        {
            Debug.LogWarning("No arms animations detected");
            return;
        }

        WeaponBase currentWeapon = GetCurrentWeaponBase();
        if (currentWeapon == null)
        {
            m_anim.SetLayerWeight(m_anim.GetLayerIndex("ArmsLayer"), 0f);
            return;
        }
        
        // For each arms clip, only links matching the held weapon's type apply, and the mid-health
        // or full-health clip is picked by IsWounded.
        foreach(ArmsWithWeaponsAnimationLink animData in armsAnimations.animationOverrides)
        {
            string name = animData.OriginalClip.name;
            bool isWounded = IsWounded();
            foreach(WeaponAnimationLink wAnim in animData.ArmsAnimations)
            {
                if(wAnim.Weapon == currentWeapon.weaponType)
                {
                    if (isWounded)
                    {
                        if (animData.OriginalClip != null && wAnim.MidHealthClip != m_animatorOverride[name])
                        {
                            m_animatorOverride[name] = wAnim.MidHealthClip;
                        }
                    }
                    else if(animData.OriginalClip != null && m_animatorOverride[name] != wAnim.FullHealthClip)
                    {
                        m_animatorOverride[name] = wAnim.FullHealthClip;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A new snapshot of the current health and lantern flags.
    /// </summary>
    public PlayerSaveData GenerateSaveData()
    {
        return new PlayerSaveData(m_characterData.CurrentHealth, m_characterData.adquiredLantern, m_characterData.lanternState);
    }
    
    public void ObtainLantern(bool value)
    {
        m_characterData.adquiredLantern = value;
        lanternController.SetLanternMesh(value);
    }

    public bool GetLanternStatus()
    {
        return m_characterData.adquiredLantern;
    }

    /// <summary>
    /// A failure to play the switch sound is caught and logged, and the lantern state is still
    /// stored and applied.
    /// </summary>
    public void SetLanternStatus(bool value)
    {
        try
        {
            SFXManagerProxy.Instance.PlaySFXWithLocation("LanternSwitch", gameObject, 1f, false, 1f, null);
        }
        catch (Exception)
        {
            Debug.LogError("cant set lanter switch");
        }
        
        m_characterData.lanternState = value;
        lanternController.SetLightsStates(value);
    }

    /// <summary>
    /// Does nothing until the lantern has been acquired.
    /// </summary>
    public void SwitchLantern()
    {
        if (m_characterData.adquiredLantern)
        {
            m_characterData.lanternState = !m_characterData.lanternState;
            SetLanternStatus(m_characterData.lanternState);
        }
    }
    
    /// <summary>
    /// Each cloth part is optional and skipped when it is not assigned.
    /// </summary>
    public void SetClothsState(bool enabled)
    {
        if (blouse != null)
        {
            blouse.enabled = enabled;
        }

        if (blouseB != null)
        {
            blouseB.enabled = enabled;
        }

        if (blouseFixer != null)
        {
            blouseFixer.enabled = enabled;
        }
    }

    public Rigidbody GetRigidbody()
    {
        return m_rigidbody;
    }

    public PlayerMovement GetPlayerMovement()
    {
        return m_moveBehaviour;
    }
    
    public FaceExpressionController GetFaceExpressionController()
    {
        return m_faceController;
    }

    #region DebugMethods

    [ContextMenu("GetLantern")]
    public void GetLantern()
    {
        ObtainLantern(true);
    }

    #endregion

    public void RequestCameraShake()
    {
        m_playerManager.RequestCameraShake();
    }

    public void RequestCameraShake(GameplayCameraManager.TypeOfShake typeOfShake)
    {
        m_playerManager.RequestCameraShake(typeOfShake, transform);
    }
    
    /// <summary>
    /// Only stored and returned here; SetMakingSound and IsMakingSound are its only accessors.
    /// </summary>
    private bool isMakingSound;

    public void SetMakingSound(bool value)
    {
	    isMakingSound = value;
    }

    public bool IsMakingSound()
    {
	    return isMakingSound;
    }

    /// <summary>
    /// Does nothing when no instance exists or its movement manager is not set.
    /// </summary>
    public static void SetPosition(Transform targetPosition)
    {
        if (instance != null)
        {
            var manager = instance.GetPlayerManager();
            if (manager != null)
            {
                manager.SetPlayerPosition(targetPosition);
            }
        } 
    }

    public static void ResetAnimation()
    {
        if (instance != null)
        {
            instance.ResetStateMachineAnim();
        }
    }

    /// <summary>
    /// Calling it with no argument clears the aim target.
    /// </summary>
    public void SetAimTarget(EnemyBrain reff = null)
    {
        m_target = reff;
    }
}
