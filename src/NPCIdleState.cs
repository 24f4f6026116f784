/*
 * Serves as the NPC's resting state, where it faces the enemy every frame while CheckNextState
 * picks its next action from the bot controller. The checks run in a fixed order: block, charge or
 * power-up, normal ki skill, combo attack, movement, counter, special ki skill, and then
 * transform. The first condition that matches decides the action, even when its target state
 * cannot be entered.
 */
using UnityEngine;

public class NPCIdleState : BasicState
{
    private NpcControl _parent;

    public NPCIdleState(NpcControl fighter)
    {
        _stateID = StateID.IDLE_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.PlayAnimation(AnimationIndex.IDLE);
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        if (_parent.botControl.blockHold)
        {
            _parent.ChangeState(StateID.BLOCK_STATE);
        }
        else if (_parent.botControl.WantCharge)
        {
            // When the bot wants to charge at full ki and a power-up is available, it powers up
            // instead of charging.
            if (_parent.IsMaxKi && _parent.canPowerUp)
                _parent.ChangeState(StateID.POWER_UP_STATE);
            else _parent.ChangeState(StateID.CHARGE_KI_STATE);
        }
        else if (_parent.botControl.TakeTask(TaskIndex.WantToNormalMove))
        {
            // If the skill cannot be entered, the NPC stays idle for this frame and does not fall
            // through to the later checks.
            if (_parent.CanEnterState(StateID.NORMAL_KI_SKILL_STATE))
                _parent.ChangeState(StateID.NORMAL_KI_SKILL_STATE);
        }
        else if (_parent.botControl.IsTask(TaskIndex.WantToAtk))
        {
            _parent.ChangeState(StateID.ATTACK_COMBO_0_STATE);
        }
        else if (_parent.botControl.moveX != 0 || _parent.botControl.moveY != 0)
        {
            _parent.ChangeState(StateID.MOVE_STATE);
        }
        else if (_parent.botControl.TakeCounter())
        {
            if (_parent.CanEnterState(StateID.DASH_ATTACK_STATE))
            {
                // A counter becomes a dash attack when one is possible. The fighter first dashes
                // with no direction, so the dash attack plays its backward animation, and the dash
                // hands over to the queued state. Otherwise it becomes a plain counter stance.
                _parent.queueState = StateID.DASH_ATTACK_STATE;

                _parent.ChangeState(StateID.DASH_STATE,
                    new DashSatetParam(Direction.NONE, _parent.levelPowerInfo.dashAtkStateData.dashTime));
            }
            else _parent.ChangeState(StateID.COUNTER_STATE);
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
