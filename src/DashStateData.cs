/// <summary>
/// The teleport dash.
/// </summary>
[System.Serializable]
public class DashStateData
{
    public float waitTime;
    public float kiCost;
}
