using static Build;

// "ShadowsScene": the death in darkness, which then goes on to the lose menu.
public static class ShadowsScene
{
    public static void Build()
    {
        Add<ShadowsSceneController>("ShadowsSceneController");
    }
}
