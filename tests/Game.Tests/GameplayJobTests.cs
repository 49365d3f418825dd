using System.Linq;
using TS.Items;
using UnityEngine;
using Xunit;

// The gameplay jobs (J17-J27) run in the example's rooms with its typed commands.
public class GameplayJobTests : GameRun
{
    // From the hall's start: the ammo, then the pistol, each through its grab screen.
    static readonly string[] PickUpAmmoAndPistol =
    {
        "wait 30", "hold Horizontal Axis 1 45", "press Confirm", "wait 60", "press Cancel", "wait 60",
        "hold Vertical Axis 1 45", "press Confirm", "wait 60", "press Cancel", "wait 60",
    };
    // The inventory opened, the second item of the grid (the pistol) chosen, Equip, closed.
    static readonly string[] EquipPistol =
    {
        "press Menu", "wait 60", "press Horizontal DPAD", "wait 10", "press Confirm", "wait 30",
        "press Confirm", "wait 30", "press Cancel", "wait 60",
    };
    // From the pistol's spot through the hall's door into the office.
    static readonly string[] PistolToOffice =
    {
        "hold Horizontal Axis -1 80", "hold Vertical Axis 1 50", "press Confirm", "until Office", "wait 3s",
    };

    // From the office's start to its mirror.
    static readonly string[] ToMirror = { "wait 30", "hold Horizontal Axis -1 100", "hold Vertical Axis 1 30" };

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static string State => Find<GameplaySceneManager>().stateMachine.CurrentState.ToString();

    static Transform Player => Find<PlayerController>().transform;

    static UserDataManager Data => Find<GameplaySceneManager>().GetUserDataManager();

    static EnemyBrain Enemy => Object.FindObjectsOfType<EnemyBrain>().First(e => !(e is HazardPhantasm));

