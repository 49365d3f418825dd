using UnityEngine;

// Every scene the game loads by name, built in code as the scene files would hold it: the start's (the logos,
// the first scene; the data asset's scene, the main menu, the hop scene of in-game loads), the debug tools' load
// test scenes, the gameplay scenes (the managers' scene and the rooms) and the scenes after play (the lose menu,
// the shadows (death in darkness) scene, the credits, the results) with the last room, the chapel.
public static class Scenes
{
    // Build names, as the code loads them: AuxDebugFunctions goes back to "LogosInit", XboxTesting goes
    // on to "MenuInit", LogosFade loads "GameDBScene", LoadingCurtainsManager hops through "LoadMidScene".
    public const string Logos = "LogosInit";
    public const string GameDB = "GameDBScene";
    public const string MainMenu = "MenuInit";
    public const string MidLoad = "LoadMidScene";

    // Build names, as the data (gameSettings) and ShadowsSceneController ("MenuLose") name them.
    public const string LoseMenu = "MenuLose";
    public const string Shadows = "ShadowsScene";
    public const string Credits = "MenuCredits";
    public const string Results = "GameResults";

    public static void RegisterAll()
    {
        EngineHost.RegisterScene(Logos, LogosScene.Create);
        EngineHost.RegisterScene(GameDB, GameDBScene.Create);
        EngineHost.RegisterScene(MainMenu, MenuScene.Create);
        EngineHost.RegisterScene(MidLoad, MidLoadScene.Create);
        DebugTools.Register();

        Rooms.SetLayerNames();
        EngineHost.RegisterScene(Rooms.ComponentsScene, Rooms.BuildComponents);
        EngineHost.RegisterScene(Rooms.HallBuild, Rooms.BuildHall);
        EngineHost.RegisterScene(Rooms.OfficeBuild, Rooms.BuildOffice);

        EngineHost.RegisterScene(LoseMenu, LoseMenuScene.Build);
        EngineHost.RegisterScene(Shadows, ShadowsScene.Build);
        EngineHost.RegisterScene(Credits, CreditsScene.Build);
        EngineHost.RegisterScene(Results, ResultsScene.Build);
        EngineHost.RegisterScene(Rooms.ChapelBuild, Rooms.BuildChapel);
    }
}
