/*
 * Enemy brain that persists across scenes and may appear at a door when a scene is entered.
 * Instead of dying, it has a stun health pool. InitialSetup stores the managers. OnSceneEnter then
 * uses saved gameplay data to decide whether the phantasm spawns; if it does, it warps the agent
 * to a door and starts the state machine. PacketFromGame can also spawn it at a given location.
 * Damage only drains the stun pool: reaching zero triggers "HitStrong" and makes it invulnerable
 * until ResetHealth is called.
 */
using UnityEngine;
using Cinemachine;

public class HazardPhantasm : EnemyBrain
{
    public float stuntHealth = 60f;
    public Transform playerGrabPosition;

    public CinemachineVirtualCamera grabCamera;
    public CinemachineVirtualCamera deathCamera;

    public bool debugPrints;

    private float m_currentHealth;
    private bool m_invulnerable;


    private CapsuleCollider m_bodyCollider;

    private ManagerRefs m_managerRefs;

    protected override void Awake()
    {
        // Survives scene loads, so scene entry and exit switch it on and off instead of recreating
        // it.
        DontDestroyOnLoad(this);

        m_ownGO = this.gameObject;
        m_navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        m_bodyCollider = GetComponent<CapsuleCollider>();
        m_NPCColliderDetectEnemy = GetComponent<NPCColliderDetectEnemy>();

        // Speed stays at zero until a spawn sets it to walkSpeed.
        m_navMeshAgent.speed = 0f;

        grabCamera.enabled = false;
        deathCamera.enabled = false;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        m_navMeshAgent = null;
        grabCamera = null;
        deathCamera = null;
        m_bodyCollider = null;
        m_NPCColliderDetectEnemy = null;
    }

    protected override void EnemyTurnOn()
    {
        m_animatorOverride = new AnimatorOverrideController(m_animatorSM.runtimeAnimatorController);
        m_animatorSM.gameObject.SetActive(true);
        StateMachineStart();
        m_animatorSM.SetBool("start", true);

        // If the game is already paused when it turns on, movement and state behaviours are paused
        // at once.
        if (isPaused)
        {
            PauseMovement();
            PauseStateMachineBehaviours(true);
        }
    }


    #region UPDATE

    public void InitialSetup(ManagerRefs managerRefs)
    {
        // Starts hidden and not updating. This must run before OnSceneEnter, which reads the
        // managers stored here.
        gameObject.SetActive(false);
        shouldUpdate = false;

        this.m_managerRefs = managerRefs;

        m_enemiesManager = managerRefs.enemiesManager;
        sceneData = managerRefs.gameplaySceneManager.GetSceneData();
        playerManager = managerRefs.characterManager;
        sceneManager = managerRefs.gameplaySceneManager;
        userDataManager = managerRefs.userDataManager;
    }

