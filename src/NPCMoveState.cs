/*
 * Moves an NPC fighter while its bot input asks for motion: each frame a velocity eases toward the
 * input scaled by MoveSpeed, is applied through moveHandler and is then reread from it, and a move
 * animation with ground effects is chosen. LoadConfigData must run first so moveSpeed is set, and
 * EnterState seeds the velocity from moveHandler so motion carries over from the previous state.
 * CheckNextState reads the same botControl input to pick the next state.
 */
using UnityEngine;

public class NPCMoveState : BasicState
{
    /// <summary>
    /// Overwritten with moveHandler's velocity after each move, so blocked motion does not keep
    /// building up.
    /// </summary>
    private Vector2 _velocity = Vector2.zero;

    private NpcControl _parent;

    private Vector2 moveSpeed;
    /// <summary>
    /// Cooldown for ground effects: they spawn only while it is below 0, and it is not reset on
    /// entry.
    /// </summary>
    private float timeSpamFX;

    /// <summary>
    /// Lerp t is Time.deltaTime * 20. At 60 frames per second t is about 0.33, so from 0 toward a
    /// target of 10 the velocity reads about 3.3 after one frame. Frames of 0.05 s or longer jump
    /// straight to the target.
    /// </summary>
    private float smoothedMovementFactor = 20;

    public NPCMoveState(NpcControl fighter)
    {
        _stateID = StateID.MOVE_STATE;
        _parent = fighter;
    }

    public override void LoadConfigData()
    {
        moveSpeed = _parent.MoveSpeed;
    }

    public override void EnterState(StateParam runData = null)
    {
        _velocity = _parent.moveHandler.velocity;
    }

    public override void ExcuseState()
    {
        // In the air, moveY is pushed 0.2 toward the sign of GetOpHight when that exceeds ±2. The
        // change is written back into botControl, so the animation and state checks see it this
        // frame.
        if (_parent.botControl.moveY != 0 || _parent.botControl.moveX != 0)
        {
            if (_parent.moveHandler.IsGrounded == false)
            {
                var opHight = _parent.GetOpHight();

                if (opHight > 2f)
                {
                    _parent.botControl.moveY += 0.2f;
                }
                else if (opHight < -2f)
                {
                    _parent.botControl.moveY -= 0.2f;
                }
            }
        }

        _velocity.x = Mathf.Lerp(_velocity.x, _parent.botControl.moveX * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
        _velocity.y = Mathf.Lerp(_velocity.y, _parent.botControl.moveY * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);

        _parent.moveHandler.Move(_velocity * Time.deltaTime);

        _velocity = _parent.moveHandler.velocity;

        _parent.UpdateFacingEnemy();

        UpdateAnimation();
    }

    private void UpdateAnimation()
    {
        // The larger axis picks the animation, and a tie takes the horizontal branch, so moveX 0.5
        // with moveY -0.5 plays a side move.
        if (Mathf.Abs(_parent.botControl.moveX) >= Mathf.Abs(_parent.botControl.moveY))
        {
            if (_parent.botControl.moveX > 0)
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
            else if (_parent.botControl.moveX < 0)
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
            if (_parent.botControl.moveY > 0)
            {
                _parent.PlayAnimation(AnimationIndex.MOVE_UP);
            }
            else if (_parent.botControl.moveY < 0)
            {
                if (_parent.moveHandler.IsGrounded)
                {
                    _parent.PlayAnimation(AnimationIndex.IDLE);
                }
                else
                    _parent.PlayAnimation(AnimationIndex.MOVE_DOWN);
            }
        }

        if (_parent.moveHandler.BecameGroundedThisFrame)
        {
            _parent.effectSpam.SpawnJumpFX();
        }

        // This runs after the spawn checks, so with the initial 0 the first frame spawns nothing.
        if (timeSpamFX >= 0)
            timeSpamFX -= Time.deltaTime;
    }

    private void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.moveHandler.IsGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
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
        // Branches are tried in order and the first match wins. A branch whose CanEnterState fails
        // keeps this state for the frame without trying later branches.
        if (_parent.botControl.blockHold)
        {
            _parent.ChangeState(StateID.BLOCK_STATE);
        }
        else if (_parent.botControl.WantCharge)
        {
            if (_parent.IsMaxKi && _parent.canPowerUp)
                _parent.ChangeState(StateID.POWER_UP_STATE);
            else _parent.ChangeState(StateID.CHARGE_KI_STATE);
        }
        else if (_parent.botControl.TakeTask(TaskIndex.WantToNormalMove))
        {
            if (_parent.CanEnterState(StateID.NORMAL_KI_SKILL_STATE))
                _parent.ChangeState(StateID.NORMAL_KI_SKILL_STATE);
        }
        else if (_parent.botControl.IsTask(TaskIndex.WantToAtk))
        {
            _parent.ChangeState(StateID.ATTACK_COMBO_0_STATE);
        }
        else if (_parent.botControl.TakeCounter())
        {
            if (_parent.CanEnterState(StateID.DASH_ATTACK_STATE))
            {
                // The dash attack is queued so the dash, run for the dash attack's dashTime, can
                // hand over to it.
                _parent.queueState = StateID.DASH_ATTACK_STATE;

                _parent.ChangeState(StateID.DASH_STATE,
                    new DashSatetParam(Direction.NONE, _parent.levelPowerInfo.dashAtkStateData.dashTime));
            }
            else _parent.ChangeState(StateID.COUNTER_STATE);
        }
        else if (_parent.botControl.moveX == 0 && _parent.botControl.moveY == 0)
        {
            // This is checked before the special-move and transform requests, so those are taken
            // only while input still asks for movement.
            _parent.ChangeState(StateID.IDLE_STATE);
        }
        else if (_parent.botControl.TakeTask(TaskIndex.WantToSpecialMove))
        {
            if (_parent.CanEnterState(StateID.SPECIAL_KI_SKILL_STATE))
                _parent.ChangeState(StateID.SPECIAL_KI_SKILL_STATE);
        }
        else if (_parent.botControl.TakeTask(TaskIndex.WantToTransform))
        {
            if (_parent.CanEnterState(StateID.TRANSFORM_STATE))
                _parent.ChangeState(StateID.TRANSFORM_STATE);
        }
    }
}
