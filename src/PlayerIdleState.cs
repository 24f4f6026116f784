/*
 * Standing state. It plays the idle animation, turns the player toward the opponent every frame,
 * and maps input to the next state each frame. The checks form a priority chain, so when several
 * inputs are active only the first in order is acted on: block, charge, KI skill, attack,
 * movement, counter, special, then transform. The KI skill, special and transform branches ask the
 * parent's CanEnterState and simply stay idle when it refuses.
 */
using UnityEngine;

public class PlayerIdleState : BasicState
{
    private PlayerControl _parent;

    #region constructor, destructor

    public PlayerIdleState(PlayerControl fighter)
    {
        _stateID = StateID.IDLE_STATE;
        _parent = fighter;
    }

    #endregion

    public override void EnterState(StateParam runData = null)
    {
        _parent.PlayAnimation(AnimationIndex.IDLE);
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        

        if (_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(StateID.BLOCK_STATE);
        }
        else if (_parent.inputCtr.charge)
        {
            // With full KI and a power-up available, holding charge becomes a power-up instead of
            // charging.
            if (_parent.IsMaxKi && _parent.canPowerUp)
                _parent.ChangeState(StateID.POWER_UP_STATE);
            else _parent.ChangeState(StateID.CHARGE_KI_STATE);
        }
        else if (_parent.inputCtr.ki)
        {
            if (_parent.CanEnterState(StateID.NORMAL_KI_SKILL_STATE))
                _parent.ChangeState(StateID.NORMAL_KI_SKILL_STATE);
        }
        else if (_parent.inputCtr.attack)
        {
            _parent.ChangeState(StateID.ATTACK_COMBO_0_STATE);
        }
        else if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
        {
            _parent.ChangeState(StateID.MOVE_STATE);
        }
        else if (_parent.inputCtr.counter)
        {
            // When allowed, a counter press becomes a dash attack: the attack is queued and
            // reached through a directionless dash that uses the dash attack's dash time.
            // Otherwise the plain counter stance is entered.
            if (_parent.CanEnterState(StateID.DASH_ATTACK_STATE))
            {
                _parent.queueState = StateID.DASH_ATTACK_STATE;

                _parent.ChangeState(StateID.DASH_STATE,
                    new DashSatetParam(Direction.NONE, _parent.levelPowerInfo.dashAtkStateData.dashTime));
            }
            else _parent.ChangeState(StateID.COUNTER_STATE);
        }
        else if (_parent.inputCtr.specialPress)
        {
            // Special and transform are checked last, so any earlier input in the chain masks them
            // on that frame.
            if (_parent.CanEnterState(StateID.SPECIAL_KI_SKILL_STATE))
                _parent.ChangeState(StateID.SPECIAL_KI_SKILL_STATE);
        }
        else if (_parent.inputCtr.transformPress)
        {
            if (_parent.CanEnterState(StateID.TRANSFORM_STATE))
                _parent.ChangeState(StateID.TRANSFORM_STATE);
        }
    }
}
