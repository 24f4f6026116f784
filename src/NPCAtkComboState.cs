/*
 * One class serves all four NPC combo steps; the StateID given at construction selects the
 * animation, the AtkStateData entry and the next step. LoadConfigData must run before EnterState,
 * which reads the push data it fetches. Each frame ExcuseState pushes the fighter along the attack
 * direction while the speed decays. CheckNextState chooses a follow-up from botControl once
 * changeTime has passed, or returns to move or idle after endTime. RefreshState takes in the hit
 * and block results while the state runs.
 */
using UnityEngine;

public class NPCAtkComboState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;

    private AtkStateData stateData;
    private PushData movePushData;
    private float _atkSpeed;
    private bool _isHitOP;
    private bool _isHitBlock;
    private Vector2 _atkDirection;

    public NPCAtkComboState(NpcControl fighter, StateID stateID)
    {
        _stateID = stateID;
        _parent = fighter;
    }

    public override void LoadConfigData()
    {
        // Combo steps 0 to 2 use entries 0 to 2; any other state ID uses entry 3.
        stateData = _parent.levelPowerInfo.atkData[GetDataIndex()];
        movePushData = SingletonMono<IngameGlobalSetting>.I.GetMoveData(stateData.pushType);
    }

    public override void EnterState(StateParam runData = null)
    {
        _runStateTime = 0;
        // The speed is reset from the push data on every entry, so each step starts its push at
        // full speed.
        _atkSpeed = movePushData.speed;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;

        _parent.PlayAnimation(GetAnimationIndex());
        // The fighter turns to face the enemy when the step starts.
        _parent.UpdateFacingEnemy();
        _parent.PlaySound(stateData.atkSound);
    }

    public override void RefreshState(StateParam reloadData)
    {
        AtkStateParam _atkParam = reloadData as AtkStateParam;
        _isHitOP = _atkParam.isHitOP;
        _isHitBlock = _atkParam.isHitBlock;
    }

    public override void ExcuseState()
    {
        // The push ends once the attack connects or is blocked, or after pushTime seconds.
        if (_isHitOP == false && _isHitBlock == false && _runStateTime < movePushData.pushTime)
        {
            Vector2 moveParam = _atkDirection * _atkSpeed * Time.deltaTime;
            _parent.moveHandler.MoveATK(moveParam);
            if (_atkSpeed > 0f)
            {
                // Speed drops by friction per second. With speed 600 and friction 2000, 0.1 s
                // later the speed is 400. A speed at or below zero is set to 0 on the next frame.
                _atkSpeed -= movePushData.friction * Time.deltaTime;
            }
            else
            {
                _atkSpeed = 0f;
            }
        }

        // The clock keeps running after the push stops, and it alone drives changeTime and
        // endTime.
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // endTime is checked first, so once it has passed no follow-up attack is chosen.
        if (_runStateTime > stateData.endTime)
        {
            if (_parent.botControl.moveX != 0f || _parent.botControl.moveY != 0)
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
            // Priority order: attack, block, charge, normal KI skill, counter dash. Only the first
            // matching branch is considered each frame.
            if (_parent.botControl.IsTask(TaskIndex.WantToAtk))
            {
                StateID nextState = GetNextAttackState();
                if (nextState != StateID.NULL_STATE)
                {
                    if (stateData.needHitEnemy)
                    {
                        // While a step that needs a hit waits for one, this returns, and no
                        // lower-priority branch is tried. At combo 3 nothing follows either,
                        // because NULL_STATE skips the change.
                        if (_isHitOP == false)
                        {
                            return;
                        }

                        if (stateData.needDash)
                        {
                            // The next combo step is kept in queueState while the dash, with its
                            // direction and time from stateData, runs first.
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
            else if (_parent.botControl.blockHold)
            {
                _parent.ChangeState(StateID.BLOCK_STATE);
            }
            else if (_parent.botControl.WantCharge)
            {
                // With full KI and canPowerUp the fighter powers up; otherwise it charges KI.
                if (_parent.IsMaxKi && _parent.canPowerUp)
                {
                    _parent.ChangeState(StateID.POWER_UP_STATE);
                }
                else
                {
                    _parent.ChangeState(StateID.CHARGE_KI_STATE);
                }
            }
            else if (_parent.botControl.TakeTask(TaskIndex.WantToNormalMove))
            {
                if (_parent.CanEnterState(StateID.NORMAL_KI_SKILL_STATE))
                {
                    _parent.ChangeState(StateID.NORMAL_KI_SKILL_STATE);
                }
            }
            else if (_parent.botControl.TakeCounter())
            {
                if (!_parent.CanEnterState(StateID.DASH_ATTACK_STATE))
                {
                    return;
                }

                // Random.Range with int bounds excludes the maximum, so this gives 0 to 7, which
                // is cast to Direction.
                int dashDirection = Random.Range(0, 8);
                _parent.queueState = StateID.DASH_ATTACK_STATE;
                // The same param is stored in queueParam and passed to the dash, so the queued
                // dash attack can reuse it.
                _parent.queueParam =
                    new DashSatetParam((Direction) dashDirection, _parent.levelPowerInfo.dashAtkStateData.dashTime);
                _parent.ChangeState(StateID.DASH_STATE, _parent.queueParam);
            }
        }
    }

    public override void ExitState()
    {
        // KI recovers once, on exit, only when the attack landed and KI is not yet full.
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

        // Combo 3 has no successor, which ends the chain.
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

        return 3;
    }
}
