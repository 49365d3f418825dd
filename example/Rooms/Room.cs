using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

// The two rooms. Each holds SceneRequiredComponents (which loads GameplaySceneComponents when the
// managers are not there yet and then starts the gameplay FSM), a floor, the player, the camera
// rig, entrance points, a light zone and what the later jobs use.
public static partial class Rooms
{
    // The hall: the player's start, the door to the office at the far end, a pistol and its
    // ammo, the two halves of the drawer's key and a letter (Letter.cs) to pick up, a commentary
    // spot, the stairs, the lantern (Lantern.cs), the desk puzzle, in the far left corner a
    // cinematic spot and in the near left corner a cabinet (Cabinet.cs).
    public static void BuildHall()
    {
        RoomParts room = BuildRoom("Hall", new Vector3(0f, 0f, -3f));
        Door(room, HallDoor, new Vector3(0f, 0f, 6f));
        ItemPickup(PistolHintable, new Vector3(3f, 0f, 0f));
        ItemPickup(AmmoHintable, new Vector3(3f, 0f, -2f));
        ItemPickup(KeyHandleHintable, new Vector3(-4.5f, 0f, -2f));
        ItemPickup(KeyBladeHintable, new Vector3(-4.5f, 0f, 1f));
        ItemPickup(LetterHintable, new Vector3(-2.5f, 0f, 5.5f));
        CommentarySpot(HallCommentary, new Vector3(-3f, 0f, -4f));
        Stairs(new Vector3(5f, 0f, -6f), 4);
        Cabinet(new Vector3(-5.5f, 0f, -5.5f));
        room.required.SceneFlowDirector = HallFlow();
        LanternActor(room.required.SceneFlowDirector);

        // Walking into the corner plays its cinematic (3 s, black bars, no curtain); she is
        // left standing just out of it.
        SceneCinematicData cinematic = Build.Add<SceneCinematicData>("Cinematic_" + HallCinematic);
        cinematic.CinematicIDName = HallCinematic;
        cinematic.Director = cinematic.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>();
        cinematic.Director.playableAsset = EngineHost.CreatePlayableAsset("Timeline_HallCorner", 3.0);
        cinematic.EndPoint = Build.Go("CinematicEnd", cinematic.transform).transform;
        cinematic.EndPoint.position = new Vector3(-3f, 0f, 6.5f);
        room.required.SceneCinematicRefs.sceneCinematics = new[] { cinematic };
        Hintable(HallCinematic, cinematic.transform, new Vector3(-5f, 0f, 6.5f), new Vector3(1.5f, 2.5f, 1.5f), false);
    }

