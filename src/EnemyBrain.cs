/*
 * Drives one enemy: Awake gathers its agent, animator, rigidbody and stats, and EnemyTurnOn (from
 * Start, OnEnable or the manager's ready signal) wraps the animator in an override controller,
 * links the scene state machine behaviours and drops null patrol points. Hits enter through
 * ReceiveDamage, which plays a sound, swaps in a hit clip chosen by weapon and facing, applies
 * distance-scaled damage and fires an animator trigger. LeanTween tweens write currentSpeed, and
 * Update copies it to the animator "Speed" parameter and, times speedMultiplier, to the agent.
 * Pause and UnPause freeze the agent, tween, linked behaviours and animator speed together.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

public class EnemyBrain : MonoBehaviour, WeaponOwnerInterface
{
    /// <summary>
    /// Raised by InformCombatStarted and InformCombatEnded with this brain as the argument;
    /// OnDestroy clears both.
    /// </summary>
    public System.Action<EnemyBrain> OnCombatStarted;
    public System.Action<EnemyBrain> OnCombatEnded;
    /// <summary>
    /// Null entries are removed by VerifyPatrolPoints on each turn-on, so GetPatrolPoints returns
    /// only the surviving points.
    /// </summary>
    [SerializeField] private List<PatrolPoint> patrolPoints;

    public enum TypeOfPatrol
    {
        Circular,
        BackAndForth
    }
    public TypeOfPatrol typeOfPatrol;
    [SerializeField] CinemachineVirtualCamera m_finisherCamera;
    /// <summary>
    /// Set once, in Update, when the animator reports isInitialized; until then SetStartState only
    /// stores the hash in m_AnimInitStartState.
    /// </summary>
    bool m_animatorInitialized;
    protected int m_AnimInitStartState;
    protected GameObject m_ownGO;
    protected SceneDataSO sceneData;
    protected UserDataManager userDataManager;
    protected IGameplaySceneManager sceneManager;
    protected PlayerMovementManager playerManager;
    protected EnemiesManager m_enemiesManager;
    protected SingleSceneEnemyManager m_singleSceneEnemyManager;
    Rigidbody m_rigidbody;
    protected NavMeshAgent m_navMeshAgent;
    EnemyDetection m_enemyDetection;
    HumanoidEnemyMove m_enemyMove;
    protected AnimatorOverrideController m_animatorOverride;
    /// <summary>
    /// Filled by StateMachineStart and cleared in OnDisable, so PauseStateMachineBehaviours does
    /// nothing between a disable and the next turn-on.
    /// </summary>
    SceneLinkedSMB<EnemyBrain>[] m_sceneLinkedSMBArray;

    [Tooltip("La animacion que se encuentra asignada en el estado Hit en el animator")]
    public AnimationClip defaultHitAnimationClip;

    public EnemyReactionsToDamageSO enemyReactions;
    protected AttackData m_currentAttackReceived;
    protected NPCColliderDetectEnemy m_NPCColliderDetectEnemy;

    public string enemyUID;
    public float currentSpeed;
    private bool isEnemyPaused;

    #region multiattacksFraggle
    public FireWeaponBehaviour meleeAttackBase;
    public FireWeaponBehaviour rangeAttackBase;
    private bool m_componentsBuilded;

    [Header("ForcedMultiAttack")]
    public bool forcedMultiAttack;
    public FireWeaponBehaviour[] forcedMeleeAttacksBases;
    #endregion

    #region TempoFix
    bool m_hasBeenTurnOn;
    #endregion

    [HideInInspector]
    public bool isAttacking;
    public bool skipStrongHitWhenDead;

    /// <summary>
    /// Latch for IsForcedCritical, so the low-health forced strong hit fires at most once per
    /// instance.
    /// </summary>
    private bool m_criticalForced;

    #region SFX
    [Header("Receive Hit SFX")]
    public string receiveHitNailerSFXId = "nailer_hit";
    public string receiveHitShotgunSFXId = "shotgun_hit";
    public string receiveHitCrowbarSFXId = "crowbar_hit";
    public string receiveHitElectricStunFXId = "electricstun_hit";
    #endregion

    /// <summary>
    /// When false, SelectHitTrigger returns before touching layer weights or triggers.
    /// </summary>
    [HideInInspector]
    public bool canTriggerHitTrigger = true;

    #region SlowDown

    /// <summary>
    /// walkSpeed and runSpeed are the targets for Walk and Run; each cached value holds the last
    /// value written by its tween callback.
    /// </summary>
    public float beforePauseSpeed = 1f;
    public float walkSpeed = 1f;
    public float runSpeed = 2f;
    public float speedMultiplier = 1f;
    public float cachedWalkSpeed;
    public float cachedRunSpeed;
    public float cachedCustomSpeed;
    public bool allowSlowDown = true;
    /// <summary>
    /// LeanTween id of the current speed tween; -1 before the first one is started.
    /// </summary>
    int moveSpeedTween = -1;
    #endregion

    [Header("Dead variables")]
    [Space(10)]
    public float normalizedDeadTimeSkip = 0.9f;
    /// <summary>
    /// Fraction of startHealth: with 0.3 and startHealth 100, the forced critical triggers once
    /// Health is 30 or less.
    /// </summary>
    [Tooltip("Cuanto porcentaje de vida debe tener para que se aplique el critico")]
    [Range(0f, 1f)]
    public float m_forceCriticalThresholdPercent = 0.3f;

    public System.Action OnSpawnProjectile;
    public string[] triggersToReset;
    public EnemyPlayerDetector enemyPlayerDetector;
    [HideInInspector]
    public bool isPaused;
    /// <summary>
    /// Holds the animator speed from before a pause so UnPause restores it, e.g. 1.5 rather than 1.
    /// </summary>
    float prevAnimSpeed = 1f;
    public System.Action<bool> OnPause;

    /// <summary>
    /// Gate for UpdatePlayerReferencePosition; the full Setup clears it.
    /// </summary>
    public bool shouldUpdate;

    [System.NonSerialized] public bool skipPause;

    private EnemyStats m_internalEnemyStats;

    public Animator m_animatorSM;

    public GameObject deathBloodPuddle;
    public BloodBehaviour blood;

    public bool dontStartMusic;
    /// <summary>
    /// Retries GetComponent on every access while no EnemyStats has been found, and caches the
    /// first one found.
    /// </summary>
    public EnemyStats m_enemyStats
    {
        get
        {
            if (m_internalEnemyStats == null)
            {
                m_internalEnemyStats = GetComponent<EnemyStats>();
            }
            return m_internalEnemyStats;
        }
    }

    #region Unity Methods

    /// <summary>
    /// Drops every held reference and delegate, and empties the patrol list before releasing it.
    /// </summary>
    public virtual void OnDestroy()
    {
        defaultHitAnimationClip = null;
        enemyReactions = null;
        m_sceneLinkedSMBArray = null;
        m_animatorOverride = null;
        m_enemyMove = null;
        m_enemyDetection = null;
        m_navMeshAgent = null;
        m_rigidbody = null;
        m_singleSceneEnemyManager = null;
        m_enemiesManager = null;
        playerManager = null;
        sceneManager = null;
        userDataManager = null;
        sceneData = null;
        forcedMeleeAttacksBases = null;
        meleeAttackBase = null;
        rangeAttackBase = null;
        m_NPCColliderDetectEnemy = null;
        m_currentAttackReceived = null;

        m_finisherCamera = null;

        enemyPlayerDetector = null;

        m_animatorSM = null;

        m_internalEnemyStats = null;


        OnCombatStarted = null;
        OnCombatEnded = null;
        patrolPoints?.Clear();
        patrolPoints = null;
        m_ownGO = null;
    }

    /// <summary>
    /// Agent speed and currentSpeed start at zero so the enemy stands still until a walk, run or
    /// custom speed tween raises them.
    /// </summary>
    protected virtual void Awake()
    {
        m_ownGO = gameObject;
        m_navMeshAgent = GetComponent<NavMeshAgent>();
        if (m_navMeshAgent != null)
        {
            m_navMeshAgent.speed = 0;
            currentSpeed = 0;
        }
        m_navMeshAgent = GetComponent<NavMeshAgent>();
        // Reading the property caches the EnemyStats reference before the later null checks.
        var enemyStats = m_enemyStats;
        m_enemyMove = GetComponent<HumanoidEnemyMove>();
        // An animator assigned in the inspector is kept; only a missing one is looked up on this
        // object.
        if (m_animatorSM == null)
        {
            m_animatorSM = GetComponent<Animator>();
        }

        m_enemyDetection = GetComponent<EnemyDetection>();
        m_rigidbody = GetComponent<Rigidbody>();
        m_NPCColliderDetectEnemy = GetComponent<NPCColliderDetectEnemy>();

        if (m_enemyStats != null) { m_enemyStats.SetupComponent(enemyUID); }
        if (blood == null) { blood = GetComponentInChildren<BloodBehaviour>(); }
    }

    void BuildComponts()
    {
        if (m_componentsBuilded) { return; }
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so EnemyTurnOn runs twice and must tolerate
    /// repeated calls.
    /// </summary>
    protected virtual void Start()
    {
        EnemyTurnOn();
    }

    protected void OnEnable()
    {
        EnemyTurnOn();
    }
    protected virtual void OnDisable()
    {
        m_sceneLinkedSMBArray = null;
    }

    /// <summary>
    /// The override controller is built before StateMachineStart installs it, and the start state
    /// comes from EnemyStats; before the animator is initialized SetStartState only stores it.
    /// </summary>
    protected virtual void EnemyTurnOn()
    {
        m_animatorOverride = new AnimatorOverrideController(m_animatorSM.runtimeAnimatorController);

        SetupComponents();
        StateMachineStart();
        VerifyPatrolPoints();


        if (m_enemyStats != null)
        {
            SetStartState(m_enemyStats.StartState);
        }

        // Re-applies a pause that was active before the turn-on to the agent and linked
        // behaviours; animator speed is not touched here.
        if (isPaused) { PauseMovement(); PauseStateMachineBehaviours(true); }
    }

    /// <summary>
    /// Turns collisions on (rigidbody non-kinematic) and enables the nav agent.
    /// </summary>
    private void SetupComponents()
    {
        if (m_enemyDetection != null) { m_enemyDetection.Setup(this); }

        DetectCollisions(true);
        TurnNavAgent(true);
    }

    /// <summary>
    /// Builds a new list rather than editing in place, e.g. [A, null, B] becomes [A, B]; destroyed
    /// Unity objects also compare equal to null and are dropped.
    /// </summary>
    void VerifyPatrolPoints()
    {
        List<PatrolPoint> goodPatrolPoints = new List<PatrolPoint>();

        foreach (var patrolPoint in patrolPoints)
        {
            if (patrolPoint != null)
            {
                goodPatrolPoints.Add(patrolPoint);
            }
        }

        patrolPoints = goodPatrolPoints;
    }

    /// <summary>
    /// Saved state wins over the scene's base data; m_enemyStats is used without a null check, so
    /// the EnemyStats component must exist here.
    /// </summary>
    public void ManagerSignal_Initialize(EnemySaveData enemySaveData, SceneDataSO.Enemies enemyBaseData, UserDataManager dataManager)
    {
        userDataManager = dataManager;
        if (enemySaveData != null)
        {
            m_enemyStats.SetData(enemySaveData);
        }
        else
        {
            m_enemyStats.SetDefaultData(enemyBaseData);
        }
    }

    /// <summary>
    /// Inactive enemies are skipped here; their OnEnable performs the turn-on when they activate.
    /// </summary>
    public virtual void ManagerSignal_OnManagerReady()
    {
        if (gameObject.activeInHierarchy)
        {
            EnemyTurnOn();
        }
    }

    /// <summary>
    /// Applies the deferred start state on the first frame the animator reports initialized. The
    /// animator receives the raw currentSpeed while the agent gets it scaled, e.g. run speed 2 with
    /// multiplier 0.5 gives agent speed 1.
    /// </summary>
    private void Update()
    {
        if (!m_animatorInitialized)
        {
            if (m_animatorSM.isInitialized)
            {
                m_animatorInitialized = true;
                SetStartState(m_AnimInitStartState);
            }
        }

        if (m_navMeshAgent != null)
        {
            m_animatorSM.SetFloat("Speed", currentSpeed);
            m_navMeshAgent.speed = currentSpeed * speedMultiplier;
        }
    }

    #endregion

    #region Init Methods

    public void Setup(SingleSceneEnemyManager singleSceneEnemyManager)
    {
        m_singleSceneEnemyManager = singleSceneEnemyManager;
    }

    /// <summary>
    /// Each missing reference is logged but setup continues; movement is zeroed and player tracking
    /// stays off until shouldUpdate is set.
    /// </summary>
    public virtual void Setup(EnemiesManager enemiesManager, PlayerMovementManager player, SceneDataSO data, IGameplaySceneManager sceneMgr, UserDataManager dataManager)
    {
        shouldUpdate = false;
        m_enemiesManager = enemiesManager;
        sceneData = data;
        playerManager = player;
        sceneManager = sceneMgr;
        userDataManager = dataManager;
        if (m_enemiesManager == null)
        {
            Debug.LogError("EnemiesManager esta bugeado!! No setea bien la referencia a enemies manager.");
        }
        if (sceneData == null)
        {
            Debug.LogError("EnemiesManager esta bugeado!! No setea bien la referencia a SceneData.");
        }
        if (playerManager == null)
        {
            Debug.LogError("EnemiesManager esta bugeado!! No setea bien la referencia a playermovementmanager.");
        }
        if (sceneManager == null)
        {
            Debug.LogError("EnemiesManager esta bugeado!! No setea bien la referencia a SceneManager.");
        }
        if (userDataManager == null)
        {
            Debug.LogError("EnemiesManager esta bugeado!! No setea bien la referencia a userDataManager.");
        }

        if (m_navMeshAgent != null)
        {
            m_navMeshAgent.speed = 0f;
            currentSpeed = 0f;
        }
    }

    /// <summary>
    /// The override must be the active controller before Initialise so the linked behaviours belong
    /// to the controller in use.
    /// </summary>
    protected void StateMachineStart()
    {
        m_animatorSM.runtimeAnimatorController = m_animatorOverride;
        m_sceneLinkedSMBArray = SceneLinkedSMB<EnemyBrain>.Initialise(m_animatorSM, this);
    }

    #endregion

    #region Interface Communication Methods
    public void GoToMonsterKillerCamera()
    {
    }

    #endregion

    #region Move Methods

    /// <summary>
    /// Copia la posicion del target en la navMesh
    /// </summary>
    public void UpdatePlayerReferencePosition()
    {
        // Retargets the agent only when tracking is on, the enemy is unpaused, and the agent is on
        // a NavMesh.
        if (shouldUpdate && !isPaused && m_navMeshAgent != null && m_navMeshAgent.isOnNavMesh)
        {
            m_navMeshAgent.SetDestination(playerManager.PlayerReferences().position);
        }
    }

    #endregion

    #region Damage Handling
    /// <summary>
    /// Aplica el fx, 
    /// Sonido
    /// SelectHitAnim.
    /// </summary>
    public virtual void ReceiveDamage(AttackData attackData)
    {
        if (IsDead())
        {
            return;
        }

        PlayReceiveHitSound(attackData);
        if (!attackData.isTrap)
        {
            // Trap hits keep the previous target. Without a target, the distance below is measured
            // to the attacker instead.
            m_enemyStats.UpdateTarget(attackData.Attacker);
        }
        GameObject distanceSource = m_enemyStats.CurrentTarget != null ? m_enemyStats.CurrentTarget : attackData.Attacker;
        float distanceToTarget = Vector3.Distance(distanceSource.transform.position, transform.position);
        m_currentAttackReceived = attackData;
        SelectHitAnim(attackData);
        // Damage comes from the attack data scaled by the distance computed above.
        m_enemyStats.ApplyDamage(attackData.GetDamageByDistance(distanceToTarget));
        UpdateTrophyDeadCount(attackData.isTrap);

        SelectHitTrigger(attackData, distanceToTarget);
        if (m_enemyStats.Health <= 0) { PlayDeadSFX(); }
    }

    /// <summary>
    /// Adds one kill when this hit killed the enemy; a trap kill also unlocks the crucifixion
    /// trophy.
    /// </summary>
    protected void UpdateTrophyDeadCount(bool isTrap)
    {
        if (IsDead())
        {
            userDataManager.SetEnemiesKilled(1);
            if (isTrap)
            {
                TrophyManager.GetInstance().UnlockTrophy(TrophiesSO.TrophyDefinition.CRUCIFIXION_TROPHY);
            }
        }
    }

    /// <summary>
    /// Only one-handed, two-handed and crowbar weapons play a hit sound; any other weapon type is
    /// silent.
    /// </summary>
    protected void PlayReceiveHitSound(AttackData attackData)
    {
        if (attackData.Weapon == WeaponType.OneHanded)
        {
            SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("nailerHit", receiveHitNailerSFXId, m_ownGO);
        }
        else if (attackData.Weapon == WeaponType.TwoHanded)
        {
            SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("shotgunHit", receiveHitShotgunSFXId, m_ownGO);
        }
        else if (attackData.Weapon == WeaponType.Crowbar)
        {
            SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("crowbarHit", receiveHitCrowbarSFXId, m_ownGO);
        }
    }

    /// <summary>
    /// Hace lo necesario para que el enemigo elija el estado de hit y el estado de movimiento si es necesario
    /// </summary>
    /// <param name="attackData"></param>
    public virtual void SelectHitTrigger(AttackData attackData, float distanceToTarget)
    {
        if (!canTriggerHitTrigger) { Debug.Log("cant trigger hit trigger"); return; }

        SetLightHitLayerWeight();

        if ((IsForcedCritical() || attackData.IsStrongHit(distanceToTarget)) && !SkipStrongHit())
        {
            m_animatorSM.SetTrigger("HitStrong");
        }
        else
        {
            if (m_enemyStats.Health > 0)
            {
                m_animatorSM.SetTrigger("Hit");
            }
            else if (m_enemyStats.Health <= 0)
            {
                // A kill while lying or falling uses Dying; from any other state it uses Dead.
                if (IsLyingState())
                {
                    m_animatorSM.SetTrigger("Dying");
                }
                else
                {
                    m_animatorSM.SetTrigger("Dead");
                }
            }
            else
            {
                Debug.Log("select hit trigger - no hit trigger activated", gameObject);
            }
        }

        // This replaces the weight from SetLightHitLayerWeight: layer 1 ends at 0 while attacking
        // and at 1 otherwise.
        if (isAttacking)
        {
            m_animatorSM.SetLayerWeight(1, 0);
        }
        else
        {
            m_animatorSM.SetLayerWeight(1, 1);
        }
    }

    void PlayDeadSFX()
    {
    }

    /// <summary>
    /// True when layer 0's current state has any of the seven lying or falling names.
    /// </summary>
    bool IsLyingState()
    {
        if (!m_animatorSM.GetCurrentAnimatorStateInfo(0).IsName("Lying"))
        {
            if (!m_animatorSM.GetCurrentAnimatorStateInfo(0).IsName("HitFall"))
            {
                if (!m_animatorSM.GetCurrentAnimatorStateInfo(0).IsName("FallPreludeA"))
                {
                    if (!m_animatorSM.GetCurrentAnimatorStateInfo(0).IsName("FallPreludeB"))
                    {
                        if (!m_animatorSM.GetCurrentAnimatorStateInfo(0).IsName("HitGround"))
                        {
                            if (!m_animatorSM.GetCurrentAnimatorStateInfo(0).IsName("FallWait"))
                            {
                                if (!m_animatorSM.GetCurrentAnimatorStateInfo(0).IsName("HitStand"))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
        }

        return true;
    }

    public bool IsForcedCritical()
    {
        if (m_criticalForced) { return false; }

        // The threshold is recomputed from startHealth on each call, so later changes to the
        // percent apply until the latch is set.
        float criticalThreshold = m_forceCriticalThresholdPercent * m_enemyStats.startHealth;
        if (m_enemyStats.Health <= criticalThreshold)
        {
            m_criticalForced = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Layer 1 is almost muted (0.1) during an attack and at full weight otherwise.
    /// </summary>
    protected void SetLightHitLayerWeight()
    {
        if (isAttacking)
        {
            m_animatorSM.SetLayerWeight(1, 0.1f);
            return;
        }

        m_animatorSM.SetLayerWeight(1, 1);
    }

    protected bool SkipStrongHit()
    {
        if (skipStrongHitWhenDead && m_enemyStats.Health <= 0)
        {
            return true;
        }
        return false;
    }

    public AttackData GetCurrentAttack()
    {
        return m_currentAttackReceived;
    }
    #endregion

    #region Animator Methods
    /// <summary>
    /// Calls made before the animator is ready are remembered and played from Update once it
    /// initializes.
    /// </summary>
    public void SetStartState(int stateHash)
    {
        if (!m_animatorInitialized)
        {
            m_AnimInitStartState = stateHash;
            return;
        }
        m_animatorSM.Play(stateHash);
    }

    public int GetCurrentState()
    {
        // Short-name hash of layer 0's current state; GetEnemySaveData stores it as StartState,
        // and turn-on plays it again.
        return m_animatorSM.GetCurrentAnimatorStateInfo(0).shortNameHash;
    }
    #endregion

    #region Combat Interactions

    public virtual bool IsDead() { return m_enemyStats.IsDead(); }


    /// <summary>
    /// Ends combat for listeners before firing the PlayerKilled trigger.
    /// </summary>
    public void GotAKill()
    {
        InformCombatEnded();
        m_animatorSM.SetTrigger("PlayerKilled");
    }
    public virtual void InformCombatStarted()
    {
        OnCombatStarted?.Invoke(this);
    }

    public void InformCombatEnded()
    {
        OnCombatEnded?.Invoke(this);
    }


    /// <summary>
    /// Disabling also makes the body kinematic, so it neither collides nor reacts to physics.
    /// </summary>
    public void DetectCollisions(bool setActive)
    {
        if (m_rigidbody == null) { return; }
        m_rigidbody.detectCollisions = setActive;
        m_rigidbody.isKinematic = !setActive;
    }

    public void TurnNavAgent(bool value)
    {
        if (m_navMeshAgent)
        {
            m_navMeshAgent.enabled = value;
        }
    }

    /// <summary>
    /// The override slot is keyed by the default hit clip's name. When no reaction matches, the
    /// previously assigned clip stays in place.
    /// </summary>
    public void SelectHitAnim(AttackData attackData)
    {
        if (defaultHitAnimationClip == null) { Debug.LogWarning("default anim not added, using default instead", this); return; }

        string keyname = defaultHitAnimationClip.name;
        AnimationClip desiredClip = GetHitClip(attackData.Weapon, IsFrontAttack(attackData.Attacker));
        if (desiredClip != null)
        {
            m_animatorOverride[keyname] = desiredClip;
            return;
        }

        Debug.Log("failed assignation");
    }
    public void ReplaceHitAnimManually(AnimationClip hitClip)
    {
        m_animatorOverride[defaultHitAnimationClip] = hitClip;
    }

    /// <summary>
    /// The first reaction whose weapon matches wins; null when nothing matches or no reactions
    /// asset is set.
    /// </summary>
    private AnimationClip GetHitClip(WeaponType weapon, bool frontAttack)
    {
        if (enemyReactions == null) { Debug.LogWarning("Enemigo no tiene reacciones!!"); return null; }

        foreach (var reaction in enemyReactions.Reactions)
        {
            if (reaction.weapon == weapon)
            {
                if (frontAttack)
                {
                    return reaction.hitAnimationFront;
                }
                else
                {
                    return reaction.hitAnimationBack;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A dot product of zero or more counts as front. Example: with forward (0,0,1) and the
    /// attacker at offset (1,0,-1), the dot is -1, so it is a back attack.
    /// </summary>
    public bool IsFrontAttack(GameObject attacker)
    {
        Vector3 forward = transform.forward;
        Vector3 toOther = attacker.transform.position - transform.position;
        if (Vector3.Dot(forward, toOther) < 0) return false;

        return true;
    }

    public void AlignRotationWithAttacker(bool forceFaceToFaceAlign = false)
    {
        AttackData attackData = GetCurrentAttack();
        AlignRotationWith(attackData.Attacker, forceFaceToFaceAlign);
    }
    /// <summary>
    /// Copies the target's rotation, then turns 180 degrees to face it for front attacks or when
    /// forced. For back attacks it keeps the target's facing. Lying states are left alone unless
    /// forced.
    /// </summary>
    public void AlignRotationWith(GameObject target, bool forceFaceToFaceAlign = false)
    {
        if (target == null) { Debug.LogWarning("target data null, can't align"); return; }

        bool frontAttack = IsFrontAttack(target);
        if (IsLyingState() && !forceFaceToFaceAlign)
        {
            return;
        }
        transform.rotation = target.transform.rotation;
        //Si es front attack, me tengo que dar vuelta, si no sigo para adelante
        if (frontAttack || (!frontAttack && forceFaceToFaceAlign))
        {
            transform.Rotate(0, 180, 0);
        }
    }

    /// <summary>
    /// Retorna la referencia del colisionador que le permite a los npc colisionar con el enemigo
    /// Para hacer colisiones entre los npc y el enemigo.
    /// La referencia se carga en awake.
    /// </summary>
    /// <returns></returns>
    public NPCColliderDetectEnemy GetNPCColliderDetectEnemy()
    {
        return m_NPCColliderDetectEnemy;
    }

    /// <summary>
    /// An agent that is off the mesh is only warped to the nearest NavMesh edge (-1 means all
    /// areas). No destination is set on that call, so the caller must call again.
    /// </summary>
    public void SetDestination(Vector3 destination)
    {
        if (m_navMeshAgent != null)
        {
            if (m_navMeshAgent.isOnNavMesh)
            {
                m_navMeshAgent.SetDestination(destination);
            }
            else
            {
                NavMeshHit hit;
                if (NavMesh.FindClosestEdge(transform.position, out hit, -1))
                {
                    m_navMeshAgent.Warp(hit.position);
                }
            }
        }
    }

    public EnemyStats GetEnemyStats()
    {
        return m_enemyStats;
    }

    public HumanoidEnemyMove GetEnemyMove()
    {
        return m_enemyMove;
    }

    public NavMeshAgent GetNavMeshAgent()
    {
        return m_navMeshAgent;
    }

    public Rigidbody GetRigidbody()
    {
        return m_rigidbody;
    }

    #endregion

    #region SlowDown

    /// <summary>
    /// Only a running tween is cancelled, so a stale id is harmless.
    /// </summary>
    void CancelMoveTween()
    {
        if (LeanTween.isTweening(moveSpeedTween))
        {
            LeanTween.cancel(moveSpeedTween);
        }
    }

    /// <summary>
    /// Pausing the tween freezes currentSpeed at its value; the agent is stopped and its velocity
    /// zeroed.
    /// </summary>
    protected void PauseMovement()
    {
        if (LeanTween.isTweening(moveSpeedTween))
        {
            LeanTween.pause(moveSpeedTween);
        }

        if (m_navMeshAgent != null && m_navMeshAgent.isActiveAndEnabled && m_navMeshAgent.isOnNavMesh)
        {
            m_navMeshAgent.isStopped = true;
            m_navMeshAgent.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Velocity is not restored; the agent accelerates again from rest, and the paused tween
    /// continues from where it stopped.
    /// </summary>
    void ResumeMovement()
    {
        if (m_navMeshAgent != null && m_navMeshAgent.isActiveAndEnabled && m_navMeshAgent.isOnNavMesh)
        {
            m_navMeshAgent.isStopped = false;
        }
        if (LeanTween.isTweening(moveSpeedTween))
        {
            LeanTween.resume(moveSpeedTween);
        }
    }

    /// <summary>
    /// Tween values are ignored while the agent is missing or disabled, so currentSpeed keeps its
    /// last written value.
    /// </summary>
    private void UpdateWalkSpeed(float value)
    {
        if (m_navMeshAgent != null && m_navMeshAgent.isActiveAndEnabled)
        {
            currentSpeed = value;
            cachedWalkSpeed = value;
        }
    }
    private void UpdateRunSpeed(float value)
    {
        if (m_navMeshAgent != null && m_navMeshAgent.isActiveAndEnabled)
        {
            currentSpeed = value;
            cachedRunSpeed = value;
        }
    }

    private void UpdateCustomSpeed(float value)
    {
        if (m_navMeshAgent != null && m_navMeshAgent.isActiveAndEnabled)
        {
            currentSpeed = value;
            cachedCustomSpeed = value;
        }
    }
    /// <summary>
    /// A tween to zero resets all three cached speeds together.
    /// </summary>
    private void UpdateAllSpeed(float value)
    {
        if (m_navMeshAgent != null && m_navMeshAgent.isActiveAndEnabled)
        {
            currentSpeed = value;
            cachedCustomSpeed = value;
            cachedRunSpeed = value
                ;
            cachedWalkSpeed = value;
        }
    }


    /// <summary>
    /// Tweens currentSpeed down to zero over blendSpeed seconds, e.g. from 2 to 0 in 0.5 s.
    /// </summary>
    public void StopMovement(float blendSpeed = 0.5f)
    {
        if (m_navMeshAgent == null || !m_navMeshAgent.isActiveAndEnabled) { return; }
        CancelMoveTween();
        moveSpeedTween = LeanTween.value(m_ownGO, currentSpeed, 0, blendSpeed).setOnUpdate(UpdateAllSpeed).id;
    }

    /// <summary>
    /// Zeroes the agent directly instead of waiting for the next Update.
    /// </summary>
    public void StopMovementImmediately()
    {
        if (m_navMeshAgent == null) { Debug.Log("navmesh null, cant stop movement"); return; }

        CancelMoveTween();
        m_navMeshAgent.speed = 0f;
        m_navMeshAgent.velocity = Vector3.zero;
        currentSpeed = 0f;
    }

    public void ApplyCustomSpeed(float speed, float blendSpeed = .5f)
    {
        if (m_navMeshAgent == null) { return; }
        CancelMoveTween();
        moveSpeedTween = LeanTween.value(m_ownGO, currentSpeed, speed, blendSpeed).setOnUpdate(UpdateCustomSpeed).id;
    }

    /// <summary>
    /// Each of Walk, Run and ApplyCustomSpeed cancels any running speed tween and starts from the
    /// current speed, so a new request replaces the previous one.
    /// </summary>
    public void Walk(float blendSpeed = .5f)
    {
        if (m_navMeshAgent == null) { return; }
        CancelMoveTween();
        moveSpeedTween = LeanTween.value(m_ownGO, currentSpeed, walkSpeed, blendSpeed).setOnUpdate(UpdateWalkSpeed).id;
    }
    public void Run(float blendSpeed = .5f)
    {
        if (m_navMeshAgent == null) { return; }
        CancelMoveTween();
        moveSpeedTween = LeanTween.value(m_ownGO, currentSpeed, runSpeed, blendSpeed).setOnUpdate(UpdateRunSpeed).id;
    }

    /// <summary>
    /// Takes effect on the next Update, where it scales the agent speed but not the animator
    /// parameter.
    /// </summary>
    public void UpdateSpeedMultiplier(float value)
    {
        speedMultiplier = value;
    }

    void SetSpeedImmediately(float speed)
    {
        if (m_navMeshAgent == null) { return; }
        m_navMeshAgent.speed = speed;
        currentSpeed = speed;
    }
    #endregion

    #region Interaction with Attacks

    /// <summary>
    /// The base version ignores i, returns the single melee base, and logs when it is unset.
    /// </summary>
    public virtual FireWeaponBehaviour GetMeleeAttackBase(int i = 0)
    {
        if (meleeAttackBase == null)
        {
            Debug.LogWarning("Melee attack base not founded");
        }
        return meleeAttackBase;
    }

    /// <summary>
    /// Does nothing unless forcedMultiAttack is set; otherwise calls StopAttack on every forced
    /// melee base.
    /// </summary>
    public void TurnOffForcedMeleeBoxAttacks()
    {
        if (!forcedMultiAttack) { return; }

        for (int i = 0; i < forcedMeleeAttacksBases.Length; i++)
        {
            forcedMeleeAttacksBases[i].StopAttack();
        }
    }

    public FireWeaponBehaviour GetRangeAttackBase()
    {
        if (rangeAttackBase == null)
        {
            Debug.LogWarning("Range attack base not founded");
        }
        return rangeAttackBase;
    }



    public void SpawnProjectile()
    {
        OnSpawnProjectile?.Invoke();
    }
    #endregion

    #region Map

    public List<PatrolPoint> GetPatrolPoints()
    {
        return patrolPoints;
    }

    public Transform GetEyesReference()
    {
        // The eyes transform comes from the NPC detection collider found in Awake.
        return m_NPCColliderDetectEnemy.EyesPosition;
    }

    /// <summary>
    /// Sets or clears the current target. A heard but unseen player at level 2 or lower is told it
    /// is making sound.
    /// </summary>
    public void PlayerDetected(int level, bool isHeard, bool isSeen, PlayerController go)
    {
        if (go == null)
        {
            m_enemyStats.CurrentTarget = null;
        }
        else
        {
            m_enemyStats.CurrentTarget = go.gameObject;
        }

        if (level <= 2 && !isSeen) { if (isHeard) { go.IsMakingSound(); } }
    }

    /// <summary>
    /// An empty list only logs a warning.
    /// </summary>
    public void ResetTriggers()
    {
        if (triggersToReset.Length == 0) { Debug.LogWarning("no triggers to reset"); return; }

        foreach (string triggerToReset in triggersToReset)
        {
            m_animatorSM.ResetTrigger(triggerToReset);
        }
    }



    #endregion

    #region Pause And Play

    /// <summary>
    /// skipPause and the isPaused check make repeated calls no-ops, so PauseAnim cannot overwrite
    /// the saved speed with 0.
    /// </summary>
    public void Pause()
    {
        if (skipPause)
        {
            return;
        }

        if (isPaused)
        {
            return;
        }

        PauseMovement();
        PauseStateMachineBehaviours(true);

        isPaused = true;
        OnPause?.Invoke(true);
        PauseAnim(true);
    }

    /// <summary>
    /// Not gated by skipPause; isPaused is cleared only after listeners and the animator are
    /// resumed.
    /// </summary>
    public void UnPause()
    {
        if (!isPaused) { return; }

        ResumeMovement();
        PauseStateMachineBehaviours(false);
        OnPause?.Invoke(false);
        PauseAnim(false);
        isPaused = false;
    }

    protected void PauseStateMachineBehaviours(bool value)
    {
        if (m_sceneLinkedSMBArray == null) { return; }

        foreach (SceneLinkedSMB<EnemyBrain> smb in m_sceneLinkedSMBArray)
        {
            smb.OnPause(value);
        }
    }

    void PauseAnim(bool pauseAnim)
    {
        if (pauseAnim)
        {
            prevAnimSpeed = m_animatorSM.speed;
            m_animatorSM.speed = 0;
        }
        else
        {
            m_animatorSM.speed = prevAnimSpeed;
        }
    }


    #endregion

    /// <summary>
    /// Looks up EnemyStats directly instead of using the cached property; returns null when it is
    /// absent.
    /// </summary>
    public string GetEnemyTypeID()
    {
        EnemyStats enemyStats = GetComponent<EnemyStats>();
        if (enemyStats == null) { return null; }

        return enemyStats.EnemyTypeID;
    }

    public string GetEnemyUID()
    {
        return enemyUID;
    }

    /// <summary>
    /// Records the current animator state as StartState before serializing, so a reload resumes the
    /// same state.
    /// </summary>
    public EnemySaveData GetEnemySaveData()
    {
        if (m_enemyStats == null) { return null; }

        if (m_hasBeenTurnOn || gameObject.activeInHierarchy)
        {
            m_enemyStats.StartState = GetCurrentState();
        }

        return m_enemyStats.GenerateSaveData();
    }


    /// <summary>
    /// Sounds are keyed as "Enemy SFX &lt;instance id&gt;:&lt;soundID&gt;", e.g. "Enemy SFX
    /// 1234:growl", so the same sound on two enemies is tracked separately. PauseStateSFX and
    /// StopStateSFX use the same key. The delay is set only when positive.
    /// </summary>
    public void TriggerSFX(string soundID, bool loop = false, bool cancel = false, float pitchMultiplier = 1, float delay = 0)
    {
        SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("Enemy SFX " + m_ownGO.GetInstanceID().ToString() + ":" + soundID, soundID, m_ownGO, 1, loop, pitchMultiplier, null, cancel);
        SFXManagerProxy.Instance.MarkMonolithicSFX("Enemy SFX " + m_ownGO.GetInstanceID().ToString() + ":" + soundID, true);
        if (delay > 0)
        {
            SFXManagerProxy.Instance.SetDelayMonolithicSFX("Enemy SFX " + m_ownGO.GetInstanceID().ToString() + ":" + soundID, delay);
        }
    }

    /// <summary>
    /// Returns early when no SFX manager instance exists.
    /// </summary>
    public void PauseStateSFX(string soundID, bool pause)
    {
        if (!SFXManagerProxy.Instance)
        {
            return;
        }
        SFXManagerProxy.Instance.PauseMonoliticSFX("Enemy SFX " + m_ownGO.GetInstanceID().ToString() + ":" + soundID, pause);
    }

    public void StopStateSFX(string soundID)
    {
        SFXManagerProxy.Instance.StopMonolithicSFX("Enemy SFX " + m_ownGO.GetInstanceID().ToString() + ":" + soundID);
    }

    /// <summary>
    /// Keeps a state's sound paused while the animator speed is 0, as PauseAnim sets it, and
    /// resumes the sound otherwise.
    /// </summary>
    public void CheckForSFX(string soundID, Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.speed == 0)
        {
            PauseStateSFX(soundID, true);
        }
        else
        {
            PauseStateSFX(soundID, false);
        }
    }



}
