/*
 * Fires the normal KI blast. Entry pays the KI cost, turns to the opponent and plays one of two
 * hand animations. ExcuseState then spawns a particle effect and a projectile, each once, as their
 * configured times pass. Both come from prefabs registered with the effect spawner in
 * LoadConfigData, are placed at an offset from the player, and point at the opponent. The state
 * returns to idle after endTime, and each exit swaps the hand for the next cast.
 */
using UnityEngine;

public class PlayerNormalSkillState : BasicState
{
    private PlayerControl _parent;

    private float _runStateTime;

    /// <summary>
    /// Toggled on every exit, so casts alternate between the two skill animations, starting with
    /// NORMAL_SKILL_1.
    /// </summary>
    private bool isLeftHand = false;
    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    private NormalMoveData stateData;

    #region constructor, destructor

    public PlayerNormalSkillState(PlayerControl fighter)
    {
        _stateID = StateID.NORMAL_KI_SKILL_STATE;
        _parent = fighter;
    }

    #endregion

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.normalMoveData;
        // Registers both prefabs with the effect spawner before any cast, so that SpawnPrefab can
        // later hand out instances.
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

        // Spawn flags are reset on each cast so that the effect and the projectile fire once per
        // cast.
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        // Update time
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

        // Setting transform.right turns the clone so that its local x axis points at the opponent.
        fxClone.right = _parent.GetOpDirection();
    }

    private void SpawnProjectile()
    {
        var skillClone = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);

        skillClone.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);

        skillClone.right = _parent.GetOpDirection();

        // The projectile's BaseSkill is initialised with this player right after placement.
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
        // The same cost that EnterState subtracts, so a successful check never drives KI below
        // zero.
        if (_parent.KI >= stateData.kiCost) return true;
        else return false;
    }
}
