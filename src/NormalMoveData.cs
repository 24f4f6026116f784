/// <summary>
/// The ki shot.
/// </summary>
[System.Serializable]
public class NormalMoveData
{
    public float kiCost;
    public float endTime;
    public SpawnPrefabData particleFx;
    public SpawnPrefabData projectile;
}
