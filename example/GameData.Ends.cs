public static partial class GameData { static partial void AddEndScenes(SceneDataSO db) { } }
