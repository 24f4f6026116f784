/*
 * Plays the NPC's counter strike. While the state runs, each configured particle effect is spawned
 * once its timeCreate has passed, and the state returns to idle after counterActiveEndTime.
 * LoadConfigData caches the counter config and registers every effect prefab with effectSpam, so
 * SpawnPrefab can use them later.
 */
using UnityEngine;

public class NPCCounterActiveState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;

    CounterStateData stateData;
    private int spawnFXIndex = 0;

    public NPCCounterActiveState(NpcControl fighter)
    {
        _stateID = StateID.COUNTER_ACTIVE_STATE;
        _parent = fighter;
    }

    public override void EnterState(StateParam runData = null)
    {
        _parent.PlayAnimation(AnimationIndex.COUNTER);
        _runStateTime = 0;
        // Resetting the spawn cursor lets every effect play again on the next counter.
        spawnFXIndex = 0;
    }

    public override void LoadConfigData()
    {
        stateData = _parent.levelPowerInfo.counterStateData;
        AddPrefabs();
    }

    public override void ExcuseState()
    {
        for (int i = 0, amount = stateData.particleFx.Length; i < amount; i++)
        {
            // An effect spawns only when its time has passed and the cursor has not yet moved
            // beyond it. With times 0.1 and 0.3: entry 0 spawns at t=0.15 and the cursor moves to
            // 1, then entry 1 spawns at t=0.35. Several entries can spawn in the same frame.
            if (stateData.particleFx[i].timeCreate < _runStateTime && spawnFXIndex <= i)
            {
                SpawnFX(i);
                spawnFXIndex++;
            }
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.counterActiveEndTime)
        {
            _parent.ChangeState(StateID.IDLE_STATE);
        }
    }

    private void AddPrefabs()
    {
        for (int i = 0, amount = stateData.particleFx.Length; i < amount; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
        }
    }

    private void SpawnFX(int _index)
    {
        Transform _particle = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        _particle.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        // The sprite is mirrored on x so it matches the fighter's facing, and then it is turned
        // toward the attack direction.
        if (_parent.isFacingRight)
        {
            _particle.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            _particle.localScale = new Vector3(-1, 1, 1);
        }

        _particle.right = _parent.GetAtkDirection();
    }
}
