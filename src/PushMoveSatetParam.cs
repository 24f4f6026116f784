/// <summary>
/// Carries the push type that NPCPushMoveState uses to look up its PushData.
/// </summary>
public class PushMoveSatetParam : StateParam
{
    public PushType movePushType;

    public PushMoveSatetParam(PushType _movePushType)
    {
        movePushType = _movePushType;
    }
}