    public void OnSceneEnter()
    {
        SceneDataSO.ScenePhantasmData scenePhantasmData =
            sceneData.GetScenePhantasmData(sceneManager.GetCurrentSceneID());
        SceneEntrancePoints entrancePoints = sceneManager.GetSceneEntrancePoints();
        GameplayData gameplayData = userDataManager.GetActualGameplayData();

        // When the phantasm is switched off in saved data, both the brain and its animator object
        // are hidden.
        if (!userDataManager.GetPhantasmState())
        {
            gameObject.SetActive(false);
            m_animatorSM.gameObject.SetActive(false);

            return;
        }

        // With one entrance or none, the phantasm does not appear.
        if (entrancePoints.sceneEntranceList.Count <= 1)
        {
            // No hay puertas disponibles
            gameObject.SetActive(false);
            m_animatorSM.gameObject.SetActive(false);

            return;
        }

        string lastDoorFaced = userDataManager.GetLastDoor();
        PhantasmSettingsSO phantasmSettings = sceneData.phantasmSettings;

        float phantasmProbability = scenePhantasmData.probability;

        // A scene with zero probability returns without changing the counter or the active state.
        if (phantasmProbability <= 0)
        {
            return;
        }

        // Counts scenes that passed the checks above since the last appearance. The counter lives
        // in gameplay data.
        gameplayData.phantasmHiddensDoorCount++;

        // Nothing can appear during the first scenesToStart counted scenes.
        if (gameplayData.phantasmHiddensDoorCount <= phantasmSettings.scenesToStart)
        {
            return;
        }

        // Probability ramps linearly from startProbability to 1. Example: scenesToStart 2,
        // scenesToMaxProbability 4, startProbability 0.2. At count 3, extra is 1 and probability
        // is 1 × 0.8 / 4 + 0.2 = 0.4. From count 6 on, it is 1.
        int extraHiddensCount = gameplayData.phantasmHiddensDoorCount - phantasmSettings.scenesToStart;
        if (extraHiddensCount >= phantasmSettings.scenesToMaxProbability)
        {
            phantasmProbability = 1f;
        }
        else
        {
            float startProbability = phantasmSettings.startProbability;
            int maxExtraHiddens = phantasmSettings.scenesToMaxProbability;

            phantasmProbability = (extraHiddensCount * (1f - startProbability) / (float)maxExtraHiddens) +
                                  startProbability;
        }

        // A failed roll hides the phantasm but keeps the counter, so the next counted scene has a
        // higher chance.
        if (Random.Range(0f, 1f) > phantasmProbability)
        {
            gameObject.SetActive(false);
            if (debugPrints)
            {
                Debug.LogWarning("Check de Probabilidad fallado! No aparece Fantasma");
            }

            return;
        }

        // Appearing restarts the ramp from zero.
        gameplayData.phantasmHiddensDoorCount = 0;

        System.Collections.Generic.List<Vector3> doorPositions = new System.Collections.Generic.List<Vector3>();
        foreach (SceneEntrancePoints.EntrancePointData entranceData in entrancePoints.sceneEntranceList)
        {
            // Leaves out the door named as the last one used, unless no name is stored.
            if (string.IsNullOrEmpty(lastDoorFaced) || entranceData.Name != lastDoorFaced)
            {
                doorPositions.Add(entranceData.TransformData.position);
            }
        }

        // Integer Random.Range excludes its upper bound, so the index always falls inside the
        // collected list.
        Vector3 appearPosition = doorPositions[Random.Range(0, doorPositions.Count)];

        shouldUpdate = true;
        gameObject.SetActive(true);

        if (debugPrints)
        {
            Debug.LogWarning("Aparece Fantasma en puerta:" + lastDoorFaced);
        }

        m_managerRefs.musicManager.StartPhantasmMusic(2f);

        m_navMeshAgent.Warp(appearPosition);
        m_navMeshAgent.speed = walkSpeed;
        StateMachineStart();
        m_animatorSM.SetBool("start", true);

        // Each appearance starts with full stun health, and the melee attack is stopped.
        ResetHealth();
        GetMeleeAttackBase(0).StopAttack();
    }

    public void OnSceneExit()
    {
        gameObject.SetActive(false);
        shouldUpdate = false;
    }

    public override void ReceiveDamage(AttackData attackData)
    {
        // The hit sound plays even while invulnerable.
        PlayReceiveHitSound(attackData);

        if (m_invulnerable)
        {
            return;
        }

        Vector3 targetPosition = GetTargetPosition();
        float distanceToTarget = Vector3.Distance(targetPosition, transform.position);
        // Damage depends on the distance between the phantasm and the player.
        m_currentHealth -= attackData.GetDamageByDistance(distanceToTarget);

        // Example: stuntHealth 60 and hits of 25 damage leave 35 and then 10, each playing
        // HitLight. The third hit drops it to -15 and triggers HitStrong.
        if (m_currentHealth <= 0f)
        {
            m_invulnerable = true;
            m_animatorSM.SetTrigger("HitStrong");
        }
        else
        {
            m_animatorSM.SetTrigger("HitLight");
        }
    }

    public void ResetHealth()
    {
        m_currentHealth = stuntHealth;
        m_invulnerable = false;
    }

    #endregion

    public Vector3 GetTargetPosition()
    {
        return playerManager.PlayerReferences().position;
    }

    public void StopMovement()
    {
        m_navMeshAgent.ResetPath();
    }

    /// <summary>
    /// Never reports death, so running out of health only stuns it.
    /// </summary>
    public override bool IsDead()
    {
        return false;
    }

    public EnemiesManager GetEnemiesManager()
    {
        return m_enemiesManager;
    }

    public CinemachineVirtualCamera GetGrabCamera()
    {
        return grabCamera;
    }

    public CinemachineVirtualCamera GetDeathCamera()
    {
        return deathCamera;
    }

    public CapsuleCollider GetBodyCollider()
    {
        return m_bodyCollider;
    }

    public void PacketFromGame(EnemiesManager.GhostControlPacket ghostPacket)
    {
        // Packets with turnOn false are ignored. The callback runs only after the spawn has
        // started.
        if (ghostPacket.turnOn)
        {
            shouldUpdate = true;

            gameObject.SetActive(true);
            m_navMeshAgent.Warp(ghostPacket.location.position);
            m_navMeshAgent.speed = walkSpeed;
            StateMachineStart();
            m_animatorSM.SetBool("start", true);

            ghostPacket.Callback();
        }
    }
}
