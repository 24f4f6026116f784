/*
 * Runs an NPC's counter stance. On entry it opens the canCounterAtk window, starts the ghost trail
 * and slides along the attack direction. The window closes after canCounterTime, and the stance
 * ends at counterEndTime in block or idle. A refresh leaves the stance at once for the counter
 * strike. If the config asks for a dash, it first goes through the dash state with
 * COUNTER_ACTIVE_STATE queued.
 */
using UnityEngine;

public class NPCCounterState : BasicState
{
    private Vector2 _counterDirection = Vector2.zero;

    private NpcControl _parent;

    private float _runStateTime;
    private float _counterSpeed = 0;

    private CounterStateData stateData;
    private PushData movePushData;

    public NPCCounterState(NpcControl fighter)
    {
        _stateID = StateID.COUNTER_STATE;
        _parent = fighter;
    }

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.counterStateData;
        movePushData = IngameGlobalSetting.I.GetMoveData(PushType.COUNTER_MOVE);
    }

    public override void EnterState(StateParam runData = null)
    {
        // The counter window is open from the first frame. ExcuseState closes it after
        // canCounterTime, and ExitState closes it as well.
        _parent.canCounterAtk = true;

        _parent.PlayAnimation(AnimationIndex.COUNTER_PREPARE);
        _parent.ghostEffect.RunGhostFx(_parent.levelPowerInfo.ghostColor);

        _parent.PlaySound(SoundIndex.COUNTER);

        _runStateTime = 0;
        _counterSpeed = movePushData.speed;

        _counterDirection = _parent.GetAtkDirection();
    }

    public override void RefreshState(StateParam reloadData = null)
    {
        _runStateTime = 0;

        // The ghost trail is stopped before handing over, so it does not carry into the dash or
        // strike.
        _parent.ghostEffect.StopGhostFx();

        if (stateData.needDash)
        {
            // The dash state reads queueState when its dash ends and switches to the queued
            // counter strike.
            _parent.queueState = StateID.COUNTER_ACTIVE_STATE;
            _parent.ChangeState(StateID.DASH_STATE, new DashSatetParam(stateData.dasDirection, stateData.dashTime));
        }
        else
            _parent.ChangeState(StateID.COUNTER_ACTIVE_STATE);
    }

    public override void ExcuseState()
    {
        if (_runStateTime < movePushData.pushTime)
        {
            var moveDistance = _counterDirection * _counterSpeed * Time.deltaTime;
            _parent.moveHandler.MoveATK(moveDistance);

            if (_counterSpeed > 0)
                _counterSpeed = _counterSpeed - movePushData.friction * Time.deltaTime;
            else
                _counterSpeed = 0;
        }
        else
        {
            // The trail ends when the push time runs out, even though the stance continues.
            _parent.ghostEffect.StopGhostFx();
        }

        if (_parent.canCounterAtk && _runStateTime > stateData.canCounterTime)
        {
            _parent.canCounterAtk = false;
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.counterEndTime)
        {
            // If the bot is still holding block, it goes straight back into the block pose.
            if (_parent.botControl.blockHold)
            {
                _parent.ChangeState(StateID.BLOCK_STATE);
            }
            else
                _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override void ExitState()
    {
        _parent.canCounterAtk = false;
        _parent.ghostEffect.StopGhostFx();
    }
}
