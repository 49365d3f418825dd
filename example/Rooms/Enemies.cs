using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

// The enemies: the roaming phantasm the enemies manager holds, and the office's patrolling ones.
public static partial class Rooms
{
    // The phantasm: an enemy brain that keeps itself across loads and stays off until the flow
    // calls it (the office's mirror) or, once awake, a room's phantasm probability lets it appear
    // at a door. It walks to the player, grabs her within reach and bites her until she breaks
    // free; then it waits a while and comes again.
    static HazardPhantasm BuildPhantasm()
    {
        GameObject go = Build.Go("HazardPhantasm");
        go.layer = MonsterLayer;
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<CapsuleCollider>().isTrigger = true;
        HazardPhantasm phantasm = go.AddComponent<HazardPhantasm>();
        phantasm.enemyUID = "HazardPhantasm";
        phantasm.walkSpeed = 2f;
        // The held player stands right in front of it, inside its bite.
        phantasm.playerGrabPosition = Build.Go("GrabPosition", go.transform).transform;
        phantasm.playerGrabPosition.localPosition = new Vector3(0f, 0f, 0.8f);
        phantasm.playerGrabPosition.localRotation = Quaternion.Euler(0f, 180f, 0f);
        phantasm.grabCamera = Build.Add<CinemachineVirtualCamera>("GrabCamera", go.transform);
        phantasm.deathCamera = Build.Add<CinemachineVirtualCamera>("DeathCamera", go.transform);

        // Its reach: a trigger in front that tells it the player is close enough to grab.
        GameObject reach = Build.Go("GrabReach", go.transform);
        reach.layer = MonsterLayer;
        reach.transform.localPosition = new Vector3(0f, 1f, 0.8f);
        BoxCollider reachBox = reach.AddComponent<BoxCollider>();
        reachBox.isTrigger = true;
        reachBox.size = new Vector3(1f, 2f, 1.2f);
        reachBox.enabled = false;
        phantasm.enemyPlayerDetector = reach.AddComponent<EnemyPlayerDetector>();
        phantasm.enemyPlayerDetector.colliderDetector = reachBox;

        // Its bite: a grab attack that hurts the held player at the start of each bite.
        GameObject attack = Build.Go("PhantasmBite", go.transform);
        attack.layer = MonsterLayer;
        attack.transform.localPosition = new Vector3(0f, 1f, 0.8f);
        BoxCollider hitbox = attack.AddComponent<BoxCollider>();
        hitbox.isTrigger = true;
        hitbox.size = new Vector3(1f, 2f, 1.2f);
        BoxAttack melee = attack.AddComponent<BoxAttack>();
        melee.isGrabAttack = true;
        Build.Set(melee, "ownerGO", go);
        Build.Set(melee, "weaponTip", attack.transform);
        Build.Set(melee, "m_damage", 25f);
        phantasm.meleeAttackBase = melee;

        // States as HazardPhantasm ("start", HitLight, HitStrong), its state behaviours (Grab,
        // GrabSuccess, ReleasePlayer, StopWaiting, EndHit) and the player's grab ("Bite") expect.
        AnimatorControllerAsset controller = new AnimatorControllerAsset("Phantasm");
        controller.AddParameter("start", AnimatorControllerParameterType.Bool);
        controller.AddParameter("Speed", AnimatorControllerParameterType.Float);
        foreach (string tr in new[] { "HitLight", "HitStrong", "EndHit", "Grab", "GrabSuccess", "ReleasePlayer", "StopWaiting", "PlayerKilled" })
        {
            controller.AddParameter(tr, AnimatorControllerParameterType.Trigger);
        }
        AnimatorStateMachine root = controller.AddLayer("Base Layer").stateMachine;
        AnimatorState idle = root.AddState("Idle");
        AnimatorState walking = root.AddState("Walking", new AnimationClip { name = "Phantasm_Walk", length = 1.2f, isLooping = true });
        walking.AddStateMachineBehaviour<PhantasmSM_Walking>();
        AnimatorState grab = root.AddState("Grab", new AnimationClip { name = "Phantasm_Grab", length = 0.8f });
        grab.AddStateMachineBehaviour<PhantasmSM_Grab>();
        AnimatorState bite = root.AddState("Bite", new AnimationClip { name = "Phantasm_Bite", length = 3f });
        bite.AddStateMachineBehaviour<PhantasmSM_Bite>();
        AnimatorState wait = root.AddState("Wait", new AnimationClip { name = "Phantasm_Wait", length = 2f, isLooping = true });
        // After letting the player go it waits five seconds before coming again.
        Build.Set(wait.AddStateMachineBehaviour<PhantasmSM_Wait>(), "m_waitTime", 5f);
        AnimatorState killed = root.AddState("PlayerKilled", new AnimationClip { name = "Phantasm_Kill", length = 3f });
        killed.AddStateMachineBehaviour<PhantasmSM_PlayerKilled>();
        AnimatorState hitLight = root.AddState("HitLight", new AnimationClip { name = "Phantasm_HitLight", length = 0.6f });
        hitLight.AddStateMachineBehaviour<EnemySM_PhantasmHitLight>();
        AnimatorState hitStrong = root.AddState("HitStrong", new AnimationClip { name = "Phantasm_HitStrong", length = 2f });
        hitStrong.AddStateMachineBehaviour<EnemySM_PhantasmHitStrong>();
        Quick(idle.AddTransition(walking)).AddCondition(AnimatorConditionMode.If, 0f, "start");
        Quick(walking.AddTransition(grab)).AddCondition(AnimatorConditionMode.If, 0f, "Grab");
        Quick(grab.AddTransition(bite)).AddCondition(AnimatorConditionMode.If, 0f, "GrabSuccess");
        AtEnd(grab.AddTransition(walking));
        Quick(bite.AddTransition(wait)).AddCondition(AnimatorConditionMode.If, 0f, "ReleasePlayer");
        Quick(wait.AddTransition(walking)).AddCondition(AnimatorConditionMode.If, 0f, "StopWaiting");
        Quick(hitLight.AddTransition(walking)).AddCondition(AnimatorConditionMode.If, 0f, "EndHit");
        AtEnd(hitLight.AddTransition(walking));
        AnyState(root, hitLight).AddCondition(AnimatorConditionMode.If, 0f, "HitLight");
        AnyState(root, hitStrong).AddCondition(AnimatorConditionMode.If, 0f, "HitStrong");
        AnyState(root, killed).AddCondition(AnimatorConditionMode.If, 0f, "PlayerKilled");
        GameObject model = Build.Go("Model", go.transform);
        Animator animator = model.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        phantasm.m_animatorSM = animator;
        return phantasm;
    }

