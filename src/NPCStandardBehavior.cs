/*
 * Base for one enemy state. Each subclass registers itself with the EnemyController in Start,
 * receives the shared components in SetupBehaviour, and is switched on and off by EnterBehavior
 * and ExitBehavior. While inactive, its OnUpdate and OnPlayerDetected hooks are not called.
 */
using UnityEngine;
using Abstract.FSM;


public abstract class NPCStandardBehavior : MonoBehaviour
{
    public EnemyController.StateCreation EnemyStateData;
    public bool isStartingState;

    bool active = false;
    protected EnemyController m_enemyController;
    protected EnemyDetection m_enemyDetection;
    protected HumanoidEnemyMove m_enemyMove;
    protected UnityEngine.AI.NavMeshAgent m_navMeshAgent;
    protected StateMachine m_stateMachine;
    protected EnemyStats m_enemyStats;
    protected Animator m_anim;

    /// <summary>
    /// SetBehavior must come before AddState, because AddState immediately calls SetupBehaviour on
    /// the stored behaviour.
    /// </summary>
    public void Start()
    {
        EnemyStateData.SetBehavior(this);
        m_enemyController = GetComponent<EnemyController>();
        m_enemyController.AddState(EnemyStateData, isStartingState);
        m_enemyController.OnPause += OnPause;
    }
    public void SetupBehaviour(HumanoidEnemyMove enemyMove, UnityEngine.AI.NavMeshAgent navMeshAgent,
     EnemyDetection enemyDetection, StateMachine stateMachine, Animator anim, EnemyStats enemyStats)
    {
        m_enemyDetection = enemyDetection;
        m_enemyMove = enemyMove;
        m_navMeshAgent = navMeshAgent;
        m_stateMachine = stateMachine;
        m_enemyStats = enemyStats;
        m_anim = anim;

        // Detection reaches OnPlayerDetected only through PlayerDetected, which checks the active
        // flag.
        enemyDetection.OnEnemyDetected += PlayerDetected;
        OnSetup();
    }

    public EnemyController.StateCreation GetEnemyStateData()
    {
        return EnemyStateData;
    }

    public void EnterBehavior()
    {
        active = true;
        OnEnter();
    }

    public void ExitBehavior()
    {
        active = false;
        OnExit();
    }

    public void Update()
    {
        if (!active)
        {
            return;
        }
        OnUpdate();
    }

    protected void PlayerDetected()
    {
        if (!active)
        {
            return;
        }
        OnPlayerDetected();
    }
    bool wasActiveBeforePause;
    /// <summary>
    /// The earlier enabled value is restored on unpause, so a behaviour that was already disabled
    /// stays disabled.
    /// </summary>
    protected void OnPause(bool pause)
    {
        if (pause)
        {
            wasActiveBeforePause = enabled;
            enabled = false;
            return;
        }
        enabled = wasActiveBeforePause;
    }
    /// <summary>
    /// Removes both subscriptions made in SetupBehaviour and Start.
    /// </summary>
    private void OnDestroy()
    {
        m_enemyDetection.OnEnemyDetected -= PlayerDetected;
        m_enemyController.OnPause -= OnPause;
    }

    public abstract void OnSetup();
    public abstract void OnEnter();
    public abstract void OnExit();
    public abstract void OnPlayerDetected();
    public abstract void OnUpdate();

    public virtual void GamePause(bool pause)
    {

    }
}