    // The office: the door back to the hall, the chapel's electric door in the dark corner, a key,
    // a first-aid kit and the map to pick up, a commentary spot that zooms in, a radio to switch
    // on, a television that plays a video, the patrolling enemies (Enemies.cs, Waves.cs), the
    // mirror (Phantasm.cs), a placed copy of the wall switch flow graph and a padlocked chest
    // (Padlock.cs). The enemies patrol the far half; the spots the player uses stay in the near
    // half, out of their see and hear triggers. Its near camera rides a dolly rail.
    public static void BuildOffice()
    {
        RoomParts room = BuildRoom("Office", new Vector3(2f, 0f, -2f));
        Door(room, OfficeDoor, new Vector3(0f, 0f, -6f));
        Door(room, OfficeChapelDoor, new Vector3(-4f, 0f, -6f));
        ItemPickup(KeyHintable, new Vector3(-4f, 0f, -3f));
        ItemPickup(FirstAidHintable, new Vector3(-4.5f, 0f, 2f));
        ItemPickup(MapHintable, new Vector3(5f, 0f, 1.5f));
        GameObject radio = Build.Go("Radio");
        radio.transform.position = new Vector3(-2f, 0f, 2f);
        HintableBehaviour radioSpot = Hintable(RadioHintable, radio.transform, radio.transform.position, new Vector3(1.5f, 2.5f, 1.5f), false);
        Build.Set(radioSpot.gameObject.AddComponent<ActionableSound>(), "sfxID", RadioSound);
        GameObject tv = Build.Go("Television");
        tv.transform.position = new Vector3(2.5f, 0f, 3f);
        Hintable(TvHintable, tv.transform, tv.transform.position, new Vector3(1.5f, 2.5f, 1.5f), false);
        HintableBehaviour look = CommentarySpot(OfficeCommentary, new Vector3(4f, 0f, -1f));
        Chest(new Vector3(-0.5f, 0f, 0.3f));
        room.required.SingleSceneEnemyManager = OfficeEnemy();

        // Its commentary zooms to a camera over the papers, and back to the room's cameras after.
        CinemachineVirtualCamera zoom = Build.Add<CinemachineVirtualCamera>("CM OfficeLookZoom", look.transform.parent);
        zoom.transform.position = new Vector3(4f, 1.6f, -2.5f);
        zoom.Priority = 0;
        look.gameObject.AddComponent<InteractiveZoomHintable>().m_virtualCamera = zoom;

        // The near camera rides a dolly rail along the near wall, keeping its distance to the
        // player as she crosses the room.
        GameObject near = room.required.CameraGameplayRefs.MainVirtualCamera.transform.Find("CM Near").gameObject;
        CinemachineSmoothPath rail = Build.Add<CinemachineSmoothPath>("DollyRail");
        rail.m_Waypoints = new[]
        {
            new CinemachineSmoothPath.Waypoint { position = new Vector3(-5f, 5f, -16f) },
            new CinemachineSmoothPath.Waypoint { position = new Vector3(5f, 5f, -16f) },
        };
        CinemachineDollyCart cart = near.AddComponent<CinemachineDollyCart>();
        cart.m_Path = rail;
        cart.m_Position = 5f;
        CinemachineAutoDollyFollower follower = near.AddComponent<CinemachineAutoDollyFollower>();
        follower.m_DollyCart = cart;
        follower.m_DistanceToFollow = 14.5f;
        room.required.SceneFlowDirector = OfficeFlow();
        MirrorActors(room.required.SceneFlowDirector);

        // The near-left corner is dark until the global lights are on: the room's lamps light
        // the rest (the far part and the door side), and the corner lamp, which follows the
        // global lights (the wall switch turns them on), lights the corner.
        SceneLights lights = room.required.SceneLights;
        BoxCollider main = lights.lights.GetComponentInChildren<BoxCollider>();
        main.center = new Vector3(0f, 0f, 2f);
        main.size = new Vector3(12f, 8f, 12f);
        Lamp("OfficeDoorLamp", lights.lights.transform, new Vector3(2f, 3f, -6f), new Vector3(8f, 8f, 4f));
        lights.lightsArray[0].transform.position = new Vector3(-4f, 3f, -6f);
    }

    // A room with nothing but the shell (the debug menu's normal load test goes through these).
    public static void BuildShell(string name)
    {
        BuildRoom(name, new Vector3(0f, 0f, -3f));
    }

    class RoomParts
    {
        public SceneRequiredComponents required;
        public PlayerController player;
        public SceneEntrancePoints entrances;
    }

    // The shell every room shares. The player starts at "init" (a new game) or at the door she
    // came through.
    static RoomParts BuildRoom(string name, Vector3 start)
    {
        RoomParts room = new RoomParts();
        room.required = Build.Add<SceneRequiredComponents>("SceneRequiredComponents");

        Floor(name + "Floor", new Vector3(0f, -0.5f, 0f), new Vector3(12f, 1f, 16f));

        room.player = BuildPlayer(null, start);
        room.required.PlayerController = room.player;
        room.required.CameraGameplayRefs = CameraRig(room.player);

        room.entrances = Build.Add<SceneEntrancePoints>("SceneEntrancePoints");
        Transform init = Build.Go("Entrance_init", room.entrances.transform).transform;
        init.position = start;
        room.entrances.sceneEntranceList = new List<SceneEntrancePoints.EntrancePointData>
        {
            new SceneEntrancePoints.EntrancePointData { Name = "init", TransformData = init },
        };
        room.required.SceneEntrancePoints = room.entrances;
        room.required.SceneCinematicRefs = Build.Add<SceneCinematicRefs>("SceneCinematicRefs");

        room.required.SceneLights = Lights(name);
        return room;
    }

