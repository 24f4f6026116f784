/// <summary>
/// Keeps the player blocking while the block button is held. Entry plays the jump sound and the
/// block animation, each blocked hit turns the body toward the opponent, and release returns to
/// idle.
/// </summary>
public class PlayerBlockState : BasicState
{
    private PlayerControl _parent;

    public PlayerBlockState(PlayerControl fighter)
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
        if (!_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override void ExitState()
    {
    }
}
