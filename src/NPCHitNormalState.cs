/*
 * Plays a normal hit on the NPC. The fighter is pushed along the attack direction, or away from
 * its opponent when no parameter is given. The push is optionally tilted by the hit's push angle
 * and slows in proportion to speed. After stunTime the fighter returns to idle, or goes to the
 * dead state if it has died. A refresh re-applies a new hit and restarts the stun.
 */
using UnityEngine;

public class NPCHitNormalState : BasicState
{
    private NpcControl _parent;

    private PushData movePushData;
    private HitData hitData;
    private Vector3 hitDirection;

    private float _runStateTime;
    private float _hitSpeed = 0;

    public NPCHitNormalState(NpcControl fighter)
    {
        _stateID = StateID.HIT_NORMAL_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        if (runData != null)
        {
            var param = runData as HitSatetParam;
            hitData = param.hitData;
            movePushData = IngameGlobalSetting.I.GetMoveData(hitData.pushType);

            // The push follows the incoming attack's direction instead of the line between the two
            // fighters.
            hitDirection = param.atkDirection;
        }
        else
        {
            // Without a parameter, hitData and movePushData keep the values from the previous hit.
            hitDirection = _parent.GetOpDirection() * -1;
        }

        _parent.ForceFacingEnemy();

        // Any HitAnimation other than HIT_BACK or HIT_UP leaves the current animation playing.
        if (hitData.hitAnimation == HitAnimation.HIT_BACK)
        {
            _parent.PlayAnimation(AnimationIndex.HIT_NORMAL_0);
        }
        else if (hitData.hitAnimation == HitAnimation.HIT_UP)
        {
            _parent.PlayAnimation(AnimationIndex.HIT_NORMAL_1);
        }

        // The rotation works in the XY plane. The angle is negated when facing right, so a push of
        // 30 while facing right rotates by -30 degrees before the result is converted back to a
        // Vector3.
        if (hitData.pushDirection != 0)
        {
            var direction2D = hitDirection.ToVector2XY();
            if (_parent.isFacingRight)
            {
                direction2D = direction2D.RotateDegrees(-hitData.pushDirection);
            }
            else
            {
                direction2D = direction2D.RotateDegrees(hitData.pushDirection);
            }

            hitDirection = direction2D.ToVector3(0);
        }

        _hitSpeed = movePushData.speed;

        _runStateTime = 0;

        // The sorting order is set only on entry, and ExitState restores it to 2.
        _parent.ghostEffect.SetSprSortingOrder(0);
    }

    public override void RefreshState(StateParam reloadData = null)
    {
        if (reloadData != null)
        {
            var param = reloadData as HitSatetParam;
            hitData = param.hitData;
            movePushData = IngameGlobalSetting.I.GetMoveData(hitData.pushType);

            hitDirection = param.atkDirection;
        }
        else
        {
            hitDirection = _parent.GetOpDirection() * -1;
        }

        _parent.ForceFacingEnemy();

        if (hitData.hitAnimation == HitAnimation.HIT_BACK)
        {
            _parent.PlayAnimation(AnimationIndex.HIT_NORMAL_0);
        }
        else if (hitData.hitAnimation == HitAnimation.HIT_UP)
        {
            _parent.PlayAnimation(AnimationIndex.HIT_NORMAL_1);
        }

        if (hitData.pushDirection != 0)
        {
            var direction2D = hitDirection.ToVector2XY();
            if (_parent.isFacingRight)
            {
                direction2D = direction2D.RotateDegrees(-hitData.pushDirection);
            }
            else
            {
                direction2D = direction2D.RotateDegrees(hitData.pushDirection);
            }

            hitDirection = direction2D.ToVector3(0);
        }

        _hitSpeed = movePushData.speed;

        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if (_runStateTime < movePushData.pushTime)
        {
            var moveDistance = hitDirection * _hitSpeed * Time.deltaTime;
            _parent.moveHandler.Move(moveDistance);

            // The slowdown is proportional, with no wall bounce: speed 500, friction 5 and a 0.02
            // s frame leave 450.
            if (_hitSpeed > 0)
                _hitSpeed = _hitSpeed - movePushData.friction * _hitSpeed * Time.deltaTime;
            else
                _hitSpeed = 0;
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Death is checked before the end of the stun.
        if (_parent.IsDead)
        {
            _parent.ChangeState(StateID.DEAD_STATE);
        }
        else if (_runStateTime > hitData.stunTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override void ExitState()
    {
        _parent.ghostEffect.SetSprSortingOrder(2);
    }
}
