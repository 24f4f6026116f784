/// <summary>
/// Serializable battle map config row: an int id plus three strings.
/// </summary>
[System.Serializable]
public class ConfigBattleMapRecord
{
	public int id;
	public string name;
	public string image;
	public string prefab;
}
