using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TrophiesSO.TrophyDefinition;

// The end of a run: death in darkness and the lose menu (J11), from the chapel the ending, credits
// and results (J12), the trophies (J13); then the rules they rest on.
public class EndJobTests : GameRun
{
    static string GameplayState => Object.FindObjectOfType<GameplaySceneManager>().stateMachine.CurrentState.ToString();

    // J11: in the office's dark corner the player dies; the shadows scene leads to the lose menu, and
    // its Continue (the mouse rests on it) brings the office back from the soft save made at the death:
    // free play, with the intro puzzle already seen.
    [Fact]
    public void DeathInDarknessGoesThroughTheShadowsToTheLoseMenuAndContinuesFromTheSoftSave()
    {
        Assert.True(Start(Rooms.OfficeBuild));
        Type("wait 30", "hold Horizontal Axis -1 100", "hold Vertical Axis -1 60", "until MenuLose", "wait 2s", "screen", "key Mouse0", "until Office", "wait 3s");
        Assert.Contains("[scene] ShadowsScene (Single)", Log);
        Assert.Contains("  Continue", Log);
        Assert.Equal(Rooms.OfficeBuild, ActiveScene);
        Assert.Equal("FreePlay", GameplayState);
        Assert.True(UserDataManager.Instance.GetActualGameplayData().puzzleDataDict[Rooms.OfficeIntroSeenData].Get<bool>());
    }

    // J12: Action at the altar sets the good ending and goes to the credits (its music), a Confirm
    // shows their exit and a second takes it to the results, whose Confirm returns to the main menu.
    [Fact]
    public void TheEndingGoesThroughTheCreditsAndTheResultsToTheMainMenu()
    {
        Assert.True(Start(Rooms.ChapelBuild));
        Type("wait 3s", "hold Vertical Axis 1 60", "press Confirm", "until MenuCredits", "wait 3s");
        Assert.True(Object.FindObjectOfType<CreditsMenuManager>().goodEndingMusic.isPlaying);
        Type("press Confirm", "wait 1", "press Confirm", "until GameResults", "wait 3s", "screen", "press Confirm", "until MenuInit");
        Assert.Contains("  Good ending ++", Log);
        Assert.Contains("  3.3 m +", Log);
        Assert.Equal(Scenes.MainMenu, ActiveScene);
    }

    // J13: the ending's puzzle sends its trophies to the trophy manager, which unlocks them through
    // the GOG Galaxy service: the journey's, and those the run's counts grant (under 4 h, no save,
    // no medicine).
    [Fact]
    public void TheEndingUnlocksItsTrophiesThroughGogGalaxy()
    {
        Assert.True(Start(Rooms.ChapelBuild));
        Type("wait 3s", "hold Vertical Axis 1 60", "press Confirm", "until MenuCredits");
        Assert.Equal(new[] { "JOURNEY_TROPHY", "ANXIETY_TROPHY", "AMNESIA_TROPHY", "UNTOUCHABLE_TROPHY" }, EngineHost.UnlockedAchievements);
    }

    // The lose menu's Confirm takes its highlighted option, the main menu.
    [Fact]
    public void TheLoseMenusConfirmGoesToTheMainMenu()
    {
        Assert.True(Start(Scenes.LoseMenu));
        Type("press Confirm", "until MenuInit");
        Assert.Equal(Scenes.MainMenu, ActiveScene);
    }

    // The counted trophies: master keys unlock at the fourth, kills at exactly 20 and 40, a saved
    // run never gets Amnesia, and a diary unlocks its trophy (and counts in the results) only when
    // every tab is read.
    [Fact]
    public void CountedTrophiesUnlockOnlyAtTheirCounts()
    {
        Assert.True(Start(Rooms.ChapelBuild));
        TrophyManager trophies = TrophyManager.GetInstance();
        UserDataManager data = UserDataManager.Instance;
        IReadOnlyList<string> unlocked = EngineHost.UnlockedAchievements;

        for (int key = 1; key <= 4; key++)
        {
            Assert.DoesNotContain("MASTER_KEY_TROPHY", unlocked);
            trophies.ManageInputPackage(new TrophyManager.Packet { trophy = MASTER_KEY_TROPHY });
        }
        Assert.Contains("MASTER_KEY_TROPHY", unlocked);

        data.SetEnemiesKilled(19);
        data.SetEnemiesKilled(2);
        Assert.DoesNotContain("KILLER_TROPHY", unlocked);
        data.SetEnemiesKilled(19);
        Assert.Contains("SERIAL_KILLER_TROPHY", unlocked);

        data.AddSaveCount();
        trophies.ManageInputPackage(new TrophyManager.Packet { trophy = AMNESIA_TROPHY });
        Assert.DoesNotContain("AMNESIA_TROPHY", unlocked);

        var tabs = new List<ItemObservationBase.TabsPositions> { new ItemObservationBase.TabsPositions { isAvailable = true }, new ItemObservationBase.TabsPositions() };
        trophies.CheckLetterTrophy("Archive_Bertran", tabs);
        Assert.DoesNotContain("REDEMPTION_TROPHY", unlocked);
        tabs[1].isAvailable = true;
        trophies.CheckLetterTrophy("Archive_Bertran", tabs);
        Assert.Contains("REDEMPTION_TROPHY", unlocked);
        Assert.Equal(1, data.GetUserData_CompletedMainDiaries());
    }
}
