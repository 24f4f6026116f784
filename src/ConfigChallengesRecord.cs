/// <summary>
/// Serializable challenge config row pairing player and enemy ids with a map and reward.
/// </summary>
[System.Serializable]
public class ConfigChallengesRecord
{
	public int id;
	public string name;
	public int player_id;
	public int enemy_id;
	public int map_id;
	public int difficult;
	public int reward;
}
