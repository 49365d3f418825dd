/*
 * Builds the player character object and the one animator controller every player shares.
 * BuildPlayer adds the physics body, movement, animation, face, skins, weapons, lantern, camera
 * point and light detector, and hands each to PlayerController, often through Build.Set on named
 * fields. PlayerAnimator builds the controller once and caches it in a static field, recording
 * every clip it creates by name. PlayerClip looks clips up in that record, so the wounded and arms
 * override links point at the very clips the controller's states play. Quick, AtEnd and AnyState
 * set the timing shared by all of its transitions.
 */
using UnityEngine;

// Caroline, the player, as each room holds her: controller, movement, body, rig, lantern, skins,
// weapon points and the animator controller her state behaviours run on.
public static partial class Rooms
{
    /// <summary>
    /// Returns the PlayerController; the position is applied after the object is created under the
    /// given parent.
    /// </summary>
    static PlayerController BuildPlayer(Transform parent, Vector3 position)
    {
        GameObject go = Build.Go("Caroline", parent);
        go.transform.position = position;
        go.tag = "Player";
        go.layer = PlayerLayer;

        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = false; // PlayerMovement applies gravity itself
        body.constraints = RigidbodyConstraints.FreezeRotation;
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 0.9f, 0f);
        capsule.height = 1.8f;
        capsule.radius = 0.3f;

        // The flow trigger zones (PlayerDetector) look for this on the collider that enters them.
        go.AddComponent<PlayerFlowTriggerCollider>();

        PlayerMovement movement = go.AddComponent<PlayerMovement>();
        Build.Set(movement, "m_walkSpeed", 1.5f);
        Build.Set(movement, "m_runSpeed", 3.5f);
        Build.Set(movement, "turnSmoothTime", 0.2f);
        Build.Set(movement, "speedSmoothTime", 0.1f);
        Build.Set(movement, "correctionTurnSpeed", 1f);

        Animator animator = go.AddComponent<Animator>();
        // The override controller wraps the single cached controller, so every player has the same
        // states and parameters; the same override object goes to PlayerController below.
        AnimatorOverrideController overrides = new AnimatorOverrideController(PlayerAnimator());
        animator.runtimeAnimatorController = overrides;

        PlayerController player = go.AddComponent<PlayerController>();
        Build.Set(player, "m_moveBehaviour", movement);
        Build.Set(player, "m_anim", animator);
        player.m_animatorOverride = overrides;
        player.playerAnimationEventsProxy = go.AddComponent<PlayerAnimationEventsProxy>();

        FaceExpressionController face = go.AddComponent<FaceExpressionController>();
        Build.Set(player, "m_faceController", face);

        // Body: the mesh root (with the step sounds) and the rig the weapons hang from.
        GameObject mesh = Build.Go("Mesh", go.transform);
        PlayerStepsReceiver steps = mesh.AddComponent<PlayerStepsReceiver>();
        // These names must match the rig children made below ("foot.L", "foot.R"); renaming one
        // side alone breaks the lookup by name.
        steps.leftFootBone = "foot.L";
        steps.rightFootBone = "foot.R";
        // A layer mask holding only the floor layer's bit; if FloorLayer were 8, the mask would be
        // 1 << 8 = 256.
        steps.floorLayer = 1 << FloorLayer;
        player.playerMeshRoot = mesh;
        player.PlayerMesh = mesh;
        GameObject rig = Build.Go("Rig", go.transform);
        Build.Go("foot.L", rig.transform);
        Build.Go("foot.R", rig.transform);
        // The hands hold the weapons at chest height, pointing ahead.
        Build.Go("hand.L", rig.transform).transform.localPosition = new Vector3(-0.3f, 1.3f, 0.3f);
        Build.Go("hand.R", rig.transform).transform.localPosition = new Vector3(0.3f, 1.3f, 0.3f);
        Build.Go("head", rig.transform).transform.localPosition = new Vector3(0f, 1.6f, 0f);

