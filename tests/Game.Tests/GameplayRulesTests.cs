using System.Linq;
using UnityEngine;
using Xunit;

// The rules under the gameplay jobs, run in the example's rooms with its typed commands.
public class GameplayRulesTests : GameRun
{
    // From the office's start to its mirror, then Action there: the phantasm comes and grabs her.
    static readonly string[] WakeThePhantasm = { "wait 30", "hold Horizontal Axis -1 100", "hold Vertical Axis 1 30", "press Confirm", "wait 4s" };

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static string State => Find<GameplaySceneManager>().stateMachine.CurrentState.ToString();

    static Transform Player => Find<PlayerController>().transform;

    // J18: on the stairs the full stick runs at the stairs' speed, not the floor's.
    [Fact]
    public void OnTheStairsTheStickRunsAtTheStairsSpeed()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "hold Horizontal Axis 1 80", "hold Vertical Axis -1 40");
        Assert.Equal(1f, Find<PlayerController>().GetAnimator().GetFloat("StairsWeight"));
        Assert.Equal(2f, Player.GetComponent<Rigidbody>().velocity.magnitude, 2);
    }

    // J20: once awake the phantasm roams: entering the hall, it appears at the door the player
    // did not come through and comes for her.
    [Fact]
    public void TheWokenPhantasmAppearsInTheNextRoomAtItsOtherDoor()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type(WakeThePhantasm);
        Type("press Confirm 20", "wait 10", "hold Horizontal Axis 1 50", "hold Vertical Axis -1 80", "press Confirm", "until Hall", "wait 2s");
        HazardPhantasm phantasm = Object.FindObjectsOfType<HazardPhantasm>().Single();
        Assert.True(phantasm.gameObject.activeInHierarchy);
        Assert.True(phantasm.transform.position.z < 1f && Player.position.z > 3f);
    }

    // J21: a grab the player does not break bites her to death: after the death's delay, the
    // lose menu.
    [Fact]
    public void AnUnbrokenGrabKillsThePlayer()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type(WakeThePhantasm);
        Type("wait 10s");
        Assert.Equal(0f, Find<GameplaySceneManager>().GetUserDataManager().GetPlayerHealth());
        Type("wait 6s");
        Assert.Equal("LoseMenu", State);
    }

    // J22: the lantern the hall's shelf gives (the flow's lantern packets) is lit, and she keeps
    // it lit in the next room, where it lights the dark corner for her.
    [Fact]
    public void TheLanternFromTheShelfStaysLitInTheNextRoom()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "hold Vertical Axis 1 120", "hold Horizontal Axis 1 65", "press Confirm", "wait 60",
            "hold Horizontal Axis -1 75", "press Confirm", "until Office", "wait 3s");
        LanternSwitcher lantern = Find<LanternSwitcher>();
        Assert.True(lantern.meshTargets.activeSelf && lantern.lightTargets.activeSelf);
        Type("hold Horizontal Axis -1 100", "hold Vertical Axis -1 45", "wait 8s");
        Assert.Equal("FreePlay", State);
    }

    // J23: Action at the office's television (a video) plays its video, then free play resumes;
    // at its radio (an actionable) it plays the radio's sound and records it as used.
    [Fact]
    public void ActionPlaysAVideoSpotsVideoAndAnActionablesAction()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("wait 30", "hold Vertical Axis 1 75", "press Confirm", "wait 30");
        Assert.Equal("VideoZoom", State);
        Type("wait 2s", "hold Horizontal Axis -1 90", "hold Vertical Axis -1 25", "press Confirm", "wait 5");
        Assert.Equal("FreePlay", State);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == Rooms.RadioSound);
        Assert.True(Find<GameplaySceneManager>().GetUserDataManager().IsInteractableRegistered(Rooms.OfficeId, Rooms.RadioHintable));
    }

    // J25: Heal with the first-aid kit (after a bite) restores its amount and uses the kit up; the
    // kit counts as found medicine in the results and as used medicine (no Untouchable trophy).
    [Fact]
    public void HealingWithAFirstAidKitRestoresHealthAndUsesItUp()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type(WakeThePhantasm);
        Type("press Confirm 20", "wait 10", "hold Horizontal Axis -1 15", "hold Vertical Axis 1 50", "press Confirm", "wait 60", "press Cancel", "wait 60",
            "press Menu", "wait 60", "press Horizontal DPAD", "wait 10", "press Confirm", "wait 30", "press Confirm", "wait 30");
        UserDataManager data = Find<GameplaySceneManager>().GetUserDataManager();
        Assert.Equal(100f, data.GetPlayerHealth());
        Assert.Null(data.ItemInventoryGetByName(Rooms.FirstAidItem));
        Assert.Equal(1, data.GetMedicalKitsFounded());
        Assert.True(data.GetMedicineUsed());
    }

    // J25: the map button opens the map only once it is in the inventory.
    [Fact]
    public void TheMapButtonOpensTheMapOnceItIsInTheInventory()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("wait 30", "press LanternSwitch", "wait 30");
        Assert.Equal("FreePlay", State);
        Type("hold Horizontal Axis 1 40", "hold Vertical Axis 1 40", "press Confirm", "wait 60", "press Cancel", "wait 60",
            "press LanternSwitch", "wait 60");
        Assert.Equal("MenuGrabableItem", State);
    }

    // J22, J26: the chapel's electric door stands in the office's dark corner: before the wall
    // switch (the flow) turns the lights on, Action there only says it is too dark; after, the
    // corner is lit and the door leads to the chapel, where she arrives clear of the lectern's
    // trigger, so walking up to it and Action there shows its text the first time.
    [Fact]
    public void TheElectricDoorInTheDarkOpensOnceTheFlowHasTheLightsOn()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("wait 30", "hold Horizontal Axis -1 100", "hold Vertical Axis -1 70", "press Confirm", "wait 34", "screen");
        Assert.Contains(Log, l => l.StartsWith("  It is too dark to do anything"));
        Assert.Equal("FreePlay", State);
        Type("hold Horizontal Axis 1 150", "hold Vertical Axis -1 50", "press Confirm", "wait 2s",
            "hold Horizontal Axis -1 130", "hold Vertical Axis -1 55", "press Confirm", "until Chapel", "wait 15s");
        Assert.Equal(Rooms.ChapelBuild, ActiveScene);
        Type("hold Vertical Axis -1 15", "press Confirm", "wait 1s");
        Assert.Equal("A prayer book lies open on the lectern.", Find<DescriptionText>().textMesh.text);
    }

    // J27: the office's near camera rides its dolly rail after the player; its commentary zooms
    // to the camera over the papers and, closed, back to the room's cameras.
    [Fact]
    public void TheDollyCameraFollowsThePlayerAndACommentaryZoomsInAndBack()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("wait 30", "hold Horizontal Axis -1 60", "wait 30");
        Assert.Equal(Player.position.x, Camera.main.transform.position.x, 0);
        Type("hold Horizontal Axis 1 110", "press Confirm", "wait 60");
        Assert.Equal(new Vector3(4f, 1.6f, -2.5f), Camera.main.transform.position);
        Type("press Confirm", "wait 60");
        Assert.Equal(-16f, Camera.main.transform.position.z);
    }

    // J27: the photo camera takes the second controller (player 1): FreecamEnable makes its free
    // camera live and its stick flies it; pressed again, the room's cameras are back.
    [Fact]
    public void ThePhotoCameraFliesOnTheSecondController()
    {
        Assert.True(Start(Rooms.HallBuild));
        Type("wait 30", "press 1 FreecamEnable", "wait 5", "hold 1 Vertical Axis 1 30");
        Cinemachine.CinemachineBrain brain = Find<Cinemachine.CinemachineBrain>();
        Assert.Equal("FreeCamera", brain.ActiveVirtualCamera.name);
        Assert.True(Camera.main.transform.position.z > -15f);
        Type("press 1 FreecamEnable", "wait 5");
        Assert.Equal("CM ClearShot", brain.ActiveVirtualCamera.name);
    }
}
