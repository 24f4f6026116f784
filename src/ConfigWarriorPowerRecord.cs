/// <summary>
/// The stats of one power level; id is the level.
/// </summary>
[System.Serializable]
public class ConfigWarriorPowerRecord
{
	public int id;
	public int max_ki;
	public int max_hp;
	public float def;
	public float damage;
	public float speed_x;
	public float speed_y;
}
