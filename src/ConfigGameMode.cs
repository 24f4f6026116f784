/// <summary>
/// Binds BNDataTable to ConfigGameModeRecord rows; this class adds no members of its own.
/// </summary>
public class ConfigGameMode : BNDataTable<ConfigGameModeRecord>
{
}
