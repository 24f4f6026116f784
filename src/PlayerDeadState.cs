/*
 * Plays the death sequence. A grounded player gets the death animation, ground smash effect and
 * sound at once. An airborne player first falls under gravity and friction until landing, then
 * gets the same landing treatment. Either path sets InGameGUI's startShowDeadOne flag, and the
 * local copy of that flag keeps the landing block from running twice.
 */
using UnityEngine;

public class PlayerDeadState : BasicState
{
    private Vector2 _velocity = Vector2.zero;

    private PlayerControl _parent;
    private bool startShowDeadOne;
    /// <summary>
    /// Units per second squared, subtracted from the vertical velocity on each airborne frame.
    /// </summary>
    private float gravity = 900;
    private float friction = 300;

    #region constructor, destructor

    public PlayerDeadState(PlayerControl fighter)
    {
        _stateID = StateID.DEAD_STATE;
        _parent = fighter;
    }

    #endregion

    public override void EnterState(StateParam runData = null)
    {
        _parent.outlineEffect.DisableOutline();
        if (_parent.moveHandler.IsGrounded)
        {
            _parent.PlayAnimation(AnimationIndex.DEAD);
            _parent.effectSpam.SpawnGroundSmashFX();

            _parent.UpdateFacingEnemy();

            _parent.PlaySound(SoundIndex.GROUND_SMASH);
            InGameGUI.I.startShowDeadOne = true;
            startShowDeadOne = true;
        }
        else
        {
            _parent.ghostEffect.RunGhostFx(_parent.levelPowerInfo.ghostColor);
            _parent.PlayAnimation(AnimationIndex.FALL);

            // The body is thrown opposite to its facing side at 500 units per second.
            if (_parent.isFacingRight) _velocity.x = -500f;
            else _velocity.x = 500f;

            startShowDeadOne = false;
        }
    }

    public override void ExcuseState()
    {
        // While airborne, gravity lowers the y speed by 900 per second and friction trims x by 300
        // per second. At 0.02 s frames, the 500 starting speed loses 6 per frame and stops after
        // about 84 frames.
        if (_parent.moveHandler.IsGrounded == false)
        {
            // update position
            _velocity.y -= gravity * Time.deltaTime;

            // Friction slows the x speed toward zero in either direction.
            if (Mathf.Abs(_velocity.x) > friction * Time.deltaTime)
                _velocity.x = _velocity.x - Mathf.Sign(_velocity.x) * friction * Time.deltaTime;
            else
                _velocity.x = 0;

            _parent.moveHandler.Move(_velocity * Time.deltaTime);

            // Velocity is read back after the move, so whatever the handler changed carries into
            // the next frame's gravity and friction.
            _velocity = _parent.moveHandler.velocity;
        }

        // Runs once, on the first grounded frame of an airborne death, and repeats the grounded
        // branch of EnterState.
        if (_parent.moveHandler.IsGrounded == true && startShowDeadOne == false)
        {
            _parent.ghostEffect.StopGhostFx();

            _parent.PlayAnimation(AnimationIndex.DEAD);
            _parent.effectSpam.SpawnGroundSmashFX();

            _parent.UpdateFacingEnemy();

            _parent.PlaySound(SoundIndex.GROUND_SMASH);
            InGameGUI.I.startShowDeadOne = true;
            startShowDeadOne = true;
        }
    }
}
