/*
 * Charges the NPC's ki. Below full ki, a wind-up of chargeEnergyData.waitTime seconds runs first.
 * When it ends, the camera shakes once and the aura appears, and from then on KI rises every frame
 * until it is full, which removes the aura and drops to the idle pose. CheckNextState lets the bot
 * leave at any moment for an ultimate move, a strong attack, a power-up or idle.
 */
using UnityEngine;

public class NPCChargeEnergyState : BasicState
{
    private NpcControl _parent;
    private bool isActiveCharge;
    private float waitTime;
    private bool isMaxKi = false;

    public NPCChargeEnergyState(NpcControl fighter)
    {
        _stateID = StateID.CHARGE_KI_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam reloadData = null)
    {
        // Reset on every entry, because the flag also tracks reaching full ki partway through a
        // charge.
        isMaxKi = false;
        if (_parent.IsMaxKi)
        {
            isMaxKi = true;
            // No wind-up at full ki: letting go of the charge ends the state at once.
            waitTime = -1;
            // At full ki with a power-up available, the current animation is left as it is.
            if (!_parent.canPowerUp)
            {
                _parent.PlayAnimation(AnimationIndex.IDLE);
            }
        }
        else
        {
            _parent.PlayAnimation(AnimationIndex.CHARGE);
            waitTime = _parent.levelPowerInfo.chargeEnergyData.waitTime;
            // The aura and camera shake have to fire again for each new charge.
            isActiveCharge = false;
        }
    }

    public override void ExcuseState()
    {
        if (!isMaxKi)
        {
            if (!isActiveCharge)
            {
                // The wind-up counts down while waitTime is still positive and activates once it
                // goes below zero. After that, waitTime stays negative.
                if (waitTime < 0)
                {
                    isActiveCharge = true;
                    SingletonMono<InGameManager>.I.camControl.ShakeNormal();
                    _parent.effectSpam.ShowAura(true, _parent.moveHandler.IsGrounded, _parent.levelPowerInfo.kiColor);
                }

                waitTime -= Time.deltaTime;
            }
            else if (!_parent.IsMaxKi)
            {
                // Ki grows by recoverySpd per second: at recoverySpd 20 and a 0.02 s frame, KI
                // gains 0.4.
                _parent.KI += Time.deltaTime * _parent.levelPowerInfo.chargeEnergyData.recoverySpd;
            }
            else
            {
                isMaxKi = true;
                _parent.effectSpam.ShowAura(false, true, Color.white);
                _parent.PlayAnimation(AnimationIndex.IDLE);
            }
        }

        // The fighter turns to face the enemy every frame, in every phase.
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        // The checks run in priority order: ultimate move, then strong attack, then power-up, then
        // idle.
        if (_parent.botControl.TakeTask(TaskIndex.WantToUltimateMove))
        {
            if (_parent.CanEnterState(StateID.ULTIMATE_KI_SKILL_STATE))
            {
                _parent.ChangeState(StateID.ULTIMATE_KI_SKILL_STATE);
            }
        }
        else if (_parent.botControl.TakeTask(TaskIndex.WantToStrongAtk))
        {
            // The strong attack is queued and reached through a strong push move first.
            _parent.queueState = StateID.ATTACK_STRONG_STATE;
            _parent.ChangeState(StateID.PUSH_MOVE_STATE, new PushMoveSatetParam(PushType.STRONG_MOVE));
        }
        else if (_parent.IsMaxKi && _parent.canPowerUp && _parent.botControl.IsTask(TaskIndex.WantToPowerUp))
        {
            _parent.ChangeState(StateID.POWER_UP_STATE);
        }
        else if (!_parent.botControl.WantCharge && waitTime < 0)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override void ExitState()
    {
        // The aura is hidden however the state is left.
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
