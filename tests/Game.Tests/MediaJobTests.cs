using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

// Music and sounds (J8), cinematics and videos (J10), description texts (J16); then the rules they
// rest on.
public class MediaJobTests : GameRun
{
    static string GameplayState => Object.FindObjectOfType<GameplaySceneManager>().stateMachine.CurrentState.ToString();

    static MusicLooper Music => Object.FindObjectsOfType<MusicLooper>().Single();

    static string[] Sounds => Object.FindObjectsOfType<CleanAudioSource>().Select(s => s.currentSource.clip.name).ToArray();

    // J8: the menu's music fades out when a new game starts and the hall's plays; at its loop end
    // (36 s) the second source comes in from the loop start (4 s) and the first fades out, queued
    // again at the loop start. Through the door the hall's music fades out for the office's; the
    // door's closing sound plays on arrival and is cleaned up when it ends.
    [Fact]
    public void EachRoomPlaysItsLoopingMusicAndSoundsAreCleanedUp()
    {
        Assert.True(Start());
        Assert.Equal("Music_MainMenu", Music.audioSources[0].clip.name);
        Type("press Cancel", "wait 30", "press Confirm", "until Hall", "wait 38s");
        AudioSource first = Music.audioSources[0], second = Music.audioSources[1];
        Assert.Equal("Music_Hall", second.clip.name);
        Assert.True(first.isPlaying && second.isPlaying);
        Assert.Equal(4f, first.time, 0.05f);
        Assert.InRange(second.time, 5f, 6f);

        Type("hold Vertical Axis 1 150", "press Confirm", "until Office", "wait 20");
        Assert.Contains("DoorClose", Sounds);
        Type("wait 3s");
        Assert.Equal("Music_Office", Music.audioSources[0].clip.name);
        Assert.True(Music.audioSources[0].isPlaying);
        Assert.Empty(Sounds);
        Assert.Empty(Object.FindObjectOfType<GlobalSFXManager>().references);
    }

    // J10: the chapel's entry video plays on the first entry; Confirm shows its exit, a second
    // Confirm skips it. At the window Action starts the cinematic behind a curtain: black bars,
    // the choir, the player hidden; a press shows the skip hint and a second press skips to the
    // timeline's last frame, the player at its end point; bars and choir go.
    [Fact]
    public void TheEntryVideoAndTheCinematicPlayAndASecondPressSkipsThem()
    {
        Assert.True(Start(Rooms.ChapelBuild));
        CutSceneManager video = Object.FindObjectOfType<CutSceneManager>();
        Assert.Equal("VideoZoom", GameplayState);
        Assert.Equal(CutSceneManager.PlaybackState.Playing, video.currState);
        Type("press Confirm", "wait 10", "press Confirm", "wait 1s");
        Assert.Equal("FreePlay", GameplayState);
        Assert.True(UserDataManager.Instance.GetCutSceneVideo(Rooms.ChapelId, Rooms.ChapelVideo));

        Type("hold Vertical Axis 1 25", "wait 30", "press Confirm", "wait 2s");
        CinematicManager cinematics = Object.FindObjectOfType<CinematicManager>();
        PlayableDirector director = Object.FindObjectOfType<PlayableDirector>();
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        LoadingCurtainsManager curtain = Object.FindObjectOfType<LoadingCurtainsManager>();
        Assert.Equal(CinematicManager.CinematicState.Playing, cinematics.currState);
        Assert.True(curtain.CinematicBlackBars.activeSelf);
        Assert.False(player.playerMeshRoot.activeSelf);
        Assert.Contains(Rooms.ChapelCinematicSound, Sounds);
        Type("press Confirm", "wait 10", "press Confirm", "wait 3s");
        Assert.Equal("FreePlay", GameplayState);
        Assert.Equal(director.duration, director.time);
        Assert.True(Vector3.Distance(new Vector3(1f, 0f, -1f), player.transform.position) < 0.01f);
        Assert.True(player.playerMeshRoot.activeSelf);
        Assert.False(curtain.CinematicBlackBars.activeSelf);
        Assert.Empty(Sounds);
    }

