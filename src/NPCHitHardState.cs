/*
 * Plays a heavy hit on the NPC. The fighter is pushed away from its opponent, optionally tilted by
 * the hit's push angle. It bounces off walls and the ceiling and slows in proportion to its speed.
 * It smashes down when it lands, stays stunned for stunTime, and then goes idle, or to the dead
 * state if it has died. While it flies, it is open to the opponent's dash attack.
 */
using UnityEngine;

public class NPCHitHardState : BasicState
{
    private NpcControl _parent;

    private PushData movePushData;
    private HitData hitData;
    private Vector2 hitDirection;

    private float _runStateTime;
    private float _hitSpeed = 0;

    public NPCHitHardState(NpcControl fighter)
    {
        _stateID = StateID.HIT_HARD_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        if (runData != null)
        {
            // If the state is entered without a parameter, hitData and movePushData keep the
            // values from the previous hit.
            var param = runData as HitSatetParam;
            hitData = param.hitData;
            movePushData = IngameGlobalSetting.I.GetMoveData(hitData.pushType);
        }

        // This opens the window in which the opposing fighter's dash attack can start, and landing
        // or leaving the state closes it.
        _parent.canBeDashAtk = true;

        _parent.ForceFacingEnemy();

        _parent.PlayAnimation(AnimationIndex.HIT_HARD);
        _parent.ghostEffect.RunGhostFx(_parent.levelPowerInfo.ghostColor);

        // The sprite sorting order is lowered for the duration of the hit, and ExitState restores
        // it to 2.
        _parent.ghostEffect.SetSprSortingOrder(0);

        _hitSpeed = movePushData.speed;

        _runStateTime = 0;

        hitDirection = _parent.GetOpDirection() * -1;

        // The angle is negated when facing right, so the tilt mirrors with the fighter: a push of
        // 45 while facing right rotates by -45 degrees.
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

        // Unlike EnterState, a refresh sends the fighter straight away from the opponent, without
        // the hit's push angle.
        hitDirection = _parent.GetOpDirection() * -1;

        _hitSpeed = movePushData.speed;

        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if (_runStateTime < movePushData.pushTime)
        {
            // Flipping one component reflects the flight off a wall or the ceiling.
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
                // On touching ground the horizontal drift stops, and the fighter plays the down
                // animation with the ground-smash effect.
                hitDirection.x = 0;

                _parent.PlayAnimation(AnimationIndex.DEAD);
                _parent.effectSpam.SpawnGroundSmashFX();
                _parent.UpdateFacingEnemy();

                _parent.canBeDashAtk = false;

                _parent.PlaySound(SoundIndex.GROUND_SMASH);
            }

            var moveDistance = hitDirection * _hitSpeed * Time.deltaTime;
            _parent.moveHandler.Move(moveDistance);

            if (_hitSpeed > 0)
                _hitSpeed = _hitSpeed - movePushData.friction * _hitSpeed * Time.deltaTime;
            else
                _hitSpeed = 0;
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Death takes priority over the end of the stun. The stun is timed from the last entry or
        // refresh, because both of them reset the timer.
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
