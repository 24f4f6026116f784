/*
 * Plays an NPC's death. A grounded fighter falls at once with the dead animation, ground-smash
 * effect and sound. An airborne fighter is thrown away from its facing direction and falls under
 * gravity and horizontal friction until it lands, and then the same landing effects play. On
 * landing it sets InGameGUI's startShowDeadOne.
 */
using UnityEngine;

public class NPCDeadState : BasicState
{
    private Vector2 _velocity = Vector2.zero;

    private NpcControl _parent;
    private bool startShowDeadOne;
    /// <summary>
    /// The values are in units per second squared and are applied in ExcuseState.
    /// </summary>
    private float gravity = 900;
    private float friction = 300;

    public NPCDeadState(NpcControl fighter)
    {
        _stateID = StateID.DEAD_STATE;
        _parent = fighter;
    }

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

            // The throw is opposite the facing, so a fighter facing right flies left at 500 units
            // per second.
            if (_parent.isFacingRight) _velocity.x = -500f;
            else _velocity.x = 500f;

            startShowDeadOne = false;
        }
    }

    public override void ExcuseState()
    {
        if (_parent.moveHandler.IsGrounded == false)
        {
            _velocity.y -= gravity * Time.deltaTime;

            // Friction reduces the horizontal speed toward zero: at a 0.02 s frame, 500 becomes
            // 494 while vy drops by 18. Once the step would overshoot zero, the speed snaps to
            // zero instead of changing sign.
            if (Mathf.Abs(_velocity.x) > friction * Time.deltaTime)
                _velocity.x = _velocity.x - Mathf.Sign(_velocity.x) * friction * Time.deltaTime;
            else
                _velocity.x = 0;

            _parent.moveHandler.Move(_velocity * Time.deltaTime);

            // The next frame continues from the velocity the move handler reports, not from the
            // value worked out here.
            _velocity = _parent.moveHandler.velocity;
        }

        // The local flag makes the landing effects play only once, and never for a fighter that
        // died on the ground.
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
