/*
 * Runs the player's four-step ground combo in one class; the StateID given at construction picks
 * the animation, the config index (0 to 3) and the next step. On entry the fighter lunges along
 * its attack direction at the push speed, slowing by friction until the push time ends or the
 * attack lands or is blocked. The landed or blocked news comes through RefreshState from
 * HitOpponent. After changeTime, input can chain to the next step, block, charge, use a ki skill
 * or start a random dash attack. After endTime the fighter returns to move or idle. Leaving after
 * a landed hit recovers ki.
 */
using UnityEngine;

public class PlayerAtkComboState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;

    private AtkStateData stateData;
    private PushData movePushData;
    private float _atkSpeed;
    /// <summary>
    /// Set by RefreshState when the attack connects; it stops the lunge and permits chaining.
    /// </summary>
    private bool _isHitOP;
    private bool _isHitBlock;
    private Vector2 _atkDirection;

    public PlayerAtkComboState(PlayerControl fighter, StateID stateID)
    {
        _stateID = stateID;
        _parent = fighter;
    }

    public override void LoadConfigData()
    {
        // Reads this step's atkData element, so it must be reloaded whenever levelPowerInfo
        // changes.
        stateData = _parent.levelPowerInfo.atkData[GetDataIndex()];
        movePushData = SingletonMono<IngameGlobalSetting>.I.GetMoveData(stateData.pushType);
    }

    public override void EnterState(StateParam runData = null)
    {
        _runStateTime = 0;
        _atkSpeed = movePushData.speed;
        // The direction is fixed at entry; the lunge does not track the opponent afterwards.
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;

        _parent.PlayAnimation(GetAnimationIndex());
        _parent.UpdateFacingEnemy();
        _parent.PlaySound(stateData.atkSound);
    }

    public override void RefreshState(StateParam reloadData)
    {
        // The parameter must be an AtkStateParam; anything else casts to null and the next line
        // throws.
        AtkStateParam _atkParam = reloadData as AtkStateParam;
        _isHitOP = _atkParam.isHitOP;
        _isHitBlock = _atkParam.isHitBlock;
    }

    public override void ExcuseState()
    {
        // The lunge stops as soon as the attack hits the opponent or a block, or when pushTime
        // runs out.
        if (_isHitOP == false && _isHitBlock == false && _runStateTime < movePushData.pushTime)
        {
            Vector2 moveParam = _atkDirection * _atkSpeed * Time.deltaTime;
            _parent.moveHandler.MoveATK(moveParam);
            if (_atkSpeed > 0f)
            {
                // Speed falls linearly. For example, speed 300 with friction 600 loses 12 per 0.02
                // s frame and reaches zero after about 0.5 s.
                _atkSpeed -= movePushData.friction * Time.deltaTime;
            }
            else
            {
                _atkSpeed = 0f;
            }
        }

        // Time advances every frame, even after the lunge stops, so changeTime and endTime still
        // arrive.
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // endTime is checked first, so once it passes, no chaining input is read.
        if (_runStateTime > stateData.endTime)
        {
            if (_parent.inputCtr.moveX != 0f || _parent.inputCtr.moveY != 0)
            {
                _parent.ChangeState(StateID.MOVE_STATE);
            }
            else
            {
                _parent.ChangeState(StateID.IDLE_STATE);
            }
        }
        else if (_runStateTime > stateData.changeTime)
        {
            if (_parent.inputCtr.attack)
            {
                StateID nextState = GetNextAttackState();
                if (nextState != StateID.NULL_STATE)
                {
                    // Steps that need a hit wait, without leaving, until the attack connects
                    // before they chain.
                    if (stateData.needHitEnemy)
                    {
                        if (_isHitOP == false)
                        {
                            return;
                        }

                        if (stateData.needDash)
                        {
                            // The next step is queued on the fighter while a dash (or a strong
                            // push move) runs first.
                            _parent.queueState = nextState;
                            _parent.ChangeState(StateID.DASH_STATE,
                                new DashSatetParam(stateData.dashDirection, stateData.dashTime));
                        }
                        else if (stateData.needPush)
                        {
                            _parent.queueState = nextState;
                            _parent.ChangeState(StateID.PUSH_MOVE_STATE,
                                new PushMoveSatetParam(PushType.STRONG_MOVE));
                        }
                        else
                        {
                            _parent.ChangeState(nextState);
                        }
                    }
                    else
                    {
                        _parent.ChangeState(nextState);
                    }
                }
            }
            else if (_parent.inputCtr.blockHold)
            {
                _parent.ChangeState(StateID.BLOCK_STATE);
            }
            else if (_parent.inputCtr.charge)
            {
                if (_parent.IsMaxKi && _parent.canPowerUp)
                {
                    _parent.ChangeState(StateID.POWER_UP_STATE);
                }
                else
                {
                    _parent.ChangeState(StateID.CHARGE_KI_STATE);
                }
            }
            else if (_parent.inputCtr.ki)
            {
                if (_parent.CanEnterState(StateID.NORMAL_KI_SKILL_STATE))
                {
                    _parent.ChangeState(StateID.NORMAL_KI_SKILL_STATE);
                }
            }
            else if (_parent.inputCtr.counter)
            {
                if (!_parent.CanEnterState(StateID.DASH_ATTACK_STATE))
                {
                    return;
                }

                // Random.Range on integers excludes the upper bound, so this gives one of the
                // directions 0 to 7.
                int dashDirection = Random.Range(0, 8);
                _parent.queueState = StateID.DASH_ATTACK_STATE;
                // The same dash parameter is stored as queueParam and passed to the dash itself.
                _parent.queueParam =
                    new DashSatetParam((Direction) dashDirection, _parent.levelPowerInfo.dashAtkStateData.dashTime);
                _parent.ChangeState(StateID.DASH_STATE, _parent.queueParam);
            }
        }
    }

    public override void ExitState()
    {
        // Ki recovers only if this step landed and ki is not already full.
        if (_isHitOP && !_parent.IsMaxKi)
        {
            _parent.RecoveryKI();
        }
    }

    private int GetAnimationIndex()
    {
        if (_stateID == StateID.ATTACK_COMBO_0_STATE)
        {
            return AnimationIndex.ATK_COMBO_0;
        }

        if (_stateID == StateID.ATTACK_COMBO_1_STATE)
        {
            return AnimationIndex.ATK_COMBO_1;
        }

        if (_stateID == StateID.ATTACK_COMBO_2_STATE)
        {
            return AnimationIndex.ATK_COMBO_2;
        }

        // Any StateID that is not step 0, 1 or 2 falls through to the fourth animation.
        return AnimationIndex.ATK_COMBO_3;
    }

    private StateID GetNextAttackState()
    {
        if (_stateID == StateID.ATTACK_COMBO_0_STATE)
        {
            return StateID.ATTACK_COMBO_1_STATE;
        }

        if (_stateID == StateID.ATTACK_COMBO_1_STATE)
        {
            return StateID.ATTACK_COMBO_2_STATE;
        }

        if (_stateID == StateID.ATTACK_COMBO_2_STATE)
        {
            return StateID.ATTACK_COMBO_3_STATE;
        }

        // The fourth step has no follow-up, so the chain ends there.
        return StateID.NULL_STATE;
    }

    private int GetDataIndex()
    {
        if (_stateID == StateID.ATTACK_COMBO_0_STATE)
        {
            return 0;
        }

        if (_stateID == StateID.ATTACK_COMBO_1_STATE)
        {
            return 1;
        }

        if (_stateID == StateID.ATTACK_COMBO_2_STATE)
        {
            return 2;
        }

        // Any other StateID maps to config index 3.
        return 3;
    }
}
