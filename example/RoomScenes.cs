public static class RoomScenes
{
    public static void Register()
    {
    }
}
