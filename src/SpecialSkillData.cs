/// <summary>
/// The special skill. With activeTime above 0 the projectiles wait and are set off together, or
/// one each activeDelayTime.
/// </summary>
[System.Serializable]
public class SpecialSkillData
{
    public float kiCost;
    public float chargeEnergyTime;
    public float activeTime;
    public float activeDelayTime;
    public float endTime;
    public SpawnPrefabData[] prepareFx;
    public SpawnPrefabData[] projectile;
}
