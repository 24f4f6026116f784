/*
 * Runs an NPC's dash attack. It picks an animation from the dash direction, spends kiCost on entry
 * and returns to idle after endTime. Between changeTime and endTime, a counter taken by the bot
 * chains a new dash attack. That chain goes to a random direction through the dash state, with
 * this state queued to follow it. If a refresh reports a hit, the ki is recovered on exit.
 */
using UnityEngine;

public class NPCDashAtkState : BasicState
{
    private NpcControl _parent;

    private float _runStateTime;

    private DashAtkStateData stateData;
    private bool _isHitOP;

    public NPCDashAtkState(NpcControl fighter)
    {
        _stateID = StateID.DASH_ATTACK_STATE;
        _parent = fighter;
    }

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.dashAtkStateData;
    }

    public override void EnterState(StateParam runData = null)
    {
        var direction = Direction.NONE;

        // When the state is entered without a parameter, the direction stays NONE, which plays the
        // backward dash attack.
        if (runData != null)
        {
            var param = runData as DashSatetParam;
            direction = param.dashDirection;
        }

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

        _isHitOP = false;
        _runStateTime = 0;

        _parent.UpdateFacingEnemy();

        // The cost is paid here, which is why the dash that precedes a dash attack does not charge
        // ki itself.
        _parent.KI -= stateData.kiCost;
    }

    public override void RefreshState(StateParam reloadData)
    {
        var param = reloadData as AtkStateParam;
        // A refresh only records whether the attack hit the opponent, and ExitState reads that
        // value.
        _isHitOP = param.isHitOP;
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // endTime is checked first, so no chain can start once the attack has finished.
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
        else if (_runStateTime > stateData.changeTime && _parent.botControl.TakeCounter() && CanEnterState())
        {
            // Random.Range with integer bounds excludes the maximum, so this picks one of the
            // values 0 to 7 cast to Direction.
            var direction = Random.Range(0, 8);

            _parent.queueState = StateID.DASH_ATTACK_STATE;
            // The same parameter is stored for the queued state and is also passed to the dash.
            // The dash then teleports to the opponent's position for that direction.
            _parent.queueParam = new DashSatetParam((Direction)direction, stateData.dashTime);

            _parent.ChangeState(StateID.DASH_STATE, _parent.queueParam);
        }
    }

    public override void ExitState()
    {
        base.ExitState();

        if (_isHitOP)
        {
            _parent.RecoveryKI();
        }
    }

    public override bool CanEnterState()
    {
        // The opponent must be open to dash attacks, which NPCHitHardState allows while the
        // opponent is being knocked back. KI must also cover the cost.
        if (_parent.opponent.canBeDashAtk && _parent.KI >= stateData.kiCost) return true;
        else return false;
    }
}
