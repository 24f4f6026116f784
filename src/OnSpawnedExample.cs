/*
 * Writes a debug log line naming this object and its pool from each of the two pool callbacks,
 * OnSpawned and OnDespawned.
 */
using UnityEngine;
using PathologicalGames;

public class OnSpawnedExample : MonoBehaviour
{
    void OnSpawned(SpawnPool pool) 
    {
        Debug.Log(string.Format("OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.", name, pool.poolName));
    }

    void OnDespawned(SpawnPool pool)
    {
        Debug.Log(string.Format("OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.", name, pool.poolName));
    }
}
