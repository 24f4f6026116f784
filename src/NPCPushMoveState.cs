/*
 * Pushes the fighter along its attack direction at a speed that decays each frame. It is entered
 * with a PushMoveSatetParam whose push type selects the PushData. A RefreshState call marks a hit,
 * which stops the push and hands over to the queued state; otherwise the state ends in idle after
 * pushTime. The ghost effect started on entry is stopped on exit.
 */
using UnityEngine;

public class NPCPushMoveState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private float _pushSpeed;
    private bool _isHitOP;
    private PushData pushData;
    public NPCPushMoveState(NpcControl fighter)
    {
        _stateID = StateID.PUSH_MOVE_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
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
        // Any refresh counts as a hit; the parameter is ignored.
        _isHitOP = true;
    }

    public override void ExcuseState()
    {
        if(!_isHitOP && _runStateTime < pushData.pushTime)
        {
            Vector2 atkDir = _parent.GetAtkDirection();
            float deltaHeight = _parent.GetOpHight();
            // This is the same height nudge as in the move state: the aim shifts 0.2 in y when
            // GetOpHight exceeds ±2.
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
                // Speed shrinks in proportion to itself: a speed of 20, friction of 5 and a 0.02 s
                // frame give 20 - 2 = 18.
                _pushSpeed -= pushData.friction * _pushSpeed * Time.deltaTime;
            }
            else
            {
                _pushSpeed = 0;
            }
            _parent.UpdateFacingEnemy();
        }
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
