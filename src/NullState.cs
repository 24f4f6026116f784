/// <summary>
/// The state a fighter waits in before the fight starts; it does nothing.
/// </summary>
public class NullState : BasicState
{
    public NullState()
    {
        _stateID = StateID.NULL_STATE;
    }
}
