/// <summary>
/// Settings of the fight scene: the push of each PushType.
/// </summary>
public class IngameGlobalSetting : SingletonMono<IngameGlobalSetting>
{
    public PushData[] pushDataList;

    public PushData GetMoveData(PushType pushType)
    {
        return System.Array.Find(pushDataList, p => p.pushType == pushType);
    }
}
