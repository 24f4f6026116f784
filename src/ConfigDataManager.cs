/*
 * Creates each config table, loads it from its named source in a fixed order, and keeps it in a
 * static field, so other code reads the tables without going through the singleton instance. All
 * loading happens synchronously before the coroutine's single yield. DataManager's first-start
 * setup reads the Warrior, Challenges and Boss tables, so this must finish before
 * DataManager.DoInitalize, as GameManager.Start ensures.
 */
using System.Collections;

/// <summary>
/// The six config tables, loaded once at the start.
/// </summary>
public class ConfigDataManager : SingletonMono<ConfigDataManager>
{
    public static ConfigWarrior configWarrior;
    public static BNDataTable<ConfigWarriorPowerRecord> configWarriorPower;
    public static ConfigGameMode configGameMode;
    public static BNDataTable<ConfigBattleMapRecord> configBattleMap;
    public static BNDataTable<ConfigBossRecord> configBoss;
    public static BNDataTable<ConfigChallengesRecord> configChallenges;

    public IEnumerator DoInitalize()
    {
        configWarrior = new ConfigWarrior();
        configWarrior.Load("Warrior");
        configWarriorPower = new BNDataTable<ConfigWarriorPowerRecord>();
        configWarriorPower.Load("WarriorPower");
        configGameMode = new ConfigGameMode();
        configGameMode.Load("GameMode");
        configBattleMap = new BNDataTable<ConfigBattleMapRecord>();
        configBattleMap.Load("BattleMap");
        configBoss = new BNDataTable<ConfigBossRecord>();
        configBoss.Load("Boss");
        configChallenges = new BNDataTable<ConfigChallengesRecord>();
        configChallenges.Load("Challenges");
        yield return null;
    }
}