    // A spot the player can act on: a low trigger with the hintable and its hint mark. Used
    // hintables hide their parent (the pickup) when HideParentOnUsedHintable is set.
    static HintableBehaviour Hintable(string id, Transform parent, Vector3 position, Vector3 size, bool hideParent)
    {
        GameObject go = Build.Go("Hintable_" + id, parent);
        go.transform.position = position + new Vector3(0f, size.y / 2f, 0f);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        HintableBehaviour hintable = go.AddComponent<HintableBehaviour>();
        hintable.HintableIDName = id;
        hintable.HideParentOnUsedHintable = hideParent;
        GameObject mark = Build.Go("HintMark", go.transform);
        mark.AddComponent<SpriteRenderer>();
        mark.AddComponent<SwapSpriteControls>();
        hintable.Hint = mark;
        return hintable;
    }

    // The door of a door pair: its hintable id is the door's id in the data asset; the door
    // animator shows it open or closed; the entrance point in front of it is where the player
    // arrives through it.
    static void Door(RoomParts room, string doorId, Vector3 position)
    {
        GameObject door = Build.Go("Door_" + doorId);
        door.transform.position = position;
        HintableBehaviour hintable = Hintable(doorId, door.transform, position + new Vector3(0f, 0f, position.z > 0 ? -0.5f : 0.5f), new Vector3(2f, 2.5f, 1.5f), false);
        AutomaticDoor automatic = hintable.gameObject.AddComponent<AutomaticDoor>();
        automatic.OnDoorOpenStateName = "Open";
        automatic.OnDoorClosesStateName = "Closed";
        GameObject leaf = Build.Go("Leaf", door.transform);
        automatic.m_anim = leaf.AddComponent<Animator>();
        automatic.m_anim.runtimeAnimatorController = DoorAnimator();
        Transform point = Build.Go("Entrance_" + doorId, room.entrances.transform).transform;
        point.position = position + new Vector3(0f, 0f, position.z > 0 ? -2f : 2f);
        point.rotation = Quaternion.Euler(0f, position.z > 0 ? 180f : 0f, 0f);
        room.entrances.sceneEntranceList.Add(new SceneEntrancePoints.EntrancePointData { Name = doorId, TransformData = point });
    }

    static AnimatorControllerAsset s_doorAnimator;

    static AnimatorControllerAsset DoorAnimator()
    {
        if (s_doorAnimator == null)
        {
            s_doorAnimator = new AnimatorControllerAsset("Door");
            AnimatorStateMachine machine = s_doorAnimator.AddLayer("Base Layer").stateMachine;
            machine.AddState("Closed", new AnimationClip { name = "DoorClose", length = 0.5f });
            machine.AddState("Open", new AnimationClip { name = "DoorOpen", length = 0.5f });
        }
        return s_doorAnimator;
    }

    // An item lying in the room (its hintable id is linked to the item in itemsByScene).
    static void ItemPickup(string hintableId, Vector3 position)
    {
        GameObject pickup = Build.Go("Pickup_" + hintableId);
        pickup.transform.position = position;
        Build.Go("Mesh", pickup.transform).AddComponent<MeshRenderer>();
        Hintable(hintableId, pickup.transform, position, new Vector3(1.5f, 2.5f, 1.5f), true);
    }

    // A spot Caroline comments on (its hintable id is the scene commentary's id).
    static HintableBehaviour CommentarySpot(string commentaryId, Vector3 position)
    {
        GameObject spot = Build.Go("Commentary_" + commentaryId);
        spot.transform.position = position;
        return Hintable(commentaryId, spot.transform, position, new Vector3(1.5f, 2.5f, 1.5f), false);
    }