    // The office's enemies, in the wave groups the enemies' wave manager switches (a new game
    // has wave 0 on): wave 0 holds the first enemy, which idles, then patrols between two points
    // at the far end of the room, chases and attacks the player it sees, takes hits and dies;
    // wave 1 (Waves.cs: it comes when an enemy falls) holds the second, patrolling along the far
    // wall; waves 2 and 3 are empty. Their see and hear triggers stay low and far from the
    // room's other triggers.
    static SingleSceneEnemyManager OfficeEnemy()
    {
        SingleSceneEnemyManager manager = Build.Add<SingleSceneEnemyManager>("SingleSceneEnemyManager");
        Transform waves = Build.Go(EnemyWaveManager.k_SceneWaveRootFolder, manager.transform).transform;
        Monster(EnemyInstance, Build.Go("Wave0", waves).transform, new Vector3(-3f, 0f, 5f), new Vector3(3f, 0f, 5f));
        Monster(SecondEnemyInstance, Build.Go("Wave1", waves).transform, new Vector3(3f, 0f, 7f), new Vector3(-3f, 0f, 7f));
        Build.Go("Wave2", waves);
        Build.Go("Wave3", waves);
        return manager;
    }

    static void Monster(string uid, Transform wave, Vector3 from, Vector3 to)
    {
        GameObject go = Build.Go("Monster", wave);
        go.layer = MonsterLayer;
        go.tag = "Enemy"; // what the player's weapons hit
        go.transform.position = from;
        go.AddComponent<NavMeshAgent>();
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0f, 0.9f, 0f);
        body.height = 1.8f;
        body.radius = 0.3f;
        go.AddComponent<Rigidbody>().isKinematic = true;
        EnemyStats stats = go.AddComponent<EnemyStats>();
        stats.EnemyTypeID = EnemyType;
        stats.MaxChaseDistance = 8f;
        Build.Set(stats, "m_startStateHash", Animator.StringToHash("Idle"));

