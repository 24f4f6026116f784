/// <summary>
/// Carries the direction and duration that a dash state is entered with.
/// </summary>
public class DashSatetParam : StateParam
{
    public Direction dashDirection;
    public float dashTime;

    public DashSatetParam(Direction _dashDirection, float _dashTime)
    {
        dashDirection = _dashDirection;
        dashTime = _dashTime;
    }
}
