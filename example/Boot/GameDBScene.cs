// The scene LogosFade loads additively: the GameDB that holds the data asset and keeps it across scenes.
public static class GameDBScene
{
    public static void Create()
    {
        Build.Add<GameDB>("GameDB").db = GameData.Get();
    }
}
