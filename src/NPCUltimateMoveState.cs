/*
 * Runs the ultimate skill. Entry spends kiCost, fixes the attack direction, pauses the game and
 * focuses the camera. Prepare effects then spawn on their times, the skill animation starts at
 * chargeEnergyTime, and a single projectile fires at its timeCreate with a camera shake. The state
 * ends in idle after endTime unless RefreshState has flagged a clash with another ultimate, which
 * blocks that timed end. ExitState destroys the projectile, despawns leftover prepare effects,
 * forbids dash attacks and restores the pause and camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCUltimateMoveState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private UltimateMoveData stateData;
    /// <summary>
    /// Holds prepare effects that do not destroy themselves, so they can be despawned at charge end
    /// or on exit.
    /// </summary>
    private List<Transform> prepareFxSpawn;
    private bool isChargeEnd;
    private bool isSpawnProjectile;
    private int spawnPrepareFxIndex;
    private bool isReleaseCamera;
    private float cameraReleaseTime;
    /// <summary>
    /// Captured once on entry, so the effects and projectile keep the same aim even if the opponent
    /// moves.
    /// </summary>
    private Vector3 m_AtkDirection;

    private bool m_IsHitOtherUltimate;
    private BaseSkill m_UltimateSkill;

    public NPCUltimateMoveState(NpcControl fighter)
    {
        _stateID = StateID.ULTIMATE_KI_SKILL_STATE;
        _parent = fighter;
        prepareFxSpawn = new List<Transform>();
    }

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.ultimateMoveData;
        AddPrefabs();
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.PlayAnimation(AnimationIndex.ULTIMATE_SKILL_CHARGE);
        m_AtkDirection = _parent.GetOpDirection();
        _runStateTime = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        m_IsHitOtherUltimate = false;
        isChargeEnd = false;
        // Releases the pause and camera 0.2 s before the skill animation, so a chargeEnergyTime of
        // 1.5 releases them at 1.3.
        cameraReleaseTime = stateData.chargeEnergyTime - 0.2f;
        isReleaseCamera = false;

        _parent.PauseGame(true);
        SingletonMono<InGameManager>.I.camControl.ShowTarget(_parent.cacheTrans, _parent.bodyTrans.rotation);
    }

    public override void RefreshState(StateParam reloadData)
    {
        if (reloadData != null)
        {
            UltimateSkillStateParam param = reloadData as UltimateSkillStateParam;
            // Flags are checked in order: losing a clash takes the ultimate-lose hit, an end
            // request goes to idle, and a clash flag only blocks the timed end. A null parameter
            // does nothing.
            if (param.isLosehitFight)
            {
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero, _parent.GetOpDirection());
            }
            else if (param.isEndSkill)
            {
                _parent.ChangeState(StateID.IDLE_STATE, null);
            }
            else if (param.isHitSuperSkill)
            {
                m_IsHitOtherUltimate = true;
            }
        }
    }

    public override void ExcuseState()
    {
        if (!isReleaseCamera && _runStateTime > cameraReleaseTime)
        {
            isReleaseCamera = true;
            _parent.PauseGame(false);
            SingletonMono<InGameManager>.I.camControl.ShowAll();
        }

        // Prepare effects held so far are cleared here. Because the spawn loop runs after this,
        // any effects spawned later stay until ExitState.
        if (!isChargeEnd && _runStateTime > stateData.chargeEnergyTime)
        {
            isChargeEnd = true;
            _parent.PlayAnimation(AnimationIndex.ULTIMATE_SKILL);
            if(prepareFxSpawn.Count > 0)
            {
                _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
                prepareFxSpawn.Clear();
            }
        }
        int fxCount = stateData.prepareFx.Length;
        for (int i = 0; i < fxCount; i++)
        {
            // This is the same once-each counter as in the special skill: an entry spawns only
            // when its index is at least the number already spawned.
            if (spawnPrepareFxIndex <= i && stateData.prepareFx[i].timeCreate < _runStateTime)
            {
                SpawnPrepareEffect(i);
                spawnPrepareFxIndex++;
            }
        }
        if (!isSpawnProjectile && stateData.projectile.timeCreate < _runStateTime)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
            SingletonMono<InGameManager>.I.camControl.ShakeShort();
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (!m_IsHitOtherUltimate && _runStateTime > stateData.endTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE, null);
        }
    }

    public override void ExitState()
    {
        // Set false on every exit, however the state ends.
        _parent.canBeDashAtk = false;
        if (m_UltimateSkill != null)
        {
            m_UltimateSkill.GetDestroy();
            m_UltimateSkill = null;
        }
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }

        if (!isReleaseCamera)
        {
            isReleaseCamera = true;
            _parent.PauseGame(false);
            SingletonMono<InGameManager>.I.camControl.ShowAll();
        }
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }
        return false;
    }
    private void AddPrefabs()
    {
        int count = stateData.prepareFx.Length;
        for (int i = 0; i < count; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        }
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);
    }

    private void SpawnProjectile()
    {
        Transform skillClone = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        skillClone.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        skillClone.right = m_AtkDirection;
        m_UltimateSkill = skillClone.GetComponent<BaseSkill>();
        m_UltimateSkill.InitSkill(_parent, true);
    }

    private void SpawnPrepareEffect(int _index)
    {
        Transform fxClone = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        fxClone.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        fxClone.right = m_AtkDirection;
        if(!stateData.prepareFx[_index].isAutoDestroy)
        {
            prepareFxSpawn.Add(fxClone);
        }
    }
}
