/// <summary>
/// Serializable warrior config row; GetFullAvatar and GetAvatar both return the avatar field
/// unchanged.
/// </summary>
[System.Serializable]
public class ConfigWarriorRecord
{
	public int id;
	public string name;
	public string avatar;
	public string config_asset;
	public int unlock_power;
    public bool show_on_shop;

	public string GetFullAvatar() {
		return avatar;
	}
	public string GetAvatar() {
		return avatar;
	}
}
