/// <summary>
/// The current boss and the damage dealt to it in earlier fights.
/// </summary>
public class BossData
{
    public int bossID;
    public int bossDamaged;
}
