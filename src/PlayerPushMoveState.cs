/*
 * Dashes the fighter along its attack direction using push settings looked up by type from the
 * global config. EnterState reads those settings, starts the push animation, ghost effect and a
 * short camera shake. Each ExcuseState moves the fighter with a speed that decays by friction
 * until pushTime passes or RefreshState flags a hit. CheckNextState then switches to the queued
 * state after a hit, or to idle on timeout, and ExitState stops the ghost effect.
 */
using UnityEngine;

public class PlayerPushMoveState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private float _pushSpeed;
    private bool _isHitOP;
    private PushData pushData;
    public PlayerPushMoveState(PlayerControl fighter)
    {
        _stateID = StateID.PUSH_MOVE_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        // runData is cast with as and then dereferenced, so EnterState needs a PushMoveSatetParam
        // argument.
        PushMoveSatetParam data = runData as PushMoveSatetParam;
        pushData = SingletonMono<IngameGlobalSetting>.I.GetMoveData(data.movePushType);
        _runStateTime = 0;
        _pushSpeed = pushData.speed;
        _isHitOP = false;
        _parent.PlayAnimation(AnimationIndex.MOVE_PUSH);
        _parent.ghostEffect.RunGhostFx(_parent.levelPowerInfo.ghostColor);
        SingletonMono<InGameManager>.I.camControl.ShakeShort();
    }

    public override void RefreshState(StateParam reloadData)
    {
        // Any RefreshState call, whatever its parameter, stops further movement and makes
        // CheckNextState switch to the queued state.
        _isHitOP = true;
    }

    public override void ExcuseState()
    {
        if(!_isHitOP && _runStateTime < pushData.pushTime)
        {
            Vector2 atkDir = _parent.GetAtkDirection();
            float deltaHeight = _parent.GetOpHight();
            // A height value beyond ±2 tilts the direction up or down by 0.2, and the direction is
            // not renormalized afterwards.
            if(deltaHeight > 2)
            {
                atkDir.y += 0.2f;
            }
            else if(deltaHeight < -2)
            {
                atkDir.y -= 0.2f;
            }
            Vector2 addPos = atkDir * _pushSpeed * Time.deltaTime;
            _parent.moveHandler.MoveATK(addPos);
            if (_pushSpeed > 0)
            {
                // Speed shrinks in proportion to itself: with speed 20, friction 5 and a 1/60 s
                // frame, it drops by about 1.67 to roughly 18.33.
                _pushSpeed -= pushData.friction * _pushSpeed * Time.deltaTime;
            }
            else
            {
                _pushSpeed = 0;
            }
            _parent.UpdateFacingEnemy();
        }
        // The timer keeps running after a hit, but the hit check in CheckNextState comes first.
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if(_isHitOP)
        {
            _parent.ChangeQueueState();
        }
        else if(_runStateTime > pushData.pushTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE, null);
        }
    }

    public override void ExitState()
    {
        _parent.ghostEffect.StopGhostFx();
    }
}
