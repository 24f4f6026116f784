// Stand-in for the MovementEffects plug-in: the game's files name its namespace and call nothing in it.
namespace MovementEffects
{
    internal static class Placeholder { }
}
