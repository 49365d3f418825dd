using UnityEngine;

// The scenes after play: the lose menu, the shadows (death in darkness) scene, the credits and the
// results; and the last room, the chapel, where the game ends.
public static class EndScenes
{
    // Build names, as the data (gameSettings) and ShadowsSceneController ("MenuLose") name them.
    public const string LoseMenu = "MenuLose";
    public const string Shadows = "ShadowsScene";
    public const string Credits = "MenuCredits";
    public const string Results = "GameResults";

    public static void Register()
    {
        EngineHost.RegisterScene(LoseMenu, LoseMenuScene.Build);
        EngineHost.RegisterScene(Shadows, ShadowsScene.Build);
        EngineHost.RegisterScene(Credits, CreditsScene.Build);
        EngineHost.RegisterScene(Results, ResultsScene.Build);
        EngineHost.RegisterScene(Rooms.ChapelBuild, Rooms.BuildChapel);
    }
}
