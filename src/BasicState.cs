/// <summary>
/// One state of a fighter's state machine; the owner runs ExcuseState and CheckNextState each frame.
/// </summary>
public class BasicState
{
    protected StateID _stateID;

    public StateID ID { get { return _stateID; } }

    public virtual void LoadConfigData()
    {
    }

    public virtual void EnterState(StateParam runData = null)
    {
    }

    public virtual void RefreshState(StateParam reloadData = null)
    {
    }

    public virtual void ExcuseState()
    {
    }

    public virtual void CheckNextState()
    {
    }

    public virtual void ExitState()
    {
    }

    public virtual bool CanEnterState()
    {
        return true;
    }
}
