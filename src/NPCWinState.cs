/*
 * Plays the win pose. On entry it drops the outline and stops facing the enemy. A fighter in the
 * air then falls under a gravity of 500 and plays the win animation when it lands.
 */
using UnityEngine;

public class NPCWinState : BasicState
{
    private NpcControl _parent;

    float gravity = 500f;
    private Vector2 _velocity = Vector2.zero;

    public NPCWinState(NpcControl fighter)
    {
        _stateID = StateID.WIN_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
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
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.Move(_velocity * Time.deltaTime);
            // Rereading moveHandler's velocity lets a blocked fall stop building speed.
            _velocity = _parent.moveHandler.velocity;
        }
        if(_parent.moveHandler.BecameGroundedThisFrame)
        {
            _parent.PlayAnimation(AnimationIndex.WIN);
        }
    }
}
