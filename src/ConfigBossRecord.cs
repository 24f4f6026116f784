/// <summary>
/// Serializable boss config row; every field is an int, including three linked ids.
/// </summary>
[System.Serializable]
public class ConfigBossRecord
{
	public int id;
	public int reward;
	public int boss_id;
	public int map_id;
	public int power_id;
	public int hp;
	public int difficult;
}
