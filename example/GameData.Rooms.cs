public static partial class GameData { static partial void AddRooms(SceneDataSO db) { } }
