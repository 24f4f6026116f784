/*
 * Runs the power-up transformation. Entry spends the transform KI, raises the power level, pauses
 * the game and focuses the camera on the player. After tranformWaitTime the aura, transform
 * animation and charge sound start once. After tranformEndTime the player goes to idle, or keeps
 * charging if charge is still held. ExitState unpauses the game and restores the camera.
 */
using UnityEngine;

public class PlayerPowerUpState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private bool isActiveCharge;

    #region constructor, destructor

    public PlayerPowerUpState(PlayerControl fighter)
    {
        _stateID = StateID.POWER_UP_STATE;
        _parent = fighter;
    }

    #endregion

    public override void EnterState(StateParam runData = null)
    {
        // KI is spent before PowerUpLevel; CanEnterState checks only that KI is full and a
        // power-up is available.
        _parent.KI -= _parent.levelPowerInfo.chargeEnergyData.tranformNeedKi;
        _parent.PowerUpLevel();

        _parent.PlayAnimation(AnimationIndex.TRANSFORM_PREPARE);

        _parent.PlaySound(SoundIndex.TRANSFORM);

        _runStateTime = 0;
        // isActiveCharge makes the delayed effects fire once.
        isActiveCharge = false;
        _parent.PauseGame(true);
        InGameManager.I.camControl.ShowTarget(_parent.cacheTrans, _parent.bodyTrans.rotation);
    }

    public override void ExcuseState()
    {
        if (isActiveCharge == false && _runStateTime > _parent.levelPowerInfo.chargeEnergyData.tranformWaitTime)
        {
            isActiveCharge = true;

            // active fx
            _parent.effectSpam.ShowAuraTranform();
            _parent.PlayAnimation(AnimationIndex.TRANSFORM);
            _parent.PlaySound(SoundIndex.KI_CHARGE_START);
        }

        // Update time
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Holding charge past the end goes straight into charging KI rather than idle.
        if (_runStateTime > _parent.levelPowerInfo.chargeEnergyData.tranformEndTime)
        {
            if (_parent.inputCtr.charge == false)
            {
                _parent.ChangeState(StateID.IDLE_STATE);
            }
            else _parent.ChangeState(StateID.CHARGE_KI_STATE);
        }
    }

    public override void ExitState()
    {
        // Undoes the pause and the camera focus that EnterState set.
        _parent.PauseGame(false);
        InGameManager.I.camControl.ShowAll();

        base.ExitState();
    }

    public override bool CanEnterState()
    {
        return _parent.canPowerUp && _parent.IsMaxKi;
    }
}
