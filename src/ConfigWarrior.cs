/// <summary>
/// Table of the warriors.
/// </summary>
public class ConfigWarrior : BNDataTable<ConfigWarriorRecord>
{
    public ConfigWarriorRecord GetWarriorById(int id)
    {
        return GetRecord(id);
    }
}
