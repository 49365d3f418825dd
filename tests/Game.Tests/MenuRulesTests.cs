using System.IO;
using UnityEngine;
using Xunit;

// The rules under the menu jobs: the save screen's warnings (J4) and the cheat key sequence (J14).
public class MenuRulesTests : GameRun
{
    static UserDataManager Data => Object.FindObjectOfType<GameplaySceneManager>().GetUserDataManager();

    // An empty slot saves at once; a full one asks first: Cancel closes the warning, then the window,
    // and nothing is written; Yes writes over it.
    [Fact]
    public void AFullSlotAsksBeforeItIsWrittenOverAndCancelClosesTheWarningFirst()
    {
        Assert.True(Start());
        Type("press Cancel", "wait 30", "press Confirm", "until Hall", "wait 3s", "hold Vertical Axis -1 40", "wait 20");
        Type("press Confirm", "wait 60", "press Confirm", "wait 60");
        Assert.Equal(1, Data.GetSaveCount());
        string saved = File.ReadAllText(Path.Combine(DataPath, "Saves", "savefileA"));

        Type("press Confirm", "wait 60", "press Confirm", "wait 30", "screen", "press Cancel", "wait 30", "screen");
        int warning = Log.IndexOf("  Overwrite this save?");
        Assert.True(warning > 0);
        Assert.Contains("  Save game", Log.GetRange(warning, Log.Count - warning));
        Assert.Equal(warning, Log.LastIndexOf("  Overwrite this save?"));
        Type("press Cancel", "wait 30");
        Assert.Equal("FreePlay", Object.FindObjectOfType<GameplaySceneManager>().stateMachine.CurrentState.ToString());
        Assert.Equal(saved, File.ReadAllText(Path.Combine(DataPath, "Saves", "savefileA")));

        Type("press Confirm", "wait 60", "press Confirm", "wait 30", "hold Horizontal DPAD -1 2", "wait 10", "press Confirm", "wait 60");
        Assert.Equal(2, Data.GetSaveCount());
        Assert.NotEqual(saved, File.ReadAllText(Path.Combine(DataPath, "Saves", "savefileA")));
    }

    // The cheat unlocks only for its twelve keys in a row: a wrong key or a pause of 3 s starts it over.
    [Fact]
    public void TheCheatSequenceStartsOverOnAWrongKeyOrAPause()
    {
        string[] keys = { "key Z", "key E", "key F", "key C", "key K", "key L", "key Z", "key E", "key F", "key C", "key K", "key L" };
        Assert.True(Start());
        Type("press Cancel", "wait 30", "press Confirm", "until Hall", "wait 3s");
        Type(keys[..6]);
        Type("key Q");
        Type(keys[6..]);
        Assert.False(Data.GetKonamiCodeStatus());
        Type("wait 4s");
        Type(keys[6..]);
        Assert.False(Data.GetKonamiCodeStatus());
        Type("wait 4s");
        Type(keys);
        Assert.True(Data.GetKonamiCodeStatus());
    }
}
