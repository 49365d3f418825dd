// The gameplay scenes: the managers' scene and the two rooms.
public static class RoomScenes
{
    public static void Register()
    {
        Rooms.SetLayerNames();
        UnityEngine.EngineHost.RegisterScene(Rooms.ComponentsScene, Rooms.BuildComponents);
        UnityEngine.EngineHost.RegisterScene(Rooms.HallBuild, Rooms.BuildHall);
        UnityEngine.EngineHost.RegisterScene(Rooms.OfficeBuild, Rooms.BuildOffice);
    }
}