    // A flight of stairs: a low trigger, tagged and layered "Stairs", that tells PlayerMovement
    // the player is on stairs, over the room's floor (the stand-in physics collides boxes, so the
    // steps themselves are drawn, not climbed).
    static void Stairs(Vector3 foot, int steps)
    {
        GameObject stairs = Build.Go("Stairs");
        stairs.transform.position = foot;
        for (int i = 0; i < steps; i++)
        {
            GameObject step = Build.Go("Step" + i, stairs.transform);
            step.transform.position = foot + new Vector3(0f, 0.075f + 0.15f * i, 0.3f + 0.6f * i);
            step.AddComponent<MeshRenderer>();
        }
        GameObject zone = Build.Go("StairsZone", stairs.transform);
        zone.tag = "Stairs";
        zone.layer = StairsLayer;
        zone.transform.position = foot + new Vector3(0f, 1.25f, 0.3f * steps);
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1.2f, 2.5f, 0.6f * steps + 0.4f);
    }

    // A solid floor on the "floor" layer (the stairs check and the step sounds look for it).
    static GameObject Floor(string name, Vector3 position, Vector3 size)
    {
        GameObject floorGo = Build.Go(name);
        floorGo.layer = FloorLayer;
        floorGo.transform.position = position;
        floorGo.AddComponent<BoxCollider>().size = size;
        floorGo.AddComponent<floorSound>().soundTipe = FloorSoundType.Wood;
        return floorGo;
    }

    // The scene camera (Cinemachine brain, post-process layer and the camera effects volume) and
    // a clear shot of two fixed cameras looking at the player.
    static CameraGameplayRefs CameraRig(PlayerController player)
    {
        CameraGameplayRefs refs = Build.Add<CameraGameplayRefs>("CameraRig");

        GameObject cameraGo = Build.Go("Main Camera", refs.transform);
        cameraGo.tag = "MainCamera";
        cameraGo.AddComponent<Camera>();
        refs.SceneCamera = cameraGo.AddComponent<CinemachineBrain>();
        cameraGo.AddComponent<PostProcessLayer>();
        PostProcessVolume volume = cameraGo.AddComponent<PostProcessVolume>();
        volume.isGlobal = true;
        volume.profile = Profile("RoomProfile");
        refs.CameraEffectsManager = cameraGo.AddComponent<GameplayCameraEffects>();

        // Two fixed cameras, each live while the player is in its zone (the shot quality its
        // collider trigger gives): the near half of the room and the far half.
        CinemachineClearShot clearShot = Build.Add<CinemachineClearShot>("CM ClearShot", refs.transform);
        refs.MainVirtualCamera = clearShot;
        FixedCamera("CM Near", clearShot.transform, new Vector3(0f, 5f, -16f), new Vector3(0f, 1f, -4f), new Vector3(12f, 4f, 8f));
        FixedCamera("CM Far", clearShot.transform, new Vector3(0f, 7f, -4f), new Vector3(0f, 1f, 4f), new Vector3(12f, 4f, 8f));
        return refs;
    }

    static CinemachineVirtualCamera FixedCamera(string name, Transform parent, Vector3 position, Vector3 zoneCenter, Vector3 zoneSize)
    {
        CinemachineVirtualCamera vcam = Build.Add<CinemachineVirtualCamera>(name, parent);
        vcam.transform.position = position;
        GameObject zone = Build.Go(name + " Zone", parent);
        zone.transform.position = zoneCenter;
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.size = zoneSize;
        box.enabled = false; // a volume the camera tests, not a physics collider
        vcam.gameObject.AddComponent<CinemachineColliderTrigger>().collider = box;
        return vcam;
    }

    // The room's lights. The lamp under "Lights" stays on (OnLights); its zone, a tall trigger
    // over the whole floor, keeps the player out of the darkness. The corner lamp follows the
    // global light state (lightsArray), as the flow or the story switches it.
    static SceneLights Lights(string name)
    {
        SceneLights lights = Build.Add<SceneLights>("SceneLights");
        lights.OnLights = true;
        GameObject lamps = Build.Go("Lights", lights.transform);
        Lamp(name + "Lamp", lamps.transform, new Vector3(0f, 3f, 0f), new Vector3(12f, 8f, 16f));
        Light corner = Lamp(name + "CornerLamp", lights.transform, new Vector3(4f, 3f, 6f), new Vector3(4f, 8f, 4f));
        lights.lights = lamps;
        lights.emissions = Build.Go("Emissions", lights.transform);
        lights.lightsArray = new List<Light> { corner };
        lights.emissionsArray = new List<MeshRenderer>();
        lights.objectsToTurnOff = new List<GameObject>();
        lights.objectsToTurnOn = new List<GameObject>();
        return lights;
    }

    static Light Lamp(string name, Transform parent, Vector3 position, Vector3 zoneSize)
    {
        Light lamp = Build.Add<Light>(name, parent);
        lamp.transform.position = position;
        GameObject zone = Build.Go("LightZone", lamp.transform);
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = zoneSize;
        zone.AddComponent<LightZoneColliderUpdater>();
        return lamp;
    }
}