        // Skins: each one a mesh under the body.
        CarolineSkinSwitcher skins = go.AddComponent<CarolineSkinSwitcher>();
        skins.skinList = new System.Collections.Generic.List<CarolineSkin>
        {
            new CarolineSkin { id = CarolineSkinsEnum.DEFAULT, meshes = new System.Collections.Generic.List<GameObject> { Build.Go("SkinDefault", mesh.transform) } },
            new CarolineSkin { id = CarolineSkinsEnum.STEAMPUNK, meshes = new System.Collections.Generic.List<GameObject> { Build.Go("SkinSteampunk", mesh.transform) } },
            new CarolineSkin { id = CarolineSkinsEnum.NURSE, meshes = new System.Collections.Generic.List<GameObject> { Build.Go("SkinNurse", mesh.transform) } },
        };
        player.skinChanger = skins;

        // Weapons hang from the hands through their weapon points.
        PlayerWeaponBehaviour weapons = go.AddComponent<PlayerWeaponBehaviour>();
        weapons.PlayerRig = rig;
        // These strings must stay equal to the names of the hand objects created above.
        weapons.LeftHandBoneName = "hand.L";
        weapons.RightHandBoneName = "hand.R";
        weapons.LeftHandWeaponPoint = WeaponPoint("LeftWeaponPoint", go.transform);
        weapons.RightHandWeaponPoint = WeaponPoint("RightWeaponPoint", go.transform);
        player.weaponBehaviour = weapons;

        // The lantern: its mesh and its lights. The lit light's zone, around the light detector
        // (below), keeps her out of the darkness; it has a body of its own, since colliders of
        // one body never meet.
        LanternSwitcher lantern = go.AddComponent<LanternSwitcher>();
        lantern.meshTargets = Build.Go("LanternMesh", go.transform);
        lantern.lightTargets = Build.Go("LanternLights", go.transform);
        lantern.lightTargets.AddComponent<Light>();
        GameObject lanternZone = Build.Go("LightZone", lantern.lightTargets.transform);
        // Raised to y = 5, the same height as the light detector, so the two triggers can overlap.
        lanternZone.transform.localPosition = new Vector3(0f, 5f, 0f);
        BoxCollider lanternBox = lanternZone.AddComponent<BoxCollider>();
        lanternBox.isTrigger = true;
        lanternBox.size = Vector3.one;
        lanternZone.AddComponent<LightZoneColliderUpdater>();
        // A kinematic body is not moved by gravity or forces, so the zone just follows the
        // player's transform.
        lanternZone.AddComponent<Rigidbody>().isKinematic = true;
        lantern.meshTargets.SetActive(false); // off until she has the lantern
        lantern.lightTargets.SetActive(false);
        Build.Set(player, "lanternController", lantern);

        // Where the cameras look.
        GameObject track = Build.Go("CameraTrackPoint", go.transform);
        track.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        Build.Set(player, "m_cameraTrackPointReference", track.transform);

        GameObject grabHint = Build.Go("GrabbedHint", go.transform);
        grabHint.AddComponent<SpriteRenderer>();
        player.grabbedHint = grabHint.AddComponent<GrabbedButtonHint>();

        // Clip swaps: wounded locomotion, and arms per weapon.
        AnimationOverrides wounded = Build.Asset<AnimationOverrides>("HealthLocomotionOverrides");
        // The original clips come from PlayerClip, so they are the same clip objects the base
        // layer's Idle and Movement states play.
        wounded.Overrides = new[]
        {
            new AnimationLink { originalClip = PlayerClip("Idle"), overrideClip = new AnimationClip { name = "Idle_Wounded", length = 2f, isLooping = true } },
            new AnimationLink { originalClip = PlayerClip("Walk"), overrideClip = new AnimationClip { name = "Walk_Wounded", length = 1f, isLooping = true } },
        };
        Build.Set(player, "HealthLocomotionOverrides", wounded);
        ArmsAnimations arms = Build.Asset<ArmsAnimations>("ArmsAnimations");
        arms.animationOverrides = new[]
        {
            new ArmsWithWeaponsAnimationLink
            {
                // "Arms" is the clip of the ArmsLayer state; PlayerClip throws for a name
                // PlayerAnimator never created, since it uses the dictionary indexer.
                OriginalClip = PlayerClip("Arms"),
                ArmsAnimations = new[] { new WeaponAnimationLink { Weapon = WeaponType.OneHanded, FullHealthClip = new AnimationClip { name = "Arms_Pistol", length = 1f }, MidHealthClip = new AnimationClip { name = "Arms_Pistol_Wounded", length = 1f } } },
            },
        };
        player.armsAnimations = arms;

