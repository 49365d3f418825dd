// The game's data asset (the SceneDataSO that GameDB holds) in its plainest working form.
public static partial class GameData
{
    static SceneDataSO s_db;

    public static SceneDataSO Get()
    {
        if (s_db == null)
        {
            s_db = Build.Asset<SceneDataSO>("SceneData");
            AddBase(s_db);
            AddRooms(s_db);
            AddEndScenes(s_db);
        }
        return s_db;
    }

    static partial void AddBase(SceneDataSO db);
    static partial void AddRooms(SceneDataSO db);
    static partial void AddEndScenes(SceneDataSO db);
}
