// The game's scenes, built in code: the objects and fields that the scripts find or use.
public static class Scenes
{
    public static void RegisterAll()
    {
    }
}
