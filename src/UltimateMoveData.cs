/// <summary>
/// The ultimate skill.
/// </summary>
[System.Serializable]
public class UltimateMoveData
{
    public float kiCost;
    public float chargeEnergyTime;
    public float endTime;
    public SpawnPrefabData[] prepareFx;
    public SpawnPrefabData projectile;
}
