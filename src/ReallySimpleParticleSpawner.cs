using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// A basic class to spawn particle emitters form a pool.
/// </summary>
public class ReallySimpleParticleSpawner : MonoBehaviour
{
	/// <summary>
	/// This must match the name given to a pool in the *PoolManager*.
	/// </summary>
	public string poolName;
	
	/// <summary>
	/// The <see cref="ParticleSystem" /> prefab to spawn.
	/// </summary>
	public ParticleSystem prefab;
	
	/// <summary>
	/// Don't spawn any faster than this.
	/// </summary>
	public float spawnInterval = 1f;
	
	
	/// <summary>
	/// Starts spawning immediately.
	/// </summary>
	void Start()
	{	
		StartCoroutine(ParticleSpawner());
	}

	/// <summary>
	/// Spwans the instances.
	/// </summary>
	IEnumerator ParticleSpawner()
	{
		while (true)
		{
			// The pool is looked up by name on every pass, so poolName must match a pool in
			// PoolManager. The spawn comes before the wait, so with an interval of 1 emitters
			// appear at 0, 1, 2 seconds and so on.
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}  // end ReallySimpleParticleSpawner