        NPCColliderDetectEnemy detect = go.AddComponent<NPCColliderDetectEnemy>();
        detect.DetectableTag = "Player";
        detect.EyesPosition = Build.Go("Eyes", go.transform).transform;
        detect.EyesPosition.localPosition = new Vector3(0f, 1.6f, 0f);
        detect.IgnoreToFindMeMask = 1 << FloorLayer;
        detect.SeeColliders.Add(Detector("See", go.transform, new Vector3(0f, 1f, 2.5f), new Vector3(3f, 2f, 5f)));
        detect.HearColliders.Add(Detector("Hear", go.transform, new Vector3(0f, 1f, 0f), new Vector3(4f, 2f, 4f)));

        EnemyBrain brain = go.AddComponent<EnemyBrain>();
        brain.enemyUID = uid;
        brain.walkSpeed = 1f;
        brain.runSpeed = 2.2f;
        brain.typeOfPatrol = EnemyBrain.TypeOfPatrol.BackAndForth;
        brain.triggersToReset = new string[0];
        Build.Set(brain, "patrolPoints", new System.Collections.Generic.List<PatrolPoint>
        {
            PatrolPoint("PatrolA", wave, from),
            PatrolPoint("PatrolB", wave, to),
        });
        brain.defaultHitAnimationClip = EnemyClip("Hit");
        brain.enemyReactions = Reactions();

        // The melee hitbox in front of it, reaching a player at the attack distance (1.7), off
        // until an attack swings it.
        GameObject attack = Build.Go("MeleeAttack", go.transform);
        attack.layer = MonsterLayer;
        attack.transform.localPosition = new Vector3(0f, 1f, 1.2f);
        BoxCollider hitbox = attack.AddComponent<BoxCollider>();
        hitbox.isTrigger = true;
        hitbox.size = new Vector3(0.8f, 1f, 1.2f);
        BoxAttack melee = attack.AddComponent<BoxAttack>();
        Build.Set(melee, "ownerGO", go);
        Build.Set(melee, "m_damage", 25f);
        Build.Set(melee, "weaponTip", attack.transform);
        brain.meleeAttackBase = melee;

