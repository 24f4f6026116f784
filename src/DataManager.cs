using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The player's save, kept through CryptoPrefs and written at every change.
/// </summary>
public class DataManager : SingletonMono<DataManager>
{
    private const string SAVE_KEY = "SAVE_DATA";

    public SaveData saveData;

    public int money { get { return saveData.money; } }

    public int power { get { return saveData.power; } }

    public bool IsSoundOn
    {
        get { return saveData.isSoundOn; }
        set
        {
            saveData.isSoundOn = value;
            Save();
        }
    }

    public bool IsMusicOn
    {
        get { return saveData.isMusicOn; }
        set
        {
            saveData.isMusicOn = value;
            Save();
            SingletonMono<AudioManager>.I.UpdateMusic();
        }
    }

    /// <summary>
    /// Reads the save; the first start unlocks the warriors whose unlock_power is 0 and starts at
    /// the first challenge and boss.
    /// </summary>
    public IEnumerator DoInitalize()
    {
        string json = CryptoPrefs.GetString(SAVE_KEY, string.Empty);
        if (string.IsNullOrEmpty(json))
        {
            saveData = new SaveData();
            foreach (ConfigWarriorRecord record in ConfigDataManager.configWarrior.records)
            {
                if (record.unlock_power == 0)
                {
                    saveData.unlockCharacter.Add(record.id);
                }
            }
            saveData.challengesID = ConfigDataManager.configChallenges.records[0].id;
            saveData.bossData.bossID = ConfigDataManager.configBoss.records[0].id;
            Save();
        }
        else
        {
            saveData = JsonConvert.DeserializeObject<SaveData>(json);
        }
        SingletonMono<GameManager>.I.gameDiff = saveData.difficulty;
        yield return null;
    }

    private void Save()
    {
        CryptoPrefs.SetString(SAVE_KEY, JsonConvert.SerializeObject(saveData));
        CryptoPrefs.Save();
    }

    public bool IsUnlockCharacter(int id)
    {
        return saveData.unlockCharacter.Contains(id);
    }

    /// <summary>
    /// Pays cost from money and unlocks the warrior.
    /// </summary>
    public void UnlockNewCharacter(int cost, int id)
    {
        saveData.money -= cost;
        if (!saveData.unlockCharacter.Contains(id))
        {
            saveData.unlockCharacter.Add(id);
        }
        Save();
    }

    /// <summary>
    /// A reward raises power only; money comes from the store.
    /// </summary>
    public void RaisePower(int value)
    {
        saveData.power += value;
        Save();
    }

    public void AddMoney(int value)
    {
        saveData.money += value;
        Save();
    }

    public void SaveGameDiff()
    {
        saveData.difficulty = SingletonMono<GameManager>.I.gameDiff;
        Save();
    }

    public void UpdatePlayLog(bool isWin)
    {
        if (isWin)
        {
            saveData.winCount++;
        }
        else
        {
            saveData.loseCount++;
        }
        Save();
    }

    /// <summary>
    /// Moves to the next challenge, after the last one back to the first.
    /// </summary>
    public void UpdateChallenges()
    {
        saveData.challengesID = NextId(ConfigDataManager.configChallenges.records.ConvertAll(r => r.id), saveData.challengesID);
        Save();
    }

    /// <summary>
    /// Keeps the damage dealt to the current boss over all its fights.
    /// </summary>
    public void SaveBossDamage(int bossDamaged)
    {
        saveData.bossData.bossDamaged = bossDamaged;
        Save();
    }

    /// <summary>
    /// Moves to the next boss once the damage dealt reaches the current one's hp.
    /// </summary>
    public void LoadNewBoss()
    {
        ConfigBossRecord boss = ConfigDataManager.configBoss.GetRecord(saveData.bossData.bossID);
        if (saveData.bossData.bossDamaged >= boss.hp)
        {
            saveData.bossData.bossID = NextId(ConfigDataManager.configBoss.records.ConvertAll(r => r.id), boss.id);
            saveData.bossData.bossDamaged = 0;
            Save();
        }
    }

    private static int NextId(List<int> ids, int id)
    {
        return ids[(ids.IndexOf(id) + 1) % ids.Count];
    }
}
