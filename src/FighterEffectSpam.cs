/*
 * Creates a SpawnPool for each fighter, keeps one aura instance outside the pool, and preloads the
 * shared effects of EffectData. The Spawn methods draw an instance from the pool and place it at
 * the fighter's position, or at a given position for blocks. InitFX must run before any other
 * method, because every other method uses the pool, the aura or the EffectData that it stores.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The fighter's effect and projectile pool. Particle effects go back to the pool once they end.
/// </summary>
public class FighterEffectSpam : MonoBehaviour
{
    private SpawnPool _pool;
    private EffectData _effectData;
    private Transform _aura;
    private readonly List<Transform> _addedPrefabs = new List<Transform>();

    public void InitFX(EffectData effectData)
    {
        _effectData = effectData;
        // The pool's object is created at the scene root, not under the fighter.
        GameObject poolObj = new GameObject(name + "_FX");
        _pool = poolObj.AddComponent<SpawnPool>();
        // The aura is a plain instance that ShowAura only switches on and off. Passing false to
        // SetParent keeps the prefab's local offset under the fighter.
        _aura = Instantiate(effectData.aura);
        _aura.SetParent(transform, false);
        _aura.gameObject.SetActive(false);
        AddNewPrefab(effectData.auraTransform, 1, 2);
        AddNewPrefab(effectData.groundSmashFx, 1, 2);
        AddNewPrefab(effectData.jumpFx, 1, 2);
        AddNewPrefab(effectData.moveFx, 2, 5);
        AddNewPrefab(effectData.smokeFx, 2, 5);
        AddNewPrefab(effectData.blockFx, 1, 5);
    }

    /// <summary>
    /// Makes preloadAmount instances of the prefab ready; a prefab is added once.
    /// </summary>
    public void AddNewPrefab(Transform prefab, int preloadAmount, int limitAmount)
    {
        // A null prefab, or one that is already preloaded, returns at once, so calling this again
        // for the same prefab never preloads it a second time.
        if (prefab == null || _addedPrefabs.Contains(prefab))
        {
            return;
        }
        _addedPrefabs.Add(prefab);
        // Only the smaller count is preloaded: (2, 5) preloads 2 and (8, 5) preloads 5.
        // limitAmount is used nowhere else.
        _pool.Preload(prefab, Mathf.Min(preloadAmount, limitAmount));
    }

    public Transform SpawnPrefab(Transform prefab)
    {
        // Particle prefabs use the ParticleSystem overload, with the prefab's local pose as the
        // spawn pose. SpawnAt then overwrites the position.
        ParticleSystem particle = prefab.GetComponent<ParticleSystem>();
        if (particle != null)
        {
            return _pool.Spawn(particle, prefab.localPosition, prefab.localRotation).transform;
        }
        return _pool.Spawn(prefab);
    }

    public void DespawnPrefab(Transform inst)
    {
        _pool.Despawn(inst);
    }

    public void DespawnPrefabs(List<Transform> insts)
    {
        foreach (Transform inst in insts)
        {
            _pool.Despawn(inst);
        }
    }

    /// <summary>
    /// Shows the KI aura in the given color, with smoke when the fighter stands on the ground.
    /// </summary>
    public void ShowAura(bool isShow, bool isGrounded, Color color)
    {
        // Hiding only deactivates the aura; it leaves the color alone and spawns no smoke.
        _aura.gameObject.SetActive(isShow);
        if (isShow)
        {
            // The color is written on every show, so each call can recolor the aura.
            _aura.GetComponent<SpriteRenderer>().color = color;
            if (isGrounded)
            {
                SpawnSmokeFX();
            }
        }
    }

    public void ShowAuraTranform()
    {
        SpawnAt(_effectData.auraTransform, transform.position);
    }

    public void SpawnGroundSmashFX()
    {
        SpawnAt(_effectData.groundSmashFx, transform.position);
    }

    public void SpawnJumpFX()
    {
        SpawnAt(_effectData.jumpFx, transform.position);
    }

    public void SpawnMoveFX(bool isFlip)
    {
        Transform fx = SpawnAt(_effectData.moveFx, transform.position);
        // Both branches write the scale, so a reused instance never keeps an earlier flip.
        fx.localScale = new Vector3(isFlip ? -1 : 1, 1, 1);
    }

    public void SpawnSmokeFX()
    {
        SpawnAt(_effectData.smokeFx, transform.position);
    }

    public void SpawnBlockFX(Vector3 position)
    {
        SpawnAt(_effectData.blockFx, position);
    }

    private Transform SpawnAt(Transform prefab, Vector3 position)
    {
        Transform fx = SpawnPrefab(prefab);
        // The position is set in world space after the spawn, replacing the pose the spawn chose.
        fx.position = position;
        return fx;
    }
}