        GameObject model = Build.Go("Model", go.transform);
        Animator animator = model.AddComponent<Animator>();
        animator.runtimeAnimatorController = EnemyAnimator();
        brain.m_animatorSM = animator;
        // The attack clip's events swing the hitbox on and off through this proxy.
        model.AddComponent<EnableAttackBoxProxy>().m_attackBase = melee;
    }

    // Its hit clips for the pistol's shots, from the front and from behind.
    static EnemyReactionsToDamageSO s_reactions;

    static EnemyReactionsToDamageSO Reactions()
    {
        if (s_reactions == null)
        {
            s_reactions = Build.Asset<EnemyReactionsToDamageSO>("MonsterReactions");
            s_reactions.Reactions = new[]
            {
                new ReactionData
                {
                    weapon = WeaponType.OneHanded,
                    hitAnimationFront = new AnimationClip { name = "Monster_HitFront", length = 0.6f },
                    hitAnimationBack = new AnimationClip { name = "Monster_HitBack", length = 0.6f },
                },
            };
        }
        return s_reactions;
    }

    static ColliderDetector Detector(string name, Transform parent, Vector3 center, Vector3 size)
    {
        GameObject go = Build.Go(name, parent);
        go.layer = MonsterLayer;
        go.transform.localPosition = center;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return go.AddComponent<ColliderDetector>();
    }

    static PatrolPoint PatrolPoint(string name, Transform parent, Vector3 position)
    {
        PatrolPoint point = Build.Add<PatrolPoint>(name, parent);
        point.transform.position = position;
        return point;
    }

    static AnimatorControllerAsset s_enemyAnimator;
    static readonly System.Collections.Generic.Dictionary<string, AnimationClip> s_enemyClips = new System.Collections.Generic.Dictionary<string, AnimationClip>();

    static AnimationClip EnemyClip(string name)
    {
        EnemyAnimator();
        return s_enemyClips[name];
    }

    // The enemy's controller: states as EnemyStats' start state ("Idle") and the enemy state
    // behaviours' triggers (Patrol, Chase, MeleeAttack, Hit, EndHit, Dead) expect.
    static AnimatorControllerAsset EnemyAnimator()
    {
        if (s_enemyAnimator != null)
        {
            return s_enemyAnimator;
        }
        s_enemyClips.Clear();
        AnimatorControllerAsset c = new AnimatorControllerAsset("Monster");
        foreach (string f in new[] { "Speed", "AttackIndex", "LightHitIndex", "MultiplierCancel" })
        {
            c.AddParameter(f, AnimatorControllerParameterType.Float);
        }
        foreach (string tr in new[] { "Idle", "Patrol", "Chase", "MeleeAttack", "BackMeleeAttack", "Taunt", "Hit", "HitStrong", "EndHit", "Dead", "Dying", "PlayerKilled", "StopWaiting", "Lying" })
        {
            c.AddParameter(tr, AnimatorControllerParameterType.Trigger);
        }
        AnimatorStateMachine root = c.AddLayer("Base Layer").stateMachine;
        AnimatorState idle = root.AddState("Idle", NewEnemyClip("Idle", 2f, true));
        idle.AddStateMachineBehaviour<EnemySM_SimpleIdle>();
        AnimatorState patrol = root.AddState("Patrol", NewEnemyClip("Walk", 1.2f, true));
        patrol.AddStateMachineBehaviour<EnemySM_Patrol>();
        AnimatorState chase = root.AddState("Chase", NewEnemyClip("Run", 0.8f, true));
        chase.AddStateMachineBehaviour<EnemySM_ChaseTarget>();
        // The attack state is named as the melee attack type; its clip swings the hitbox in the
        // middle. After the swing it chases again (no taunt).
        AnimationClip swing = NewEnemyClip("MeleeAttack", 1.2f);
        swing.events = new[]
        {
            new AnimationEvent { time = 0.4f, functionName = "TurnOnAttackCollision" },
            new AnimationEvent { time = 0.9f, functionName = "TurnOffAttackCollision" },
        };
        AnimatorState attack = root.AddState("MeleeAttack", swing);
        Build.Set(attack.AddStateMachineBehaviour<EnemySM_SimpleAttack>(), "m_tauntProbability", 0f);
        AnimatorClip(root, "Hit", 0.6f, out AnimatorState hit);
        hit.AddStateMachineBehaviour<EnemySM_Hit>();
        AnimatorClip(root, "Dead", 2f, out AnimatorState dead);
        dead.AddStateMachineBehaviour<EnemySM_SimpleDead>();

        Quick(idle.AddTransition(patrol)).AddCondition(AnimatorConditionMode.If, 0f, "Patrol");
        Quick(idle.AddTransition(chase)).AddCondition(AnimatorConditionMode.If, 0f, "Chase");
        Quick(patrol.AddTransition(chase)).AddCondition(AnimatorConditionMode.If, 0f, "Chase");
        Quick(patrol.AddTransition(idle)).AddCondition(AnimatorConditionMode.If, 0f, "Idle");
        Quick(chase.AddTransition(patrol)).AddCondition(AnimatorConditionMode.If, 0f, "Patrol");
        Quick(chase.AddTransition(attack)).AddCondition(AnimatorConditionMode.If, 0f, "MeleeAttack");
        AtEnd(attack.AddTransition(chase));
        Quick(hit.AddTransition(chase)).AddCondition(AnimatorConditionMode.If, 0f, "EndHit");
        AtEnd(hit.AddTransition(chase));
        AnyState(root, hit).AddCondition(AnimatorConditionMode.If, 0f, "Hit");
        AnyState(root, dead).AddCondition(AnimatorConditionMode.If, 0f, "Dead");

        s_enemyAnimator = c;
        return c;
    }

    static AnimationClip NewEnemyClip(string name, float length, bool loop = false)
    {
        AnimationClip clip = new AnimationClip { name = "Monster_" + name, length = length, isLooping = loop };
        s_enemyClips[name] = clip;
        return clip;
    }

    static void AnimatorClip(AnimatorStateMachine root, string name, float length, out AnimatorState state)
    {
        state = root.AddState(name, NewEnemyClip(name, length));
    }
}
