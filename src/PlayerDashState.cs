/*
 * Teleports the player. After a wait it sets the transform position once, then after a short tail
 * it hands over to the queued state or to idle. Given a DashSatetParam, the dash is a lead-in to
 * an attack: the wait is the param's dash time, the target comes from the opponent's
 * CalDashAtkPosition, and no KI is spent. Without a param it is a plain dash that pays kiCost and
 * aims by movement input, or toward the opponent when there is none. A caller that wants a
 * follow-up sets queueState before changing to this state.
 */
using UnityEngine;

public class PlayerDashState : BasicState
{
    private PlayerControl _parent;

    private DashStateData stateData;
    private Direction _dashDirection;
    private float _runStateTime = 0;

    private float _dashMoveTime = 0;
    private float _dashEndTime = 0;

    private bool isDashed = false;
    private bool dashToAtk = false;

    #region constructor, destructor

    public PlayerDashState(PlayerControl fighter)
    {
        _stateID = StateID.DASH_STATE;
        _parent = fighter;
    }

    #endregion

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
            // The end falls 0.08 s after the teleport time; a dash time of 0.2 gives an end at
            // 0.28 s, which leaves that long for DASH_END before CheckNextState moves on.
            _dashEndTime = _dashMoveTime + 0.08f;
            _dashDirection = param.dashDirection;
            dashToAtk = true;
        }
        else
        {
            _dashMoveTime = stateData.waitTime;
            _dashEndTime = _dashMoveTime + 0.08f;

            _dashDirection = Direction.NONE;

            // Only the plain dash pays KI here; the attack lead-in leaves the cost to the dash
            // attack state.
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
        // Dash
        if (!isDashed && _runStateTime > _dashMoveTime)
        {
            if (dashToAtk)
                _parent.cacheTrans.position = _parent.opponent.moveHandler.CalDashAtkPosition(_dashDirection);
            else if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
                _parent.cacheTrans.position = _parent.moveHandler.CalDashPosition(new Vector2(_parent.inputCtr.moveX, _parent.inputCtr.moveY));
            else _parent.cacheTrans.position = _parent.moveHandler.CalDashPosition(_parent.GetOpDirection());

            _parent.UpdateFacingEnemy();

            _parent.PlayAnimation(AnimationIndex.DASH_END);

            isDashed = true;
        }

        // Update time
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > _dashEndTime)
        {
            // Hands over to whatever the caller queued, such as DASH_ATTACK_STATE from idle, move
            // or a chained dash attack.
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
