/*
 * Runs a timed ki special attack. Entry pays kiCost, pauses the game and frames the fighter with
 * the camera. Each ExcuseState compares elapsed time with the config's timestamps to spawn
 * projectiles and preparation effects from pools registered in LoadConfigData, and switches to the
 * release animation after chargeEnergyTime. It also unpauses 0.2 s before that point. When
 * activeTime is positive, spawned skills wait in skillList and are activated later, either
 * together or one per activeDelayTime; otherwise they fire at once toward the opponent.
 * LoadConfigData must run before EnterState because it sets stateData.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSpecialSkillState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private SpecialSkillData stateData;
    private int spawnProjectileIndex;
    private int spawnFxIndex;
    private bool isActivedSkill;
    private bool isNeedActiveSkill;
    private bool isChargeEnergyDone;
    private bool isReleaseCamera;
    private float cameraReleaseTime;
    private float activeProjectileTime;
    private List<BaseSkill> skillList;

    public PlayerSpecialSkillState(PlayerControl fighter)
    {
        _stateID = StateID.SPECIAL_KI_SKILL_STATE;
        _parent = fighter;
        skillList = new List<BaseSkill>();
    }

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.specialSkillData;
        AddPrefabs();
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.PlayAnimation(AnimationIndex.SPECIAL_SKILL_CHARGE);
        _runStateTime = 0;
        spawnProjectileIndex = 0;
        spawnFxIndex = 0;
        isActivedSkill = false;
        isNeedActiveSkill = (stateData.activeTime > 0);
        isChargeEnergyDone = false;
        // The camera and pause are released 0.2 s before the charge ends; with chargeEnergyTime
        // 0.1 the value is -0.1, so the release happens on the first tick.
        cameraReleaseTime = stateData.chargeEnergyTime - 0.2f;
        isReleaseCamera = false;
        activeProjectileTime = stateData.activeTime;
        _parent.PauseGame(true);
        SingletonMono<InGameManager>.I.camControl.ShowTarget(_parent.cacheTrans, _parent.bodyTrans.rotation);
    }

    public override void ExcuseState()
    {
        int projectileCount = stateData.projectile.Length;
        for (int i = 0; i < projectileCount; i++)
        {
            // spawnProjectileIndex acts as a cursor over entries sorted by timeCreate: if two
            // entries are both due, the cursor steps 0→1→2 and both spawn in the same frame.
            if (stateData.projectile[i].timeCreate < _runStateTime && (i >= spawnProjectileIndex))
            {
                SpawnProjectile(i);
                spawnProjectileIndex++;
            }
        }
        int fxCount = stateData.prepareFx.Length;
        for (int i = 0; i < fxCount; i++)
        {
            if(spawnFxIndex <= i && stateData.prepareFx[i].timeCreate < _runStateTime)
            {
                SpawnEffect(i);
                spawnFxIndex++;
            }
        }

        // In delayed mode, one skill activates each time the threshold passes: activeTime 1, delay
        // 0.3 and three skills give activations near 1.0, 1.3 and 1.6. This relies on a projectile
        // having spawned before activeTime.
        if(isNeedActiveSkill && !isActivedSkill && _runStateTime > activeProjectileTime)
        {
            if(stateData.activeDelayTime > 0)
            {
                activeProjectileTime += stateData.activeDelayTime;
                skillList[0].OnActiveSkill(true);
                skillList.RemoveAt(0);
                // Activated skills leave the list, and the state counts as activated once the list
                // is empty.
                isActivedSkill = (skillList.Count == 0);
            }
            else
            {
                isActivedSkill = true;
                int skillCount = skillList.Count;
                for (int i = 0; i < skillCount; i++)
                {
                    skillList[i].OnActiveSkill(true);
                }
            }
        }

        if (!isChargeEnergyDone && _runStateTime > stateData.chargeEnergyTime)
        {
            isChargeEnergyDone = true;
            _parent.PlayAnimation(AnimationIndex.SPECIAL_SKILL);
        }

        if(!isReleaseCamera && _runStateTime > cameraReleaseTime)
        {
            isReleaseCamera = true;
            _parent.PauseGame(false);
            SingletonMono<InGameManager>.I.camControl.ShowAll();
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE, null);
        }
    }

    public override void ExitState()
    {
        // Only skills whose IsActivedSkill is false are destroyed; skills that already fired are
        // left in place.
        if(isNeedActiveSkill)
        {
            int count = skillList.Count;
            for (int i = 0; i < count; i++)
            {
                if(!skillList[i].IsActivedSkill)
                {
                    skillList[i].GetDestroy();
                }
            }
        }
        skillList.Clear();
        // If the state ends before the scheduled release, the game is unpaused here so it never
        // stays paused.
        if (!isReleaseCamera)
        {
            isReleaseCamera = true;
            _parent.PauseGame(false);
            SingletonMono<InGameManager>.I.camControl.ShowAll();
        }
    }

    public override bool CanEnterState()
    {
        return (_parent.KI >= stateData.kiCost);
    }

    private void AddPrefabs()
    {
        int prefabCount = stateData.projectile.Length;
        for (int i = 0; i < prefabCount; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 1);
        }
        prefabCount = stateData.prepareFx.Length;
        for (int i = 0; i < prefabCount; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 1);
        }
    }
    private void SpawnProjectile(int i)
    {
        Transform skillClone = _parent.effectSpam.SpawnPrefab(stateData.projectile[i].prefab);
        skillClone.position = _parent.CalculatorSpawnPosition(stateData.projectile[i].offset);
        BaseSkill skill = skillClone.GetComponent<BaseSkill>();
        // In delayed mode, a skill spawned after activation has already happened starts active,
        // because InitSkill receives the current isActivedSkill.
        if(isNeedActiveSkill)
        {
            skill.InitSkill(_parent, isActivedSkill);
            skillList.Add(skill);
        }
        else
        {
            // Only immediately fired skills get aimed at the opponent here.
            skillClone.right = _parent.GetOpDirection();
            skill.InitSkill(_parent, true);
        }
    }

    private void SpawnEffect(int _index)
    {
        Transform skillClone = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        skillClone.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        skillClone.right = _parent.GetOpDirection();
    }
}
