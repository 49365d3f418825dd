// The empty scene LoadingCurtainsManager.LoadIntermediateScene hops through behind the black curtain;
// once it has loaded, LoadingCurtainsManager.MidLoadSceneReady loads the target scene.
public static class MidLoadScene
{
    public static void Create()
    {
    }
}
