/// <summary>
/// The counter stance and the counter strike.
/// </summary>
[System.Serializable]
public class CounterStateData
{
    public float canCounterTime;
    public float counterEndTime;
    public float counterActiveEndTime;
    public bool needDash;
    public Direction dasDirection;
    public float dashTime;
    public SpawnPrefabData[] particleFx;
}
