// Stand-in for Unity's LoadSceneMode: Single replaces the loaded scenes, Additive adds one.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
