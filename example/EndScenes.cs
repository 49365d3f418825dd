public static class EndScenes
{
    public static void Register()
    {
    }
}
