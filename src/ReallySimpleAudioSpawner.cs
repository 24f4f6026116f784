using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// A basic class to spawn audio sources from a pool.
/// </summary>
public class ReallySimpleAudioSpawner : MonoBehaviour
{
	/// <summary>
	/// Prefab for an audio source.
	/// </summary>
	public AudioSource prefab;
	
	/// <summary>
	/// Prefab for an audio source.
	/// </summary>
	public AudioSource musicPrefab;
	
	/// <summary>
	/// Don't spawn any faster than this.
	/// </summary>
	public float spawnInterval = 2f;

	private SpawnPool pool;

	
	/// <summary>
	/// Starts spawning immediately.
	/// </summary>
	void Start()
	{
		// A SpawnPool must be on this same GameObject.
		pool = GetComponent<SpawnPool>();

		StartCoroutine(Spawner());
		
		// Music is optional; without a music prefab only the effect spawner runs.
		if (musicPrefab != null) StartCoroutine(MusicSpawner());
	}


	/// <summary>
	/// Spawns a music track, then despawns and stops it again.
	/// </summary>
	IEnumerator MusicSpawner()
	{
		AudioSource music = pool.Spawn(musicPrefab);
		
		yield return new WaitForSeconds(2);
		
		pool.Despawn(music.transform);
		
		yield return new WaitForSeconds(1);
		
		music = pool.Spawn(musicPrefab);
		
		yield return new WaitForSeconds(2);
		
		// Playback is halted here without despawning, so this source stays spawned.
		music.Stop();
		
		yield return new WaitForSeconds(1);
		
		music = pool.Spawn(musicPrefab);
		
		yield return new WaitForSeconds(2);
		
		music.Stop();
	}
		

	
	/// <summary>
	/// Spwans the instances.
	/// </summary>
	IEnumerator Spawner()
	{
		while (true)
		{
			AudioSource cloneSource = pool.Spawn(prefab, transform.position, transform.rotation);
			// Pitch is set on every spawn, so a reused source never keeps an old pitch. Its range
			// is 0.7 to 1.4.
			cloneSource.pitch = Random.Range(0.7f,1.4f);
			
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}  // end ReallySimpleAudioSpawner
