/*
 * Charges the player's ki. Below full ki, a wind-up wait runs first; then the aura shows and the
 * camera shakes, and KI rises each frame by recoverySpd until full, when the aura hides and the
 * idle animation plays. Ki or attack input overrides the charge, and releasing charge after the
 * wind-up returns to idle.
 */
using UnityEngine;

public class PlayerChargeEnergyState : BasicState
{
    private PlayerControl _parent;
    private bool isActiveCharge;
    private float waitTime;
    private bool isMaxKi = false;

    public PlayerChargeEnergyState(PlayerControl fighter)
    {
        _stateID = StateID.CHARGE_KI_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam reloadData = null)
    {
        isMaxKi = false;
        if (_parent.IsMaxKi)
        {
            isMaxKi = true;
            // No wind-up at full ki: letting go of the charge ends the state at once.
            waitTime = -1;
            // At full ki with no power-up available, idle plays; otherwise the animation already
            // playing is left as it is.
            if (!_parent.canPowerUp)
            {
                _parent.PlayAnimation(AnimationIndex.IDLE);
            }
        }
        else
        {
            _parent.PlayAnimation(AnimationIndex.CHARGE);
            waitTime = _parent.levelPowerInfo.chargeEnergyData.waitTime;
            isActiveCharge = false;
        }
    }

    public override void ExcuseState()
    {
        if (!isMaxKi)
        {
            if (!isActiveCharge)
            {
                // The check comes before the decrement, so the charge starts one frame after the
                // wait runs out.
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
                // For example, a recoverySpd of 50 adds 1 ki per 0.02 s frame.
                _parent.KI += Time.deltaTime * _parent.levelPowerInfo.chargeEnergyData.recoverySpd;
            }
            else
            {
                isMaxKi = true;
                _parent.effectSpam.ShowAura(false, true, Color.white);
                _parent.PlayAnimation(AnimationIndex.IDLE);
            }
        }

        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        if (_parent.inputCtr.ki)
        {
            if (_parent.CanEnterState(StateID.ULTIMATE_KI_SKILL_STATE))
            {
                _parent.ChangeState(StateID.ULTIMATE_KI_SKILL_STATE);
            }
        }
        else if (_parent.inputCtr.attack)
        {
            // An attack queues the strong attack behind a push move.
            _parent.queueState = StateID.ATTACK_STRONG_STATE;
            _parent.ChangeState(StateID.PUSH_MOVE_STATE, new PushMoveSatetParam(PushType.STRONG_MOVE));
        }
        else if (!_parent.inputCtr.charge && waitTime < 0)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override void ExitState()
    {
        // The aura is hidden on every exit, whichever way the state ends.
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
