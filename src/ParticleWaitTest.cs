using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ParticleWaitTest : MonoBehaviour
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;
	
	IEnumerator Start ()
	{
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		ParticleSystem prefab = particleSystemPrefab;
		// Position and rotation are read once, so moving the prefab later does not move where
		// instances appear.
		Vector3 prefabXform = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;

		// The loop ends only when the coroutine stops, such as when this object is disabled or
		// destroyed.
		while (true)
		{
			yield return new WaitForSeconds(spawnInterval);

			// Spawn particle emitter
			ParticleSystem emitter = particlesPool.Spawn(prefab, prefabXform, prefabRot);

			// Wait for emitter to stop
			while (emitter.IsAlive(true))
			{
				// Aliveness is checked only every 3 seconds, so each cycle waits at least that
				// long after the first spawn.
				yield return new WaitForSeconds(3f);
			}

			// Spawn a particle, but this one will be despawned after we first wait to do so.
			ParticleSystem inst = particlesPool.Spawn(prefab, prefabXform, prefabRot);
			particlesPool.Despawn(inst.transform, 2f);

			// Wait for some time and spawn one last particle system for good measure to make sure spawning still
			// works as expected
			yield return new WaitForSeconds(2f);
			particlesPool.Spawn(prefab, prefabXform, prefabRot);
		}
	}
}
