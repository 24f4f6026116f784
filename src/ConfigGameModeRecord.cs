/// <summary>
/// Serializable game mode config row holding an id, a reward and three strings.
/// </summary>
[System.Serializable]
public class ConfigGameModeRecord
{
	public int id;
	public string name;
	public int reward;
	public string trainer_img;
	public string rule;
}
