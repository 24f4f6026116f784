/*
 * Moves the player from stick input. Each frame, the stored velocity is eased toward input times
 * MoveSpeed, applied through the move handler, and read back, so the handler's changes feed the
 * next frame. While airborne, vertical input is nudged by GetOpHight. Animation follows the
 * stronger input axis and the side the player faces. Ground dust and smoke effects are throttled
 * by a shared countdown. CheckNextState follows the idle chain, except that a released stick
 * returns to idle before the special and transform inputs are checked.
 */
using UnityEngine;

public class PlayerMoveState : BasicState
{
    private Vector2 _velocity = Vector2.zero;

    private PlayerControl _parent;

    /// <summary>
    /// Cached from the parent in LoadConfigData, which therefore has to run before the first move.
    /// </summary>
    private Vector2 moveSpeed;
    /// <summary>
    /// Countdown shared by both ground effects; an effect spawns only once it has fallen below
    /// zero.
    /// </summary>
    private float timeSpamFX;

    /// <summary>
    /// Used as Time.deltaTime * 20, the lerp fraction. At 0.02 s frames each frame closes 40% of
    /// the gap to the target speed. At 0.05 s or slower the fraction reaches 1, Lerp clamps it
    /// there, and the velocity jumps straight to the target.
    /// </summary>
    private float smoothedMovementFactor = 20;

    #region constructor, destructor

    public PlayerMoveState(PlayerControl fighter)
    {
        _stateID = StateID.MOVE_STATE;
        _parent = fighter;
    }

    #endregion

    public override void LoadConfigData()
    {
        moveSpeed = _parent.MoveSpeed;
    }

    public override void EnterState(StateParam runData = null)
    {
        // Store current velocity for lerp
        _velocity = _parent.moveHandler.velocity;
    }

    public override void ExcuseState()
    {
        if (_parent.inputCtr.moveY != 0 || _parent.inputCtr.moveX != 0)
        {
            // While airborne with input, GetOpHight above 2 adds 0.2 to moveY and below -2
            // subtracts 0.2, so 0.5 becomes 0.7 or 0.3. This writes into inputCtr itself, so
            // UpdateAnimation and CheckNextState see the changed value this frame.
            if (_parent.moveHandler.IsGrounded == false)
            {
                var opHight = _parent.GetOpHight();

                if (opHight > 2f)
                {
                    _parent.inputCtr.moveY += 0.2f;
                }
                else if (opHight < -2f)
                {
                    _parent.inputCtr.moveY -= 0.2f;
                }
            }
        }

        // Each axis eases independently toward input times its own MoveSpeed component.
        _velocity.x = Mathf.Lerp(_velocity.x, _parent.inputCtr.moveX * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
        _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);

        _parent.moveHandler.Move(_velocity * Time.deltaTime);

        // Reading the velocity back lets the handler's changes carry into the next lerp.
        _velocity = _parent.moveHandler.velocity;

        _parent.UpdateFacingEnemy();

        UpdateAnimation();
    }

    private void UpdateAnimation()
    {
        // The horizontal axis wins ties, so an equal diagonal uses the forward or back animations.
        if (Mathf.Abs(_parent.inputCtr.moveX) >= Mathf.Abs(_parent.inputCtr.moveY))
        {
            // Moving toward the side the player faces counts as forward and plays the dust effect,
            // flipped when facing left; moving away plays back with smoke.
            if (_parent.inputCtr.moveX > 0)
            {
                if (_parent.isFacingRight)
                {
                    _parent.PlayAnimation(AnimationIndex.MOVE_FORWARD);
                    SpawmMoveForwardFX(false);
                }
                else
                {
                    _parent.PlayAnimation(AnimationIndex.MOVE_BACK);
                    SpawmMoveBackFX();
                }
            }
            else if (_parent.inputCtr.moveX < 0)
            {
                if (_parent.isFacingRight == false)
                {
                    _parent.PlayAnimation(AnimationIndex.MOVE_FORWARD);
                    SpawmMoveForwardFX(true);
                }
                else
                {
                    _parent.PlayAnimation(AnimationIndex.MOVE_BACK);
                    SpawmMoveBackFX();
                }
            }
        }
        else
        {
            if (_parent.inputCtr.moveY > 0)
            {
                _parent.PlayAnimation(AnimationIndex.MOVE_UP);
            }
            else if (_parent.inputCtr.moveY < 0)
            {
                // Pushing down while on the ground shows idle rather than a downward move.
                if (_parent.moveHandler.IsGrounded)
                {
                    _parent.PlayAnimation(AnimationIndex.IDLE);
                }
                else
                    _parent.PlayAnimation(AnimationIndex.MOVE_DOWN);
            }
        }

        // A landing during movement spawns the jump effect once, on the frame the player becomes
        // grounded.
        if (_parent.moveHandler.BecameGroundedThisFrame)
        {
            _parent.effectSpam.SpawnJumpFX();
        }

        // The countdown runs only while it is at or above zero. Once negative it stops, so the
        // next effect can spawn whenever the player is grounded.
        if (timeSpamFX >= 0)
            timeSpamFX -= Time.deltaTime;
    }

    private void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.moveHandler.IsGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            // Forward dust waits 0.1 s before the next effect, and smoke waits 0.2 s.
            timeSpamFX = 0.1f;
        }
    }

    private void SpawmMoveBackFX()
    {
        if (_parent.moveHandler.IsGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnSmokeFX();
            timeSpamFX = 0.2f;
        }
    }

    public override void CheckNextState()
    {

        if (_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(StateID.BLOCK_STATE);
        }
        else if (_parent.inputCtr.charge)
        {
            if (_parent.IsMaxKi && _parent.canPowerUp)
                _parent.ChangeState(StateID.POWER_UP_STATE);
            else _parent.ChangeState(StateID.CHARGE_KI_STATE);
        }
        else if (_parent.inputCtr.ki)
        {
            if (_parent.CanEnterState(StateID.NORMAL_KI_SKILL_STATE))
                _parent.ChangeState(StateID.NORMAL_KI_SKILL_STATE);
        }
        else if (_parent.inputCtr.attack)
        {
            _parent.ChangeState(StateID.ATTACK_COMBO_0_STATE);
        }
        else if (_parent.inputCtr.counter)
        {
            if (_parent.CanEnterState(StateID.DASH_ATTACK_STATE))
            {
                _parent.queueState = StateID.DASH_ATTACK_STATE;

                _parent.ChangeState(StateID.DASH_STATE,
                    new DashSatetParam(Direction.NONE, _parent.levelPowerInfo.dashAtkStateData.dashTime));
            }
            else _parent.ChangeState(StateID.COUNTER_STATE);
        }
        else if (_parent.inputCtr.moveX == 0 && _parent.inputCtr.moveY == 0)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
        else if (_parent.inputCtr.specialPress)
        {
            if (_parent.CanEnterState(StateID.SPECIAL_KI_SKILL_STATE))
                _parent.ChangeState(StateID.SPECIAL_KI_SKILL_STATE);
        }
        else if (_parent.inputCtr.transformPress)
        {
            if (_parent.CanEnterState(StateID.TRANSFORM_STATE))
                _parent.ChangeState(StateID.TRANSFORM_STATE);
        }
    }
}