    // J16: Action at the lectern types its text out a letter at a time; once typed it stays for
    // its lingering time, then the text object is gone.
    [Fact]
    public void TheLecternsDescriptionTextTypesOutAndCleansUp()
    {
        Assert.True(Start(Rooms.ChapelBuild));
        Type("wait 3s", "hold Vertical Axis 1 115", "press Confirm", "wait 0.25s");
        DescriptionText text = Object.FindObjectOfType<DescriptionText>();
        Assert.StartsWith("A prayer book <alpha=#00>", text.textMesh.text);
        Type("wait 1s");
        Assert.Equal("A prayer book lies open on the lectern.", text.textMesh.text);
        Type("wait 2s");
        Assert.Null(Object.FindObjectOfType<DescriptionText>());
    }

    // The battle layer: an enemy that sees the player brings the battle pair in and the room's
    // music out.
    [Fact]
    public void CombatFadesTheBattleMusicIn()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("hold Horizontal Axis -1 15", "hold Vertical Axis 1 100", "wait 1s");
        AudioSource[] sources = Music.audioSources;
        Assert.Equal("Music_Battle", sources[2].clip.name);
        Assert.True(sources[2].isPlaying);
        Assert.Equal(1f, sources[2].volume);
        Assert.Equal(0f, sources[0].volume);
    }

    // Rooms with the same music: the music manager that plays it goes on across the door, and the
    // new room's own manager removes itself; a fight there plays the new room's battle clip.
    [Fact]
    public void TheSameMusicCarriesOnAcrossADoor()
    {
        SceneDataSO.SceneMusic office = GameData.Get().GetSceneMusic(Rooms.OfficeId);
        office.normalclip = GameData.Get().GetSceneMusic(Rooms.HallId).normalclip;
        office.battleclip = Rooms.Music("Music_OfficeBattle", 30f, 2f, 28f);
        Assert.True(Start(Rooms.HallBuild));
        MusicLooper hallMusic = Music;
        Type("hold Vertical Axis 1 150", "press Confirm", "until Office", "wait 3s");
        Assert.Same(hallMusic, Music);
        Assert.True(Music.audioSources[0].time > 5f);
        Type("hold Vertical Axis 1 200", "wait 1s");
        Assert.Equal("Music_OfficeBattle", Music.audioSources[2].clip.name);
    }

    // A single press during a cinematic only shows the skip hint, which goes after 2 s and takes
    // the next press as a first one again; left alone, the cinematic ends a second before its
    // timeline does, behind the outro curtain, and its sound plays on (a skip fades it out).
    [Fact]
    public void SpacedPressesDoNotSkipACinematicThatThenEndsOnItsOwn()
    {
        Assert.True(Start(Rooms.ChapelBuild));
        CinematicManager cinematics = Object.FindObjectOfType<CinematicManager>();
        LoadingCurtainsManager curtain = Object.FindObjectOfType<LoadingCurtainsManager>();
        Type("wait 3s", "hold Vertical Axis 1 25", "press Confirm", "wait 2s", "press Confirm");
        Assert.True(curtain.skipCinematicHint.activeSelf);
        Type("wait 3s");
        Assert.False(curtain.skipCinematicHint.activeSelf);
        Type("press Confirm", "wait 1s");
        Assert.Equal(CinematicManager.CinematicState.Playing, cinematics.currState);
        Type("wait 5s");
        Assert.Equal("FreePlay", GameplayState);
        Assert.Contains(Rooms.ChapelCinematicSound, Sounds);
    }

    // A new description text takes the place of the one showing, which is cleaned up.
    [Fact]
    public void ANewDescriptionTextReplacesTheOneShowing()
    {
        Assert.True(Start(Rooms.ChapelBuild));
        Type("wait 3s", "hold Vertical Axis 1 115", "press Confirm", "wait 1.5s", "press Confirm", "wait 2");
        Assert.Single(Object.FindObjectsOfType<DescriptionText>());
    }
}
