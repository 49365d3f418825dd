// Every scene the game loads by name, built in code as the scene files would hold it.
public static class Scenes
{
    public static void RegisterAll()
    {
        BootScenes.Register();
        RoomScenes.Register();
        EndScenes.Register();
    }
}
