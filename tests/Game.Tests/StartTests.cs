using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameRun
{
    // J1: the logos load the data asset, the saves and the texts, then the menu is switched in behind the
    // curtain; Continue shows only once a save is on disk.
    [Fact]
    public void BootsToTheMainMenuWithContinueOnlyWhenASaveExists()
    {
        Assert.True(Start());
        Type("press Cancel", "wait 30", "screen");
        Assert.Contains("  New Game", Log);
        Assert.DoesNotContain("  Continue", Log);
        Assert.True(File.Exists(Path.Combine(DataPath, "Saves", "usersettings")));

        PersistentData.GameplayDataHardSave(null);
        Restart();
        Scenes.RegisterAll();
        EngineHost.SetLastActiveController(Rewired.ControllerType.Joystick);
        Log.Clear();
        Assert.True(Start());
        Type("screen");
        Assert.Contains("  Continue", Log);
        Assert.Contains("  New Game", Log);
    }
}
