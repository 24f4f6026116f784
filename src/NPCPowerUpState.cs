/*
 * Raises the fighter's power level. Entry spends tranformNeedKi, takes the power-up request,
 * pauses the game and focuses the camera on the fighter. After tranformWaitTime the aura,
 * animation and charge sound start once, and after tranformEndTime the fighter goes to charging or
 * idle depending on the charge request. ExitState undoes the pause and camera focus.
 */
using UnityEngine;

public class NPCPowerUpState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private bool isActiveCharge;

    public NPCPowerUpState(NpcControl fighter)
    {
        _stateID = StateID.POWER_UP_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.KI -= _parent.levelPowerInfo.chargeEnergyData.tranformNeedKi;
        _parent.botControl.TakeTask(TaskIndex.WantToPowerUp);
        _parent.PowerUpLevel();

        _parent.PlayAnimation(AnimationIndex.TRANSFORM_PREPARE);

        _parent.PlaySound(SoundIndex.TRANSFORM);

        _runStateTime = 0;
        isActiveCharge = false;
        _parent.PauseGame(true);
        InGameManager.I.camControl.ShowTarget(_parent.cacheTrans, _parent.bodyTrans.rotation);
    }

    public override void ExcuseState()
    {
        // The timer advances after this check, so the aura starts on the frame after the wait time
        // is passed.
        if (isActiveCharge == false && _runStateTime > _parent.levelPowerInfo.chargeEnergyData.tranformWaitTime)
        {
            isActiveCharge = true;

            _parent.effectSpam.ShowAuraTranform();
            _parent.PlayAnimation(AnimationIndex.TRANSFORM);
            _parent.PlaySound(SoundIndex.KI_CHARGE_START);
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > _parent.levelPowerInfo.chargeEnergyData.tranformEndTime)
        {
            if (!_parent.botControl.WantCharge)
            {
                _parent.ChangeState(StateID.IDLE_STATE);
            }
            else _parent.ChangeState(StateID.CHARGE_KI_STATE);
        }
    }

    public override void ExitState()
    {
        _parent.PauseGame(false);
        InGameManager.I.camControl.ShowAll();

        base.ExitState();
    }

    public override bool CanEnterState()
    {
        return _parent.canPowerUp && _parent.IsMaxKi;
    }
}
