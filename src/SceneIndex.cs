/// <summary>
/// Build indices of the scenes.
/// </summary>
public static class SceneIndex
{
    public const int MainScene = 0;
    public const int EmptyScene = 1;
    public const int Battle = 2;
}
