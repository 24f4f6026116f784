/*
 * Runs an NPC's strong attack. On entry it plays the super-attack animation and sound. For
 * pushTime seconds it then slides the fighter along its attack direction, at a speed that drops
 * linearly by friction. Once endAtkTime passes it returns to idle. LoadConfigData must run before
 * EnterState, because every speed and time comes from the data it caches.
 */
using UnityEngine;

public class NPCAtkStrongState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;

    private SuperMoveData stateData;
    private PushData movePushData;

    private float _moveSpeed;
    private Vector2 _moveDirection = Vector2.zero;

    public NPCAtkStrongState(NpcControl fighter)
    {
        _stateID = StateID.ATTACK_STRONG_STATE;
        _parent = fighter;
    }

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.superMoveData;
        // The lunge uses the global weak-attack push settings, not a strong-attack profile.
        movePushData = SingletonMono<IngameGlobalSetting>.I.GetMoveData(PushType.WEAK_ATTACK);
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.PlayAnimation(AnimationIndex.SUPER_ATK);
        _parent.PlaySound(stateData.atkSound);
        _moveSpeed = movePushData.speed;
        _moveDirection = _parent.GetAtkDirection();
        _runStateTime = 0;
    }

    public override void RefreshState(StateParam reloadData = null)
    {
        // A refresh restarts the lunge and its timer but does not replay the animation or sound.
        _moveSpeed = movePushData.speed;
        _moveDirection = _parent.GetAtkDirection();
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if (_runStateTime < movePushData.pushTime)
        {
            Vector2 moveParam = _moveDirection * _moveSpeed * Time.deltaTime;
            _parent.moveHandler.MoveATK(moveParam);
            if (_moveSpeed > 0f)
            {
                // The slowdown is linear: with speed 600, friction 3000 and a 0.02 s frame, speed
                // falls by 60 to 540.
                _moveSpeed -= movePushData.friction * Time.deltaTime;
            }
            else
            {
                _moveSpeed = 0f;
            }
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endAtkTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
    }
}
