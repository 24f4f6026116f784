/// <summary>
/// Two flags, isHitOP and isHitBlock, handed to a state as its StateParam.
/// </summary>
public class AtkStateParam : StateParam
{
    public bool isHitOP;
    public bool isHitBlock;

    public AtkStateParam(bool _isHitOP, bool _isHitBlock)
    {
        isHitOP = _isHitOP;
        isHitBlock = _isHitBlock;
    }
}
