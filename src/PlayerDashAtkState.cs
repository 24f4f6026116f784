/*
 * Performs the dash attack that follows a dash. Entry picks an animation from the dash direction,
 * turns to the opponent and pays the KI cost. The state returns to idle after endTime. Between
 * changeTime and endTime, a counter press can chain another dash attack by queuing this state
 * behind a dash in a random direction. RefreshState records whether the opponent was hit, and
 * ExitState recovers KI only in that case.
 */
using UnityEngine;

public class PlayerDashAtkState : BasicState
{
    private PlayerControl _parent;

    private float _runStateTime;

    private DashAtkStateData stateData;
    private bool _isHitOP;

    #region constructor, destructor

    public PlayerDashAtkState(PlayerControl fighter)
    {
        _stateID = StateID.DASH_ATTACK_STATE;
        _parent = fighter;
    }

    #endregion

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.dashAtkStateData;
    }

    public override void EnterState(StateParam runData = null)
    {
        // play ani
        var direction = Direction.NONE;

        // With no parameter the direction stays NONE, which selects the back variant.
        if (runData != null)
        {
            var param = runData as DashSatetParam;
            direction = param.dashDirection;
        }

        // UP maps to DASH_ATK_DOWN and DOWN maps to DASH_ATK_UP. Each diagonal follows its
        // vertical part in the same way, and any value not listed falls through to the forward
        // animation.
        if (direction == Direction.NONE)
        {
            _parent.PlayAnimation(AnimationIndex.DASH_ATK_BACK);
        }
        else if (direction == Direction.RIGHT)
        {
            _parent.PlayAnimation(AnimationIndex.DASH_ATK_FORWARD);
        }
        else if (direction == Direction.UP)
        {
            _parent.PlayAnimation(AnimationIndex.DASH_ATK_DOWN);
        }
        else if (direction == Direction.DOWN)
        {
            _parent.PlayAnimation(AnimationIndex.DASH_ATK_UP);
        }
        else if (direction == Direction.LEFT_DOWN)
        {
            _parent.PlayAnimation(AnimationIndex.DASH_ATK_UP);
        }
        else if (direction == Direction.LEFT_UP)
        {
            _parent.PlayAnimation(AnimationIndex.DASH_ATK_DOWN);
        }
        else if (direction == Direction.RIGHT_DOWN)
        {
            _parent.PlayAnimation(AnimationIndex.DASH_ATK_UP);
        }
        else if (direction == Direction.RIGHT_UP)
        {
            _parent.PlayAnimation(AnimationIndex.DASH_ATK_DOWN);
        }
        else _parent.PlayAnimation(AnimationIndex.DASH_ATK_FORWARD);

        // Cleared on each entry so that a hit from an earlier dash attack does not refund KI
        // again.
        _isHitOP = false;
        _runStateTime = 0;

        // Facing Enemy

        _parent.UpdateFacingEnemy();

        // The cost is paid here. The balance is checked beforehand through CanEnterState, both by
        // callers and by the chain in CheckNextState.
        _parent.KI -= stateData.kiCost;
    }

    public override void RefreshState(StateParam reloadData)
    {
        var param = reloadData as AtkStateParam;
        // The last refresh before exit decides whether ExitState recovers KI.
        _isHitOP = param.isHitOP;
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
        else if (_runStateTime > stateData.changeTime && _parent.inputCtr.counter && CanEnterState())
        {
            // The int overload of Random.Range excludes the upper bound, so the value is 0 to 7.
            // It is cast straight to Direction, so which directions it covers follows the enum's
            // order.
            var direction = Random.Range(0, 8);

            // The dash runs first, and once it ends the queued state re-enters this one. The same
            // param object is stored on the parent and passed to the dash, so the dash lands on
            // the side that direction gives.
            _parent.queueState = StateID.DASH_ATTACK_STATE;
            _parent.queueParam = new DashSatetParam((Direction)direction, stateData.dashTime);

            _parent.ChangeState(StateID.DASH_STATE, _parent.queueParam);
        }
    }

    public override void ExitState()
    {
        base.ExitState();

        // KI is refunded only for a dash attack that connected.
        if (_isHitOP)
        {
            _parent.RecoveryKI();
        }
    }

    public override bool CanEnterState()
    {
        // Requires the opponent to be open to dash attacks, which the hard-hit state allows, and
        // enough KI to pay.
        if (_parent.opponent.canBeDashAtk && _parent.KI >= stateData.kiCost) return true;
        else return false;
    }

}
