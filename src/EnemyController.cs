/*
 * Drives one enemy through a string-keyed state machine whose states come from behaviour
 * components and whose transitions fire on BehaviourEvents names. Start builds the machine and
 * caches components, and AddState may call it early to do so. Each AddState wraps a behaviour in a
 * state and merges DefaultStateTransitions into it, and InitializeBehaviour starts the machine
 * once in the chosen state. After that, detection, damage and kills arrive as method calls that
 * become events, and Update mirrors the machine's current state into enemyState. Hit reactions
 * swap a clip in an AnimatorOverrideController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Abstract.FSM;
using Sirenix.OdinInspector;
using Rewired;

[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
[RequireComponent(typeof(EnemyStats))]
[RequireComponent(typeof(HumanoidEnemyMove))]
public class EnemyController : MonoBehaviour, WeaponOwnerInterface
{
    public EnemyControllerListener listener;

    [Tooltip("True start the state machine without a manager")]
    public bool debugAutoStart;

    SingleSceneEnemyManager m_singleSceneEnemyManager;

    public enum BehaviourEvents
    {
        Rest,
        PlayerDetected,
        PlayerEliminated,
        GotHit,
        HitRecover,
        StartPatrol,
        Die,
        PlayerInAttackRange,
        PlayerGotAway,
        PlayerAlmostDetected,
        SomethingDetected,
        MakeTaunt,
        HeardSomething,
        PlayerInLongDistanceAttackRange,
        RevealWeakness
    }

    public enum EnemyAnimations
    {
        Dead,
        Walk,
        Run,
        Stop,
        Hit,
        SensingSeeing,
        Attack,
        Killing,
        Idle,
        Taunt,
        Lying,
        Alerted,
        ReactToDetection,
        RangeAttack,
        RevealWeakness,
        CrawlBack
    }

    public enum EnemyStates
    {
        Idle,
        Patrol,
        Attack,
        Hit,
        Dead,
        Chase,
        SensingSeeing,
        MovingToCheck,
        Killing,
        Taunt,
        ReactToDetection,
        RangeAttack,
        RevealingWeakness,
        CrawlingBack
    }

    private EnemyStates lastState;

    /// <summary>
    /// Mirror of the machine's current state, synced in Update; before the machine starts it holds
    /// the requested starting state.
    /// </summary>
    [SerializeField] EnemyStates enemyState;

    /// <summary>
    /// Copied into EnemyAnimTriggersDic in Start; two entries for the same animation make
    /// Dictionary.Add throw.
    /// </summary>
    [SerializeField] EnemyAnimationsTrigger[] EnemyAnimTriggers;
    public Dictionary<EnemyStates, StateFunction> EnemyStateFuntions = new Dictionary<EnemyStates, StateFunction>();

    private Dictionary<EnemyAnimations, EnemyAnimationsTrigger> EnemyAnimTriggersDic = new Dictionary<EnemyAnimations, EnemyAnimationsTrigger>();

    private Dictionary<EnemyStates, FSMState> stateDictionary = new Dictionary<EnemyStates, FSMState>();

    public delegate void StateFunction(StateMachine sm);

    private bool m_stateMachineStarted = false;

    [SerializeField] GameObject[] m_damageDetectionColliders;
    [SerializeField] Cinemachine.CinemachineVirtualCamera m_finisherCamera;

    [SerializeField] NavMeshAgent m_navMeshAgent;
    public EnemyStats m_enemyStats;
    HumanoidEnemyMove m_enemyMove;
    public Animator m_anim;

    EnemyDetection m_enemyDetection;
    [HideInInspector] public bool isFirstAttack = true;


    public StateMachine m_stateMachine { get; private set; }
    StateMachine currentStateMachine;


    public Action<EnemyController> OnCombatStarted;
    public Action<EnemyController> OnCombatEnded;

    /// <summary>
    /// While the current state is in this list, ReceiveDamage ignores hits entirely.
    /// </summary>
    public List<EnemyController.EnemyStates> inmuneStates = new List<EnemyController.EnemyStates>();

    /// <summary>
    /// Wraps the Animator's controller so SelectHitAnim can replace the default hit clip at
    /// runtime.
    /// </summary>
    AnimatorOverrideController m_animatorOverride;
    public EnemyReactionsToDamageSO enemyReactions;
    NPCColliderDetectEnemy m_NPCColliderDetectEnemy;

    bool started = false;

    /// <summary>
    /// Maps an animation to an Animator parameter: a trigger when isTriggered, otherwise a float
    /// set to floatValue when isFloatValue. GetFloatValue also reads floatValue back, and
    /// HumanoidEnemyMove uses it as movement speed.
    /// </summary>
    [System.Serializable]
    public class EnemyAnimationsTrigger
    {
        public EnemyAnimations enemyAnimation;
        public string propertyName;
        public bool isFloatValue;
        public float floatValue;
        public bool isTriggered = true;
    }

    [System.Serializable]
    public class StateCreation
    {
        public EnemyStates State;
        public FSMBehaviour StateComponent;
        public List<StateTransition> stateTransitions;
        public NPCStandardBehavior behavior { get; private set; }
        
        public void SetBehavior(NPCStandardBehavior behavior)
        {
            this.behavior = behavior;
        }
    }

    /// <summary>
    /// When bEvent is sent while in the owning state, the machine moves to newState.
    /// </summary>
    [System.Serializable]
    public class StateTransition
    {
        public BehaviourEvents bEvent;
        public EnemyStates newState;
    }

    [Tooltip("La animacion que se encuentra asignada en el estado Hit en el animator")]
    public AnimationClip defaultHitAnimationClip;

    /// <summary>
    /// Merged into every registered state, but only for events that the state does not already
    /// handle.
    /// </summary>
    public StateTransition[] DefaultStateTransitions;

    /// <summary>
    /// Guarded because AddState may call Start before Unity does; the guarded part creates the
    /// state machine, so it has to run before any state is added.
    /// </summary>
    private void Start()
    {
        if (!started)
        {
            started = true;
            SetupComponents();

            foreach (EnemyAnimationsTrigger p in EnemyAnimTriggers)
            {
                EnemyAnimTriggersDic.Add(p.enemyAnimation, p);
            }
        }

        // This part sits outside the guard and runs on every call; the override is created only
        // once, so an early call from AddState plus Unity's own Start does not wrap it twice.
        if (m_animatorOverride == null)
        {
            m_animatorOverride = new AnimatorOverrideController(m_anim.runtimeAnimatorController);
            m_anim.runtimeAnimatorController = m_animatorOverride;
        }
        if (enemyReactions == null)
        {
            Debug.LogWarning("no reactions added to this enemy", this);
        }
        m_NPCColliderDetectEnemy = GetComponent<NPCColliderDetectEnemy>();
    }

    public void Setup(SingleSceneEnemyManager singleSceneEnemyManager)
    {
        m_singleSceneEnemyManager = singleSceneEnemyManager;
    }

    /// <summary>
    /// Hands the shared components and the state machine to the behaviour first, then wraps it in
    /// an FSM state. A starting state becomes the state InitializeBehaviour uses, and with
    /// debugAutoStart the machine starts immediately.
    /// </summary>
    public void AddState(StateCreation stateData, bool isStartingState)
    {
        if (!started)
        {
            Start();
        }
        stateData.behavior.SetupBehaviour(m_enemyMove, m_navMeshAgent, m_enemyDetection, m_stateMachine, m_anim, m_enemyStats);

        CreateStateAuto(stateData);

        if (isStartingState)
        {
            SetStartState(stateData.State);

            if (debugAutoStart)
            {
                InitializeBehaviour();
            }
        }
    }

    /// <summary>
    /// Only changes the stored starting state; once the machine runs, the call is ignored with a
    /// warning.
    /// </summary>
    public void SetStartState(EnemyStates newState)
    {
        if (m_stateMachineStarted)
        {
            Debug.LogWarning("state machine already started with another state");
            return;
        }
        enemyState = newState;
    }

    public void InitializeBehaviour()
    {
        InitializeBehaviour(enemyState);
    }

    /// <summary>
    /// SetStartState runs before the started flag is raised, because with the flag set it would
    /// reject the state; a second call only logs.
    /// </summary>
    public void InitializeBehaviour(EnemyStates startState)
    {
        if (!m_stateMachineStarted)
        {
            SetStartState(startState);
            m_stateMachineStarted = true;
            m_stateMachine.Start(enemyState.ToString());
        }
        else
        {
            Debug.LogWarning("state machine already started on a different state than " + enemyState.ToString());
        }
    }

    /// <summary>
    /// Unknown animations do nothing. Trigger entries are fired, or set false as a bool when
    /// untrigger is true. Non-trigger entries set their float, and untrigger has no effect on them.
    /// </summary>
    public void TriggerAnimation(EnemyAnimations enemyAnim, bool untrigger = false)
    {
        if (EnemyAnimTriggersDic.ContainsKey(enemyAnim))
        {
            var animTrigger = EnemyAnimTriggersDic[enemyAnim];
            if (animTrigger.isTriggered)
            {
                if (untrigger == true)
                {
                    m_anim.SetBool(animTrigger.propertyName, false);
                }
                else
                {
                    m_anim.SetTrigger(animTrigger.propertyName);
                }
            }
            else
            {
                if (animTrigger.isFloatValue)
                {
                    m_anim.SetFloat(animTrigger.propertyName, animTrigger.floatValue);
                }
            }
        }
    }

    public void UnTriggerAnimation(EnemyAnimations enemyAnim)
    {
        TriggerAnimation(enemyAnim, true);
    }

    /// <summary>
    /// Returns 0 when the animation is missing or is not a float entry; used as agent speed, so
    /// such an entry leaves the enemy standing.
    /// </summary>
    public float GetFloatValue(EnemyAnimations enemyAnim)
    {
        if (EnemyAnimTriggersDic.ContainsKey(enemyAnim))
        {
            var animTrigger = EnemyAnimTriggersDic[enemyAnim];
            if (animTrigger.isFloatValue)
            {
                return animTrigger.floatValue;
            }
        }
        return 0f;
    }

    public void GoToMonsterKillerCamera()
    {
        m_singleSceneEnemyManager.GoToMonsterKillerCamera(m_finisherCamera);
    }

    /// <summary>
    /// The target is updated even when the event is then dropped because the enemy is already
    /// chasing, attacking or taunting. For levels up to 2, a seen player sends
    /// PlayerAlmostDetected, and a heard player who is making sound sends HeardSomething; level 1,
    /// heard but silent, sends nothing. Levels above 2 send PlayerDetected.
    /// </summary>
    public void PlayerDetected(int level, bool isHeard, bool isSeen, PlayerController go)
    {
        m_enemyStats.CurrentTarget = go.gameObject;

        if (enemyState == EnemyStates.Chase || enemyState == EnemyStates.Attack || enemyState == EnemyStates.Taunt)
        {
            return;
        }

        if (level <= 2)
        {
            if (isSeen)
            {
                m_stateMachine.SendEvent(BehaviourEvents.PlayerAlmostDetected.ToString());
            }
            else if (isHeard && go.IsMakingSound())
            {
                m_stateMachine.SendEvent(BehaviourEvents.HeardSomething.ToString());
            }
        }
        else
        {
            m_stateMachine.SendEvent(BehaviourEvents.PlayerDetected.ToString());
        }
    }

    private bool isPaused = false;
    private float prevAnimSpeed = 1f;

    private void Update()
    {
        if (!m_stateMachineStarted)
        {
            return;
        }

        // The machine keeps state names as strings, so the names are compared and the new one is
        // parsed back into the enum, ignoring case.
        if (enemyState.ToString().CompareTo(m_stateMachine.CurrentState.ToString()) != 0)
        {
            lastState = enemyState;
            enemyState = (EnemyStates)System.Enum.Parse(typeof(EnemyStates), m_stateMachine.CurrentState.ToString(), true);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            if (isPaused)
            {
                UnPause();
            }
            else
            {
                Pause();
            }
            Debug.Log("pause: " + isPaused);
        }
    }
    public Action<bool> OnPause;

    /// <summary>
    /// The rigidbody must be cached before DetectCollisions(true), which writes to it.
    /// </summary>
    private void SetupComponents()
    {
        m_stateMachine = new StateMachine();

        m_navMeshAgent = GetComponent<NavMeshAgent>();
        m_enemyStats = GetComponent<EnemyStats>();
        m_enemyMove = GetComponent<HumanoidEnemyMove>();

        if (m_anim == null)
        {
            m_anim = GetComponent<Animator>();
        }

        m_enemyDetection = GetComponent<EnemyDetection>();
        m_enemyDetection.Setup(this);

        m_rigidbody = GetComponent<Rigidbody>();
        DetectCollisions(true);
    }

    /// <summary>
    /// A duplicate state is dropped with a log. Defaults are appended to stateData.stateTransitions
    /// itself, only for missing events. For example, with defaults Die to Dead and GotHit to Hit, a
    /// state listing GotHit to Taunt gains only Die to Dead.
    /// </summary>
    public void CreateStateAuto(StateCreation stateData)
    {
        if (stateDictionary.ContainsKey(stateData.State))
        {
            Debug.Log("State dropped, it was duplicated: " + stateData.State.ToString());
            return;
        }
        FSMState state = m_stateMachine.AddState(stateData.State.ToString());
        state.AddBehaviour(new EnemyStandardState(stateData.behavior, state));

        foreach (StateTransition d in DefaultStateTransitions)
        {
            bool exists = false;
            foreach (StateTransition ct in stateData.stateTransitions)
            {
                if (ct.bEvent == d.bEvent) exists = true;
                continue;
            }

            if (!exists)
                stateData.stateTransitions.Add(d);
        }

        // Add all transitions to the state
        foreach (StateTransition t in stateData.stateTransitions)
        {
            state.AddTransition(t.bEvent.ToString(), t.newState.ToString());
        }

        stateDictionary[stateData.State] = state;

    }

    /// <summary>
    /// Ignored in immune states or once health is 0 or below. The attack is stored, the clip
    /// swapped, damage applied and the target set before GotHit is sent, so the state GotHit leads
    /// to sees all of them.
    /// </summary>
    public void ReceiveDamage(AttackData attackData)
    {
        EnemyStates currentState = GetCurrentState();
        foreach (EnemyStates ies in inmuneStates)
        {
            if (currentState == ies)
            {
                return;
            }
        }

        Debug.Log("enemy hit!!, hp: " + m_enemyStats.Health);
        if (m_enemyStats.Health > 0)
        {
            if (listener != null && sendDamageToListener)
            {
                listener.ReceiveDamageHook(attackData);
            }
            m_currentAttackReceived = attackData;
            SelectHitAnim(attackData);

            m_enemyStats.ApplyDamage(attackData.Damage);
            m_enemyStats.UpdateTarget(attackData.Attacker);
            m_stateMachine.SendEvent(BehaviourEvents.GotHit.ToString());
        }

    }

    public AttackData GetCurrentAttack()
    {
        return m_currentAttackReceived;
    }


    public bool IsDead()
    {
        return m_enemyStats.IsDead();
    }

    public void GotAKill()
    {
        InformCombatEnded();
        m_stateMachine.SendEvent(BehaviourEvents.PlayerEliminated.ToString());
    }


    public EnemyStates GetCurrentState()
    {
        return enemyState;
    }

    public EnemyStates GetLastState()
    {
        return lastState;
    }


    public void InformCombatStarted()
    {
        OnCombatStarted?.Invoke(this);
    }

    public void InformCombatEnded()
    {
        OnCombatEnded?.Invoke(this);
    }

    /// <summary>
    /// True gives a colliding, physics-driven body; false turns off collision detection and makes
    /// it kinematic.
    /// </summary>
    public void DetectCollisions(bool setActive)
    {
        m_rigidbody.detectCollisions = setActive;
        m_rigidbody.isKinematic = !setActive;
    }


    Rigidbody m_rigidbody;

    AttackData m_currentAttackReceived;

    public bool sendDamageToListener = false;


    /// <summary>
    /// Overrides the clip named like defaultHitAnimationClip; when no reaction clip is found, the
    /// previous replacement stays in place.
    /// </summary>
    public void SelectHitAnim(AttackData attackData)
    {
        if (defaultHitAnimationClip == null)
        {
            Debug.LogWarning("default anim not added, using default instead", this);
            return;
        }

        string nameClip = defaultHitAnimationClip.name;
        AnimationClip hitClip = GetHitClip(attackData.Weapon, IsFrontAttack(attackData.Attacker));
        if (hitClip != null)
        {
            m_animatorOverride[nameClip] = hitClip;
        }
        else
        {
            Debug.Log("failed assignation");
        }
    }

    public void ReplaceHitAnimManually(AnimationClip hitClip)
    {
        m_animatorOverride[defaultHitAnimationClip] = hitClip;
    }

    /// <summary>
    /// The first reaction with a matching weapon decides, and its front or back clip may itself be
    /// null; no match or no asset gives null.
    /// </summary>
    private AnimationClip GetHitClip(WeaponType weapon, bool frontAttack)
    {
        if (enemyReactions == null)
        {
            Debug.LogWarning("Enemigo no tiene reacciones!!");
            return null;
        }

        foreach (ReactionData reaction in enemyReactions.Reactions)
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
    /// With forward (0,0,1) and the attacker at offset (2,0,-3), the dot product is -3, so the
    /// attack is from behind. A dot of exactly 0 counts as front.
    /// </summary>
    public bool IsFrontAttack(GameObject attacker)
    {
        Vector3 forward = transform.forward;
        Vector3 toAttacker = attacker.transform.position - transform.position;
        if (Vector3.Dot(forward, toAttacker) < 0f)
        {
            return false;
        }
        return true;
    }

    public void AlignRotationWithTarget()
    {
        AlignRotationWith(m_enemyStats.CurrentTarget);
    }

    public void AlignRotationWithAttacker()
    {
        AttackData attackData = GetCurrentAttack();
        AlignRotationWith(attackData.Attacker);
    }
    /// <summary>
    /// Copies the target's rotation, then turns 180 degrees about Y if the target was in front,
    /// measured before the change. The enemy then faces against the target's facing; a target
    /// behind leaves both facing the same way.
    /// </summary>
    public void AlignRotationWith(GameObject target)
    {
        if (target == null)
        {
            Debug.LogWarning("target data null, can't align");
            return;
        }

        bool frontAttack = IsFrontAttack(target);
        transform.rotation = target.transform.rotation;
        if (frontAttack)
        {
            transform.Rotate(0f, 180f, 0f);
        }
    }
    public NPCColliderDetectEnemy GetNPCColliderDetectEnemy()
    {
        return m_NPCColliderDetectEnemy;
    }
    public EnemyStats GetEnemyStats()
    {
        return m_enemyStats;
    }

    /// <summary>
    /// The guard keeps a second call from saving the already zeroed animator speed as the speed to
    /// restore.
    /// </summary>
    public void Pause()
    {
        Debug.Log("ppauseeee");
        if (isPaused)
        {
            Debug.Log("already paused");
            return;
        }

        isPaused = true;
        OnPause?.Invoke(true);
        PauseAnim(true);
        m_stateMachine.PauseEvent(true);
    }

    public void UnPause()
    {
        if (!isPaused)
        {
            return;
        }
        OnPause?.Invoke(false);
        PauseAnim(false);
        isPaused = false;
        m_stateMachine.PauseEvent(false);
    }

    /// <summary>
    /// Saving the speed before zeroing it means UnPause restores the speed that was in use at pause
    /// time.
    /// </summary>
    private void PauseAnim(bool pauseAnim)
    {
        if (pauseAnim)
        {
            prevAnimSpeed = m_anim.speed;
            m_anim.speed = 0;
        }
        else
        {
            m_anim.speed = prevAnimSpeed;
        }
    }
}
