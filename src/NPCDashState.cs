/*
 * Runs an NPC's teleport dash. After a move time the fighter is placed at a new position in a
 * single step, the end-of-dash animation plays, and 0.08 s later the state hands over to any
 * queued state, or to idle. A dash started with a DashSatetParam is the approach for a dash attack
 * and is free. A plain dash waits stateData.waitTime and costs kiCost.
 */
using UnityEngine;

public class NPCDashState : BasicState
{
    private NpcControl _parent;

    private DashStateData stateData;
    private Direction _dashDirection;
    private float _runStateTime = 0;

    private float _dashMoveTime = 0;
    private float _dashEndTime = 0;

    private bool isDashed = false;
    private bool dashToAtk = false;

    public NPCDashState(NpcControl fighter)
    {
        _stateID = StateID.DASH_STATE;
        _parent = fighter;
    }

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.dashStateData;
    }

    public override void EnterState(StateParam runData = null)
    {
        if (runData != null)
        {
            var param = runData as DashSatetParam;
            _dashMoveTime = param.dashTime;
            // For example, a dashTime of 0.2 teleports at 0.2 s and leaves at 0.28 s, leaving time
            // for DASH_END.
            _dashEndTime = _dashMoveTime + 0.08f;
            _dashDirection = param.dashDirection;
            dashToAtk = true;
        }
        else
        {
            _dashMoveTime = stateData.waitTime;
            _dashEndTime = _dashMoveTime + 0.08f;

            _dashDirection = Direction.NONE;

            // Only the plain dash charges ki, and that is what CanEnterState checks.
            _parent.KI -= stateData.kiCost;
            dashToAtk = false;
        }

        _parent.PlayAnimation(AnimationIndex.DASH);

        _runStateTime = 0;

        isDashed = false;

        _parent.PlaySound(SoundIndex.TELEPORT);
    }

    public override void ExcuseState()
    {
        // isDashed makes the teleport happen exactly once per entry.
        if (!isDashed && _runStateTime > _dashMoveTime)
        {
            // The target position depends on the dash: a dash attack goes to the opponent's spot
            // for the chosen direction; otherwise the dash follows the bot's stick, or moves
            // toward the opponent if there is no input.
            if (dashToAtk)
                _parent.cacheTrans.position = _parent.opponent.moveHandler.CalDashAtkPosition(_dashDirection);
            else if (_parent.botControl.moveX != 0 || _parent.botControl.moveY != 0)
                _parent.cacheTrans.position = _parent.moveHandler.CalDashPosition(new Vector2(_parent.botControl.moveX, _parent.botControl.moveY));
            else _parent.cacheTrans.position = _parent.moveHandler.CalDashPosition(_parent.GetOpDirection());

            _parent.UpdateFacingEnemy();

            _parent.PlayAnimation(AnimationIndex.DASH_END);

            isDashed = true;
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > _dashEndTime)
        {
            // A queued state, such as a dash attack or counter strike, takes priority over idle.
            if (_parent.queueState != StateID.NULL_STATE)
            {
                _parent.ChangeQueueState();
            }
            else
                _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost) return true;
        else return false;
    }
}
