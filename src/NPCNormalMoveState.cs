/*
 * Fires the normal ki shot. Entry spends kiCost, faces the enemy and plays one of two hand
 * animations. The particle effect and the projectile each spawn once after their timeCreate, and
 * the fighter returns to idle after endTime. ExitState flips the hand, so consecutive shots
 * alternate.
 */
using UnityEngine;

public class NPCNormalMoveState : BasicState
{
    private NpcControl _parent;

    private float _runStateTime;

    private bool isLeftHand = false;
    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    private NormalMoveData stateData;

    public NPCNormalMoveState(NpcControl fighter)
    {
        _stateID = StateID.NORMAL_KI_SKILL_STATE;
        _parent = fighter;
    }

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.normalMoveData;
        // Registers both prefabs with effectSpam so SpawnPrefab can supply them later.
        // LoadConfigData must therefore run before the first entry.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.KI -= stateData.kiCost;

        _parent.ForceFacingEnemy();

        if (isLeftHand)
        {
            _parent.PlayAnimation(AnimationIndex.NORMAL_SKILL_0);
        }
        else
        {
            _parent.PlayAnimation(AnimationIndex.NORMAL_SKILL_1);
        }

        isSpawnParticle = false;
        isSpawnProjectile = false;
        // The flags and timer are reset here because the same instance is reused for every shot.
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        // The timer advances before the checks, so a timeCreate of 0 still spawns on the first
        // frame.
        _runStateTime += Time.deltaTime;

        if (_runStateTime > stateData.particleFx.timeCreate && isSpawnParticle == false)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }

        if (_runStateTime > stateData.projectile.timeCreate && isSpawnProjectile == false)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    private void SpawnParticleFX()
    {
        var fxClone = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);

        fxClone.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);

        fxClone.right = _parent.GetOpDirection();
    }

    private void SpawnProjectile()
    {
        var skillClone = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);

        skillClone.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);

        skillClone.right = _parent.GetOpDirection();

        skillClone.GetComponent<BaseSkill>().InitSkill(_parent, true);
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    public override void ExitState()
    {
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        // EnterState does not check ki itself; the move state asks this first.
        if (_parent.KI >= stateData.kiCost) return true;
        else return false;
    }
}
