/*
 * Holds the saved fields with defaults: sound and music on, normal difficulty, an empty unlock
 * list and new boss data.
 */
using System.Collections.Generic;

/// <summary>
/// Everything the game saves.
/// </summary>
public class SaveData
{
    public int money;
    public int power;
    public List<int> unlockCharacter = new List<int>();
    public int challengesID;
    public BossData bossData = new BossData();
    public int winCount;
    public int loseCount;
    public bool isSoundOn = true;
    public bool isMusicOn = true;
    public GAME_DIFFICULT difficulty = GAME_DIFFICULT.NORMAL;
}