    // J17: a room started as pressing Play in it loads the managers' scene, runs the managers'
    // setup and scene entry, places the player at its entrance and reaches free play, with the
    // boot's button layouts (the prompts name the pad's buttons).
    [Fact]
    public void EnteringARoomReachesFreePlayAtItsEntrance()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Assert.Equal("FreePlay", State);
        Assert.True(Vector3.Distance(new Vector3(2f, 0f, -2f), Player.position) < 0.01f);
        Assert.Equal(new[] { "A" }, UserInputManager.GetButtonNamesForAction("Confirm"));
    }

    // J18: the stick walks at half tilt, runs at full tilt, and the quick turn faces her about.
    [Fact]
    public void TheStickWalksAndRunsAndTheQuickTurnFacesHerAbout()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "hold Vertical Axis 0.5 60");
        float walked = Player.position.z + 3f;
        Type("hold Vertical Axis 1 60");
        float ran = Player.position.z + 3f - walked;
        Type("press Fast Turn", "wait 60");
        Assert.True(walked > 1f && ran > 2f * walked, "walked " + walked + ", ran " + ran);
        Assert.Equal(181f, Player.rotation.eulerAngles.y, 1);
    }

    // J19, J20: the pistol equipped from the inventory, aimed (it locks onto the office's enemy) and
    // shot three times fells the enemy, each shot shaking the camera, and its graph brings the next
    // wave's enemy; Reload fills the magazine from the ammo; Run while aiming dashes back, and she stops there.
    [Fact]
    public void TheEquippedPistolAimedAndShotKillsTheEnemyThenReloadsAndDashesBack()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type(PickUpAmmoAndPistol);
        Type(EquipPistol);
        Type(PistolToOffice);
        Type("hold Vertical Axis 1 95", "keep Aim 1 600", "wait 30",
            "press Shoot", "wait 60", "press Shoot", "wait 60", "press Shoot", "wait 60", "press Reload", "wait 90");
        Assert.Equal(1, Data.GetEnemiesKilled());
        EnemyBrain enemy = Object.FindObjectsOfType<EnemyBrain>().Single(e => !(e is HazardPhantasm));
        Assert.Equal(Rooms.SecondEnemyInstance, enemy.enemyUID);
        Assert.False(enemy.transform.parent.parent.Find("Wave0").gameObject.activeSelf);
        Assert.NotNull(Find<Cinemachine.CinemachineBrain>().ActiveVirtualCamera.VirtualCameraGameObject.GetComponent<Cinemachine.CinemachineImpulseListener>());
        Assert.Equal(6, ((CollectableItemSaveData)Data.GetSingleItem(Rooms.PistolItem)).WeaponAmmoRounds);
        float z = Player.position.z;
        Type("press Run", "wait 60");
        Vector3 dashed = Player.position;
        Type("wait 60");
        Assert.True(dashed.z < z - 0.5f && Vector3.Distance(dashed, Player.position) < 0.01f, "from " + z + " to " + dashed + ", then " + Player.position);
    }

    // J19: aiming turns her to the office's enemy; once that turn ends, the stick turns her away from
    // it and she stays turned.
    [Fact]
    public void WhileAimingTheStickTurnsHerAwayFromTheLockedEnemy()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type(PickUpAmmoAndPistol);
        Type(EquipPistol);
        Type(PistolToOffice);
        Type("hold Vertical Axis 1 95", "keep Aim 1 600", "wait 30");
        Vector3 locked = Player.forward;
        Type("keep Horizontal Axis 1 20", "wait 90");
        Assert.True(Vector3.Angle(locked, Player.forward) > 45f, "from " + locked + " to " + Player.forward);
    }

    // J20: the office's enemy patrols, sees the player who comes near, chases her and strikes;
    // J27: the hit shakes the camera.
    [Fact]
    public void TheEnemyPatrolsThenChasesAndStrikesThePlayerItSees()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("wait 3s");
        Assert.True(Enemy.transform.position.x > -2.5f);
        Type("hold Horizontal Axis -1 20", "hold Vertical Axis 1 90");
        float shake = 0f;
        for (int frame = 0; frame < 120; frame++)
        {
            EngineHost.Step();
            shake = Mathf.Max(shake, Vector3.Distance(Camera.main.transform.position, Find<Cinemachine.CinemachineBrain>().ActiveVirtualCamera.State.RawPosition));
        }
        Assert.True(Data.GetPlayerHealth() < 100f);
        Assert.True(shake > 0.1f, "shake " + shake);
    }

    // J21: the phantasm the office's mirror wakes comes from the door, grabs and bites the player;
    // Action pressed again and again breaks her free.
    [Fact]
    public void ThePhantasmGrabsAndBitesThePlayerUntilSheBreaksFree()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type(ToMirror);
        Type("press Confirm", "wait 4s");
        Animator animator = Find<PlayerController>().GetAnimator();
        Assert.True(animator.GetBool("Grabbed"));
        Assert.Equal(75f, Data.GetPlayerHealth());
        Type("press Confirm 20", "wait 10");
        Assert.False(animator.GetBool("Grabbed"));
    }

    // J22: in the office's dark corner the player dies of the shadows after seven seconds.
    [Fact]
    public void StayingInTheDarkKillsThePlayer()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("wait 30", "hold Horizontal Axis -1 100", "hold Vertical Axis -1 60", "wait 6s");
        Assert.Equal("FreePlay", State);
        Type("wait 2s");
        Assert.Equal("LoseMenu", State);
    }

    // J23: near the hall's commentary spot its hint shows; Action opens Caroline's commentary.
    // Walking into the hall's cinematic spot plays its cinematic, then free play goes on.
    [Fact]
    public void ActionNearACommentarySpotShowsItsCommentary()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "hold Horizontal Axis -1 50", "hold Vertical Axis -1 20");
        Assert.True(Object.FindObjectsOfType<HintableBehaviour>().Single(h => h.HintableIDName == Rooms.HallCommentary).Hint.activeSelf);
        Type("press Confirm", "wait 60", "screen");
        Assert.Equal("CommentaryZoom", State);
        Assert.Contains("  A cold hall. The door on the far side leads to the office.", Log);

        Type("press Confirm", "wait 60", "hold Horizontal Axis 1 20", "hold Vertical Axis 1 170");
        Assert.Equal("Cinematic", State);
        Type("wait 4s");
        Assert.Equal("FreePlay", State);
    }

    // J23: Action at the hall's cabinet zooms onto it and enables its puzzle; the ammo used on its
    // latch is the wrong item, and Cancel leaves it unsolved. Its latch clicked with an empty hand
    // solves it: the latch's commentary shows, the puzzle is recorded as used, its hint is off and
    // play is back in free play.
    [Fact]
    public void ActionAtAnInteractiveZoomRunsItsPuzzleUntilSolvedOrCancelled()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "hold Horizontal Axis 1 45", "press Confirm", "wait 60", "press Cancel", "wait 60");
        Type("hold Vertical Axis -1 50", "hold Horizontal Axis -1 140", "press Confirm", "wait 60");
        Assert.Equal("InteractiveZoom", State);
        Type("press SkipRight", "wait 30", "hold Vertical DPAD -1 2", "wait 10", "press Confirm", "wait 30", "press Confirm", "wait 30",
            "hold Horizontal Axis -1 24", "hold Vertical Axis 1 6", "press Confirm", "wait 60", "screen");
        Assert.Contains("  That doesn't work here.", Log);
        Type("press Cancel", "wait 60", "press Cancel", "wait 60");
        Assert.Equal("FreePlay", State);
        Assert.False(Data.IsInteractableRegistered(Rooms.HallId, Rooms.CabinetHintable));

        Type("press Confirm", "wait 60", "press Confirm", "wait 75", "screen");
        Assert.Contains("  The latch gives. The cabinet is open.", Log);
        Assert.Equal("FreePlay", State);
        Assert.True(Data.IsInteractableRegistered(Rooms.HallId, Rooms.CabinetHintable));
        Assert.False(Find<HintableManager>().IsShowingHintable);
    }

    // J23: Action at the office's chest zooms onto it; its padlock clicked opens the padlock item in
    // the examine view, whose four drums clicked to 1, 2, 3, 5 hand the item solved to the chest's
    // puzzle: it is recorded as used and play is back in free play.
    [Fact]
    public void APuzzleItemSolvedInTheZoomsExamineViewSolvesItsPuzzle()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("wait 30", "hold Horizontal Axis -1 55", "hold Vertical Axis 1 25", "press Confirm", "wait 60", "press Confirm", "wait 60", "screen");
        Assert.Contains("  A padlock with four drums.", Log);
        Type("hold Horizontal Axis -1 71");
        string move = "hold Vertical Axis -1 15";
        foreach (int turns in new[] { 1, 2, 3, 5 })
        {
            Type(move);
            for (int i = 0; i < turns; i++)
            {
                Type("press Confirm", "wait 5");
            }
            move = "hold Horizontal Axis 1 7";
        }
        Type("wait 75", "screen");
        Assert.Equal("FreePlay", State);
        Assert.True(Data.IsInteractableRegistered(Rooms.OfficeId, Rooms.ChestHintable));
    }

    // J24: the ammo picked up through its grab screen is in the save data and gone from the hall.
    [Fact]
    public void APickedUpItemIsInTheSaveDataAndGoneFromTheRoom()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "hold Horizontal Axis 1 45", "press Confirm", "wait 60", "screen", "press Cancel", "wait 60");
        Assert.Contains("  Rounds for the pistol.", Log);
        Assert.Equal(6, ((CollectableItemSaveData)Data.GetSingleItem(Rooms.AmmoItem)).ItemAmmount);
        Assert.Null(GameObject.Find("Pickup_" + Rooms.AmmoHintable));
    }

    // J25: the inventory's resources tab holds the ammo; Examine shows its description. The key's
    // two halves (items tab) combine into the drawer's key, the clothes and a half do not; in the
    // desk puzzle the ammo used on the drawer does not fit, the key opens it. The letter picked up
    // beside the desk (files tab), examined and its page clicked, reads page by page.
    [Fact]
    public void TheInventoryTabsHoldTheItemsAndExamineDescribesThem()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "hold Horizontal Axis 1 45", "press Confirm", "wait 60", "press Cancel", "wait 60", "press Menu", "wait 60",
            "press SkipRight", "wait 30", "hold Vertical DPAD -1 2", "wait 10", "press Confirm", "wait 30", "press Confirm", "wait 60", "screen");
        Assert.Equal("OptionMenu", State);
        Assert.Contains("  Rounds for the pistol.", Log);

        const string Down = "hold Vertical DPAD -1 2";
        Type("press Cancel", "wait 60", "press Cancel", "wait 60", "hold Horizontal Axis -1 130", "press Confirm", "wait 60", "press Cancel", "wait 60",
            "hold Vertical Axis 1 30", "hold Horizontal Axis 1 25", "press Confirm", "wait 60", "press Cancel", "wait 60",
            "press Menu", "wait 60", "press Horizontal DPAD", "wait 10", "press Confirm", "wait 30", Down, "wait 10", "press Confirm", "wait 30",
            "hold Horizontal DPAD -1 2", "wait 10", "press Confirm", "wait 10", "screen");
        Assert.Contains(Log, l => l.StartsWith("  These don"));
        Type("press Horizontal DPAD", "wait 10", "press Confirm", "wait 30", Down, "wait 10", "press Confirm", "wait 30",
            "hold Horizontal DPAD 1 2", "wait 10", "press Confirm", "wait 60", "screen");
        Assert.Contains("  A small key, whole again.", Log);
        Assert.Null(Data.ItemInventoryGetByName(Rooms.KeyHandleItem));

        Type("press Cancel", "wait 60", "press Cancel", "wait 60", "hold Horizontal Axis 1 30", "hold Vertical Axis 1 30", "wait 30", "press Confirm", "wait 60",
            "press SkipRight", "wait 30", Down, "wait 10", "press Confirm", "wait 30", "press Confirm", "wait 30",
            "hold Horizontal Axis -1 20", "hold Vertical Axis -1 5", "press Confirm", "wait 10", "screen");
        Assert.Contains(Log, l => l.StartsWith("  That does"));
        Type("press Cancel", "wait 30", "press SkipLeft", "wait 30", Down, "wait 10", "press Horizontal DPAD", "wait 10", "press Confirm", "wait 30",
            "press Confirm", "wait 30", "hold Horizontal Axis -1 37", "hold Vertical Axis -1 5", "press Confirm", "wait 3s");
        Assert.True(GameObject.Find("Drawer").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Assert.Null(Data.ItemInventoryGetByName(Rooms.DrawerKeyItem));

        Type("hold Horizontal Axis 1 25", "press Confirm", "wait 60", "press Cancel", "wait 60", "press Menu", "wait 60", "press SkipLeft", "wait 30",
            Down, "wait 10", "press Confirm", "wait 30", "press Confirm", "wait 60", "hold Horizontal Axis -1 48", "hold Vertical Axis 1 30",
            "press Confirm", "wait 30", "screen");
        Assert.Contains("  Dear Caroline, the ward is closing.", Log);
        Type("press SkipRight", "wait 10", "screen");
        Assert.Contains("  Keep the office key safe.", Log);
    }

    // J26: Action at the hall's door takes the player into the office, at the paired door.
    [Fact]
    public void ADoorLeadsToTheOtherRoomAtItsPairedDoor()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "hold Vertical Axis 1 140", "press Confirm", "until Office", "wait 3s");
        Assert.Equal("FreePlay", State);
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, -4f), Player.position) < 0.01f);
    }

    // J27: walking into the far half of the hall makes its fixed camera the clear shot's live one.
    [Fact]
    public void TheClearShotSwitchesToTheFixedCameraThatSeesThePlayer()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30");
        Assert.Equal(new Vector3(0f, 5f, -16f), Camera.main.transform.position);
        Type("hold Vertical Axis 1 80", "wait 30");
        Assert.Equal(new Vector3(0f, 7f, -4f), Camera.main.transform.position);
    }
}
