public static class BootScenes
{
    public static void Register()
    {
    }
}
