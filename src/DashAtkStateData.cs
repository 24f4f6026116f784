/// <summary>
/// The dash attack.
/// </summary>
[System.Serializable]
public class DashAtkStateData
{
    public float dashTime;
    public float kiCost;
    public float changeTime;
    public float endTime;
}
