/*
 * Runs the counter stance. Entry opens a counter window by setting the player's canCounterAtk
 * flag, and each frame then slides the player along the attack direction at a speed that falls
 * linearly. The flag is cleared once canCounterTime has passed. After counterEndTime the player
 * goes to block or idle, depending on whether block is held. RefreshState is the way into the
 * counter follow-up: it switches to COUNTER_ACTIVE_STATE, either directly or queued behind a dash.
 * LoadConfigData must run before EnterState, because the movement and all timings read the config
 * it caches.
 */
using UnityEngine;

public class PlayerCounterState : BasicState
{
    /// <summary>
    /// Set once on entry from GetAtkDirection, so the slide keeps this heading for the whole push.
    /// </summary>
    private Vector2 _counterDirection = Vector2.zero;

    private PlayerControl _parent;

    private float _runStateTime;
    private float _counterSpeed = 0;

    private CounterStateData stateData;
    private PushData movePushData;

    #region constructor, destructor

    public PlayerCounterState(PlayerControl fighter)
    {
        _stateID = StateID.COUNTER_STATE;
        _parent = fighter;
    }

    #endregion

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.counterStateData;
        movePushData = IngameGlobalSetting.I.GetMoveData(PushType.COUNTER_MOVE);
    }

    public override void EnterState(StateParam runData = null)
    {
        // Opens the counter window; ExcuseState closes it after canCounterTime, and ExitState
        // closes it if the state ends first.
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
        // Both branches below leave this state, so the timer reset only matters if the change does
        // not happen.
        _runStateTime = 0;

        _parent.ghostEffect.StopGhostFx();

        if (stateData.needDash)
        {
            // The queue is set before the dash, so when the dash finishes it hands over to the
            // counter follow-up instead of idle.
            _parent.queueState = StateID.COUNTER_ACTIVE_STATE;
            _parent.ChangeState(StateID.DASH_STATE, new DashSatetParam(stateData.dasDirection, stateData.dashTime));
        }
        else
            _parent.ChangeState(StateID.COUNTER_ACTIVE_STATE);
    }

    public override void ExcuseState()
    {
        // Move
        if (_runStateTime < movePushData.pushTime)
        {
            // The speed falls linearly. With speed 10, friction 20 and 0.1 s frames, the player
            // moves 1, 0.8, 0.6 … units per frame until the speed hits zero or pushTime ends.
            var moveDistance = _counterDirection * _counterSpeed * Time.deltaTime;
            _parent.moveHandler.MoveATK(moveDistance);

            if (_counterSpeed > 0)
                _counterSpeed = _counterSpeed - movePushData.friction * Time.deltaTime;
            else
                _counterSpeed = 0;
        }
        else
        {
            // Once pushTime has passed, the slide is over and the afterimage trail is stopped.
            _parent.ghostEffect.StopGhostFx();
        }

        // The flag check confines this to the first frame past canCounterTime.
        if (_parent.canCounterAtk && _runStateTime > stateData.canCounterTime)
        {
            _parent.canCounterAtk = false;
        }

        // Update time
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // If block is still held when the stance ends, the player goes straight into block;
        // otherwise to idle.
        if (_runStateTime > stateData.counterEndTime)
        {
            if (_parent.inputCtr.blockHold)
            {
                _parent.ChangeState(StateID.BLOCK_STATE);
            }
            else
                _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override void ExitState()
    {
        // Turn off Counter
        _parent.canCounterAtk = false;
        // Covers the case where the state is left before the window or the push has finished.
        _parent.ghostEffect.StopGhostFx();
    }
}
