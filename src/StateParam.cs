/// <summary>
/// Base of the parameters handed to EnterState and RefreshState.
/// </summary>
public class StateParam
{
}
