/*
 * Runs the ultimate ki attack. On entry it pays kiCost, fixes the attack direction toward the
 * opponent, pauses the game and frames the fighter with the camera. Each ExcuseState releases the
 * camera 0.2 s before the charge ends, spawns preparation effects at their timestamps, and swaps
 * to the release animation when the charge ends. At that point it also despawns any effects that
 * do not destroy themselves. It fires the single projectile, with a shake, once its time passes.
 * RefreshState receives clash results, and ExitState destroys the projectile and leftover effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerUltimateSkillState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private UltimateMoveData stateData;
    private List<Transform> prepareFxSpawn;
    private bool isChargeEnd;
    private bool isSpawnProjectile;
    private int spawnPrepareFxIndex;
    private bool isReleaseCamera;
    private float cameraReleaseTime;
    private Vector3 m_AtkDirection;

    private bool m_IsHitOtherUltimate;
    private BaseSkill m_UltimateSkill;

    public PlayerUltimateSkillState(PlayerControl fighter)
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
        // The aim is captured once, so effects and the projectile keep this direction even if the
        // opponent moves.
        m_AtkDirection = _parent.GetOpDirection();
        _runStateTime = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        m_IsHitOtherUltimate = false;
        isChargeEnd = false;
        cameraReleaseTime = stateData.chargeEnergyTime - 0.2f;
        isReleaseCamera = false;

        _parent.PauseGame(true);
        SingletonMono<InGameManager>.I.camControl.ShowTarget(_parent.cacheTrans, _parent.bodyTrans.rotation);
    }

    public override void RefreshState(StateParam reloadData)
    {
        // Only the first set flag acts: losing the clash applies the ULTIMATE_MOVE_LOSE hit,
        // ending goes to idle, and hitting another ultimate suppresses the timeout.
        if (reloadData != null)
        {
            UltimateSkillStateParam param = reloadData as UltimateSkillStateParam;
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
                // Once this is set, the endTime timeout in CheckNextState no longer ends the
                // state.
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

        if (!isChargeEnd && _runStateTime > stateData.chargeEnergyTime)
        {
            isChargeEnd = true;
            _parent.PlayAnimation(AnimationIndex.ULTIMATE_SKILL);
            // Effects not marked isAutoDestroy are despawned when the charge ends. The spawn loop
            // runs afterwards, so an effect timed later than chargeEnergyTime still spawns and
            // stays until ExitState.
            if(prepareFxSpawn.Count > 0)
            {
                _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
                prepareFxSpawn.Clear();
            }
        }
        int fxCount = stateData.prepareFx.Length;
        for (int i = 0; i < fxCount; i++)
        {
            if (spawnPrepareFxIndex <= i && stateData.prepareFx[i].timeCreate < _runStateTime)
            {
                SpawnPrepareEffect(i);
                spawnPrepareFxIndex++;
            }
        }
        // The projectile spawns at most once per entry, guarded by isSpawnProjectile.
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
        _parent.canBeDashAtk = false;
        // The ultimate projectile is destroyed on exit, so it lasts no longer than this state.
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
        // Self-destroying effects are not tracked, so neither the charge end nor ExitState
        // despawns them.
        if(!stateData.prepareFx[_index].isAutoDestroy)
        {
            prepareFxSpawn.Add(fxClone);
        }
    }
}
