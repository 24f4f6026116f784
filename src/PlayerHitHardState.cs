/*
 * Handles a heavy hit. The player is knocked away from the opponent, optionally tilted by the
 * hit's push angle, and slides for pushTime at a speed that decays in proportion to itself,
 * bouncing off walls and the ceiling. Landing during the push plays the ground smash and closes
 * the window in which the opponent may dash-attack. The state lasts stunTime and then goes to
 * idle, or to the dead state once the player is dead. hitData and movePushData are set only from a
 * HitSatetParam; a call without one reuses the previous hit's values.
 */
using UnityEngine;

public class PlayerHitHardState : BasicState
{
    private PlayerControl _parent;

    private PushData movePushData;
    private HitData hitData;
    private Vector2 hitDirection;

    private float _runStateTime;
    private float _hitSpeed = 0;

    #region constructor, destructor

    public PlayerHitHardState(PlayerControl fighter)
    {
        _stateID = StateID.HIT_HARD_STATE;
        _parent = fighter;
    }

    #endregion

    public override void EnterState(StateParam runData = null)
    {
        if (runData != null)
        {
            var param = runData as HitSatetParam;
            hitData = param.hitData;
            movePushData = IngameGlobalSetting.I.GetMoveData(hitData.pushType);
        }

        // Opens the dash attack window for the opponent; it closes on landing or on exit.
        _parent.canBeDashAtk = true;

        _parent.ForceFacingEnemy();

        _parent.PlayAnimation(AnimationIndex.HIT_HARD);
        _parent.ghostEffect.RunGhostFx(_parent.levelPowerInfo.ghostColor);

        // Sorting order 0 is used while knocked back, and ExitState puts it back to 2.
        _parent.ghostEffect.SetSprSortingOrder(0);

        _hitSpeed = movePushData.speed;

        _runStateTime = 0;

        hitDirection = _parent.GetOpDirection() * -1;

        // The angle is mirrored by facing, so facing right rotates by -pushDirection and facing
        // left by +pushDirection; a value of 30 gives -30 or +30 degrees.
        if (hitData.pushDirection != 0)
        {
            if (_parent.isFacingRight)
            {
                hitDirection = hitDirection.RotateDegrees(-hitData.pushDirection);
            }
            else
            {
                hitDirection = hitDirection.RotateDegrees(hitData.pushDirection);
            }
        }
    }

    public override void RefreshState(StateParam reloadData = null)
    {
        if (reloadData != null)
        {
            var param = reloadData as HitSatetParam;
            hitData = param.hitData;
            movePushData = IngameGlobalSetting.I.GetMoveData(hitData.pushType);
        }

        _parent.ForceFacingEnemy();

        _parent.ghostEffect.RunGhostFx(_parent.levelPowerInfo.ghostColor);

        _parent.PlayAnimation(AnimationIndex.HIT_HARD);
        _parent.UpdateFacingEnemy();

        // Unlike EnterState, the refresh does not apply the push angle, so a repeated hit pushes
        // straight away from the opponent.
        hitDirection = _parent.GetOpDirection() * -1;

        _hitSpeed = movePushData.speed;

        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        // Move
        if (_runStateTime < movePushData.pushTime)
        {
            // Hitting a wall or the ceiling reflects that axis, so the body bounces instead of
            // sliding along it.
            if (_parent.moveHandler.HitWall)
            {
                hitDirection.x = -hitDirection.x;
            }

            if (_parent.moveHandler.HitSky)
            {
                hitDirection.y = -hitDirection.y;
            }

            if (_parent.moveHandler.BecameGroundedThisFrame)
            {
                // On landing the horizontal push is dropped, while the vertical part is kept for
                // the rest of pushTime.
                hitDirection.x = 0;

                _parent.PlayAnimation(AnimationIndex.DEAD);
                _parent.effectSpam.SpawnGroundSmashFX();
                _parent.UpdateFacingEnemy();

                _parent.canBeDashAtk = false;

                _parent.PlaySound(SoundIndex.GROUND_SMASH);
            }

            var moveDistance = hitDirection * _hitSpeed * Time.deltaTime;
            _parent.moveHandler.Move(moveDistance);

            // The speed decays in proportion to itself. With speed 10, friction 5 and 0.02 s
            // frames it becomes 10 - 5*10*0.02 = 9, then 8.1, a loss of about 10% per frame.
            if (_hitSpeed > 0)
                _hitSpeed = _hitSpeed - movePushData.friction * _hitSpeed * Time.deltaTime;
            else
                _hitSpeed = 0;
        }
        else
        {
            // After the push the trail stops, though the stun continues until stunTime.
            _parent.ghostEffect.StopGhostFx();
        }

        // Update time
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Death is checked first, so a lethal hit skips the rest of the stun.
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
        _parent.canBeDashAtk = false;
        _parent.ghostEffect.StopGhostFx();
        _parent.ghostEffect.SetSprSortingOrder(2);
    }
}
