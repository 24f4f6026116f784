/// <summary>
/// Holds the NPC in a blocking pose for as long as its bot controller keeps blockHold set, and
/// returns to idle once it is released. A refresh only turns the fighter to face the enemy again.
/// </summary>
public class NPCBlockState : BasicState
{
    private NpcControl _parent;

    public NPCBlockState(NpcControl fighter)
    {
        _stateID = StateID.BLOCK_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.PlaySound(SoundIndex.JUMP);
        _parent.PlayAnimation(AnimationIndex.BLOCK);
    }

    public override void RefreshState(StateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
    }

    public override void CheckNextState()
    {
        if (!_parent.botControl.blockHold)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override void ExitState()
    {
    }
}
