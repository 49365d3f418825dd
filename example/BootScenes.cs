using UnityEngine;

// The start's scenes: the logos (first scene), the data asset's scene, the main menu and the hop scene of in-game
// loads; and the debug tools' load test scenes (DebugTools).
public static class BootScenes
{
    // Build names, as the code loads them: AuxDebugFunctions goes back to "LogosInit", XboxTesting goes
    // on to "MenuInit", LogosFade loads "GameDBScene", LoadingCurtainsManager hops through "LoadMidScene".
    public const string Logos = "LogosInit";
    public const string GameDB = "GameDBScene";
    public const string MainMenu = "MenuInit";
    public const string MidLoad = "LoadMidScene";

    public static void Register()
    {
        EngineHost.RegisterScene(Logos, LogosScene.Create);
        EngineHost.RegisterScene(GameDB, GameDBScene.Create);
        EngineHost.RegisterScene(MainMenu, MenuScene.Create);
        EngineHost.RegisterScene(MidLoad, MidLoadScene.Create);
        DebugTools.Register();
    }
}
