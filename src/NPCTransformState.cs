/*
 * Transforms the fighter. Entry spends tranformNeedKi, calls TransformPower, shows the aura at
 * once, pauses the game and focuses the camera. After tranformWaitTime the transform animation
 * plays once, and after tranformEndTime the fighter goes to charging or idle depending on the
 * charge request. ExitState restores the pause and camera.
 */
using UnityEngine;

public class NPCTransformState : BasicState
{
    private NpcControl _parent;
    private bool isActiveCharge;
    private float _runStateTime;

    public NPCTransformState(NpcControl fighter)
    {
        _stateID = StateID.TRANSFORM_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.KI -= _parent.levelPowerInfo.chargeEnergyData.tranformNeedKi;
        _parent.TransformPower();
        _parent.effectSpam.ShowAuraTranform();
        _parent.PlayAnimation(AnimationIndex.TRANSFORM_PREPARE);
        _parent.PlaySound(SoundIndex.TRANSFORM);
        _runStateTime = 0;
        isActiveCharge = false;
        _parent.PauseGame(true);
        SingletonMono<InGameManager>.I.camControl.ShowTarget(_parent.cacheTrans, _parent.bodyTrans.rotation);
    }

    public override void ExcuseState()
    {
        // As in the power-up state, the check runs before the timer advances, so the animation
        // starts on the frame after the wait passes.
        if (!isActiveCharge && _runStateTime > _parent.levelPowerInfo.chargeEnergyData.tranformWaitTime)
        {
            isActiveCharge = true;
            _parent.PlayAnimation(AnimationIndex.TRANSFORM);
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > _parent.levelPowerInfo.chargeEnergyData.tranformEndTime)
        {
            if (!_parent.botControl.WantCharge)
            {
                _parent.ChangeState(StateID.IDLE_STATE, null);
            }
            else
            {
                _parent.ChangeState(StateID.CHARGE_KI_STATE, null);
            }
        }
    }

    public override void ExitState()
    {
        _parent.PauseGame(false);
        SingletonMono<InGameManager>.I.camControl.ShowAll();
        base.ExitState();
    }

    public override bool CanEnterState()
    {
        // Unlike the power-up state, only ki is checked here, and entry takes no bot task.
        return _parent.KI >= _parent.levelPowerInfo.chargeEnergyData.tranformNeedKi;
    }
}
