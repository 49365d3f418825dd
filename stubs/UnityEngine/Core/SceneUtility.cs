// Stand-in for Unity's SceneUtility: the asset path of a registered scene, by build index (registration order).
namespace UnityEngine.SceneManagement
{
    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            var name = SceneManager.RegisteredName(buildIndex);
            return name == null ? "" : "Assets/Scenes/" + name + ".unity";
        }
    }
}