        // Light zones are tall triggers; this detector rides high above the player so that it
        // only meets them, not the low hint, flow and stairs triggers.
        GameObject lightDetector = Build.Go("LightDetector", go.transform);
        // The same y = 5 height as the lantern's light zone, so the detector meets it.
        lightDetector.transform.localPosition = new Vector3(0f, 5f, 0f);
        BoxCollider detector = lightDetector.AddComponent<BoxCollider>();
        detector.isTrigger = true;
        detector.size = new Vector3(0.2f, 0.2f, 0.2f);
        lightDetector.AddComponent<PlayerCheckForLights>().player = movement;

        return player;
    }

    static WeaponPoint WeaponPoint(string name, Transform parent)
    {
        WeaponPoint point = Build.Add<WeaponPoint>(name, parent);
        // The mount is a child of the point, so it moves with it.
        point.MountPoint = Build.Go("Mount", point.transform).transform;
        return point;
    }

    // ---- the player's animator controller ----

    static AnimatorControllerAsset s_playerController;
    /// <summary>
    /// Keyed by clip name, not state name: the "Movement" state's clip is stored under "Walk", and
    /// face clips under "Face_" plus the expression.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<string, AnimationClip> s_playerClips = new System.Collections.Generic.Dictionary<string, AnimationClip>();

    static AnimationClip PlayerClip(string name)
    {
        // Builds the controller on first use so the dictionary is filled before the lookup; later
        // calls return the cache at once.
        PlayerAnimator();
        return s_playerClips[name];
    }

    static AnimationClip NewPlayerClip(string name, float length, bool loop = false)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length, isLooping = loop };
        // A repeated name overwrites the earlier entry, so only the last clip made under that name
        // can be looked up.
        s_playerClips[name] = clip;
        return clip;
    }

    // States are named as PlayerMovement ("Idle", "Movement"), the damage code ("HitFront",
    // "HitBehind"), the grab ("Grabbed"), the face (layer 5: the expression names) and
    // PlayerController ("Init") expect; the sub-state machines carry the SceneLinkedSMB machines.
    static AnimatorControllerAsset PlayerAnimator()
    {
        // Built once and reused by every later BuildPlayer and PlayerClip call.
        if (s_playerController != null)
        {
            return s_playerController;
        }
        // Cleared only when a new controller is built, so the dictionary always matches the cached
        // controller's clips.
        s_playerClips.Clear();
        AnimatorControllerAsset c = new AnimatorControllerAsset("Caroline");
        foreach (string f in new[] { "Move", "IdleRotationBlend", "StairsWeight", "RotationAngle", "GrabEnemyIndex", "WeaponType", "AimAngle", "xLook", "yLook" })
        {
            c.AddParameter(f, AnimatorControllerParameterType.Float);
        }
        foreach (string b in new[] { "OnLocomotion", "Aiming", "Dead", "Grabbed" })
        {
            c.AddParameter(b, AnimatorControllerParameterType.Bool);
        }
        foreach (string tr in new[] { "ForceAim", "Reload", "Shoot", "EmptyShoot", "Backdash", "ForceEndShootAnim", "Hit", "HitBack", "FrontHit", "BackHit", "Grab", "Blink", "ShadowsDead" })
        {
            c.AddParameter(tr, AnimatorControllerParameterType.Trigger);
        }

        // Base layer.
        AnimatorStateMachine root = c.AddLayer("Base Layer").stateMachine;
        AnimatorState init = root.AddState("Init", NewPlayerClip("Init", 0.1f));

        AnimatorStateMachine locomotion = root.AddStateMachine("Locomotion");
        locomotion.AddStateMachineBehaviour<PlayerSM_LocomotionMachine>();
        AnimatorState idle = locomotion.AddState("Idle", NewPlayerClip("Idle", 2f, true));
        AnimatorState move = locomotion.AddState("Movement", NewPlayerClip("Walk", 1f, true));
        // With the threshold 0.1 on both sides, Move exactly 0.1 satisfies neither condition, so
        // the current state holds; 0.2 goes to Movement, 0.05 back to Idle.
        Quick(idle.AddTransition(move)).AddCondition(AnimatorConditionMode.Greater, 0.1f, "Move");
        Quick(move.AddTransition(idle)).AddCondition(AnimatorConditionMode.Less, 0.1f, "Move");

        AnimatorStateMachine attack = root.AddStateMachine("Attack");
        attack.AddStateMachineBehaviour<PlayerSM_AttackSubMachine>();
        AnimatorState aim = attack.AddState("Aim", NewPlayerClip("Aim", 1f, true));
        aim.AddStateMachineBehaviour<PlayerSM_Aim>();
        AnimatorState fire = attack.AddState("Fire", NewPlayerClip("Fire", 0.6f));
        fire.AddStateMachineBehaviour<PlayerSM_Shoot>();
        AnimatorState empty = attack.AddState("EmptyShot", NewPlayerClip("EmptyShot", 0.4f));
        AnimatorState reload = attack.AddState("Reload", NewPlayerClip("Reload", 1.2f));
        reload.AddStateMachineBehaviour<PlayerSM_Reload>();
        AnimatorState backdash = attack.AddState("Backdash", NewPlayerClip("Backdash", 0.6f));
        // The dash's speed curve: backwards at the impulse speed, then easing to rest by the clip's end.
        backdash.AddStateMachineBehaviour<PlayerSM_Backdash>().speedCurve = new AnimationCurve(new Keyframe(0f, -1f), new Keyframe(0.5f, -1f), new Keyframe(1f, 0f));
        Quick(aim.AddTransition(fire)).AddCondition(AnimatorConditionMode.If, 0f, "Shoot");
        Quick(aim.AddTransition(empty)).AddCondition(AnimatorConditionMode.If, 0f, "EmptyShoot");
        Quick(aim.AddTransition(reload)).AddCondition(AnimatorConditionMode.If, 0f, "Reload");
        Quick(aim.AddTransition(backdash)).AddCondition(AnimatorConditionMode.If, 0f, "Backdash");
        // Fire has two exits to Aim: at once on ForceEndShootAnim, or after its 0.6-long clip
        // plays through (next line).
        Quick(fire.AddTransition(aim)).AddCondition(AnimatorConditionMode.If, 0f, "ForceEndShootAnim");
        AtEnd(fire.AddTransition(aim));
        AtEnd(empty.AddTransition(aim));
        AtEnd(reload.AddTransition(aim));
        AtEnd(backdash.AddTransition(aim));

        // Init leaves for Locomotion as soon as Dead is false, with no wait for its 0.1-long clip.
        Quick(init.AddTransition(locomotion)).AddCondition(AnimatorConditionMode.IfNot, 0f, "Dead");
        // Raising Aiming from either locomotion state enters the Attack machine; clearing it while
        // in Aim returns to Locomotion.
        Quick(idle.AddTransition(attack)).AddCondition(AnimatorConditionMode.If, 0f, "Aiming");
        Quick(move.AddTransition(attack)).AddCondition(AnimatorConditionMode.If, 0f, "Aiming");
        Quick(aim.AddTransition(locomotion)).AddCondition(AnimatorConditionMode.IfNot, 0f, "Aiming");

        AnimatorStateMachine damage = root.AddStateMachine("Damage");
        damage.AddStateMachineBehaviour<PlayerSM_DamageMachine>();
        AnimatorState hitFront = damage.AddState("HitFront", NewPlayerClip("HitFront", 0.6f));
        AnimatorState hitBehind = damage.AddState("HitBehind", NewPlayerClip("HitBehind", 0.6f));
        // HitBehind is reached only through HitFront, since the any-state Hit transition always
        // lands on HitFront.
        Quick(hitFront.AddTransition(hitBehind)).AddCondition(AnimatorConditionMode.If, 0f, "HitBack");
        // Leaves at the clip's end only while Dead is false; a death is taken by the any-state
        // Dead transition instead.
        AtEnd(hitFront.AddTransition(locomotion)).AddCondition(AnimatorConditionMode.IfNot, 0f, "Dead");
        AtEnd(hitBehind.AddTransition(locomotion)).AddCondition(AnimatorConditionMode.IfNot, 0f, "Dead");

        AnimatorStateMachine grab = root.AddStateMachine("Grab");
        grab.AddStateMachineBehaviour<PlayerSM_GrabMachine>();
        AnimatorState grabbed = grab.AddState("Grabbed", NewPlayerClip("Grabbed", 3f));
        grabbed.AddStateMachineBehaviour<PlayerSM_Grabbed>();
        // Both conditions are required, and the transition does not wait for the 3-long clip: once
        // Grabbed is cleared and she is alive, she returns to Locomotion.
        Quick(grabbed.AddTransition(locomotion)).AddCondition(AnimatorConditionMode.IfNot, 0f, "Grabbed").AddCondition(AnimatorConditionMode.IfNot, 0f, "Dead");

        AnimatorState dead = root.AddState("Dead", NewPlayerClip("Dead", 2f));
        AnimatorState shadowsDead = root.AddState("ShadowsDead", NewPlayerClip("ShadowsDead", 2f));
        // Non-self any-state transitions keep a still-true Dead bool from restarting the Dead
        // state on every frame.
        AnyState(root, dead).AddCondition(AnimatorConditionMode.If, 0f, "Dead");
        AnyState(root, shadowsDead).AddCondition(AnimatorConditionMode.If, 0f, "ShadowsDead");
        AnyState(root, grabbed).AddCondition(AnimatorConditionMode.If, 0f, "Grab");
        AnyState(root, hitFront).AddCondition(AnimatorConditionMode.If, 0f, "Hit");

        // Upper layers: arms (weighted in while a weapon is held), legs (while aiming), head,
        // blinks (layer 4) and facial expressions (layer 5).
        c.AddLayer("ArmsLayer").stateMachine.AddState("Arms", NewPlayerClip("Arms", 1f, true));
        c.AddLayer("LegsLayer").stateMachine.AddState("Legs", NewPlayerClip("Legs", 1f, true));
        c.AddLayer("HeadLayer").stateMachine.AddState("Head", NewPlayerClip("Head", 1f, true));
        AnimatorStateMachine blinkLayer = c.AddLayer("BlinkLayer").stateMachine;
        AnimatorState open = blinkLayer.AddState("EyesOpen", NewPlayerClip("EyesOpen", 1f, true));
        open.AddStateMachineBehaviour<PlayerSM_Blink>();
        AnimatorState blink = blinkLayer.AddState("Blink", NewPlayerClip("Blink", 0.15f));
        // Blink leaves EyesOpen on the trigger and comes back after its 0.15-long clip.
        Quick(open.AddTransition(blink)).AddCondition(AnimatorConditionMode.If, 0f, "Blink");
        AtEnd(blink.AddTransition(open));
        AnimatorStateMachine faces = c.AddLayer("FacialGestures").stateMachine;
        // One looping state per expression, named exactly as the enum member; the "Face_" prefix
        // keeps these clip names apart from other entries such as "Blink".
        foreach (string expression in System.Enum.GetNames(typeof(FaceExpressionController.CarolinExpressions)))
        {
            faces.AddState(expression, NewPlayerClip("Face_" + expression, 1f, true));
        }

        // Cached only after every layer is built, so a PlayerClip call never sees a half-built
        // record.
        s_playerController = c;
        return c;
    }

    // A transition taken at once when its conditions hold.
    static AnimatorStateTransition Quick(AnimatorStateTransition transition)
    {
        // Taken only by its conditions, without waiting for the clip, and blended over 0.1.
        transition.hasExitTime = false;
        transition.duration = 0.1f;
        return transition;
    }

    // A transition taken when the state's clip has played once.
    static AnimatorStateTransition AtEnd(AnimatorStateTransition transition)
    {
        transition.hasExitTime = true;
        // Exit time 1 is normalized: the end of the clip's first play, e.g. 0.6 into the 0.6-long
        // Fire clip.
        transition.exitTime = 1f;
        transition.duration = 0.1f;
        return transition;
    }

    static AnimatorStateTransition AnyState(AnimatorStateMachine root, AnimatorState destination)
    {
        AnimatorStateTransition transition = root.AddAnyStateTransition(destination);
        transition.hasExitTime = false;
        transition.duration = 0.1f;
        // Blocks an any-state transition from firing again into the state already playing while
        // its condition still holds.
        transition.canTransitionToSelf = false;
        return transition;
    }
}
