/// <summary>
/// One step of the attack combo.
/// </summary>
[System.Serializable]
public class AtkStateData
{
    public PushType pushType;
    public SoundIndex atkSound;
    public float changeTime;
    public float endTime;
    public bool needHitEnemy;
    public bool needDash;
    public bool needPush;
    public Direction dashDirection;
    public float dashTime;
}
