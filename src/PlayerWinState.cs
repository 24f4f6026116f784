/*
 * Marks the game as won, drops the outline and stops facing the enemy. A grounded fighter plays
 * WIN at once. An airborne one plays MOVE_DOWN and falls under 500 units/s² gravity until the
 * frame it lands, which switches to WIN.
 */
using UnityEngine;

public class PlayerWinState : BasicState
{
    private PlayerControl _parent;

    float gravity = 500f;
    private Vector2 _velocity = Vector2.zero;

    public PlayerWinState(PlayerControl fighter)
    {
        _stateID = StateID.WIN_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        SingletonMono<GameManager>.I.isWin = true;
        _parent.outlineEffect.DisableOutline();
        _parent.StopFacingEnemy();
        if (_parent.moveHandler.IsGrounded)
        {
            _parent.PlayAnimation(AnimationIndex.WIN);
        }
        else
        {
            _parent.PlayAnimation(AnimationIndex.MOVE_DOWN);
        }
    }

    public override void ExcuseState()
    {
        if (!_parent.moveHandler.IsGrounded)
        {
            // At 60 fps the first airborne frame adds about -8.33 to the vertical speed.
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.Move(_velocity * Time.deltaTime);
            // The handler's resulting velocity is fed back in, so the next frame's gravity builds
            // on the motion actually applied.
            _velocity = _parent.moveHandler.velocity;
        }
        if(_parent.moveHandler.BecameGroundedThisFrame)
        {
            _parent.PlayAnimation(AnimationIndex.WIN);
        }
    }
}
