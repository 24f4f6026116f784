// The four pool scripts of the first commit on the PoolManager stand-in. They belong to no scene of
// the game, so each test builds the small scene the script needs.
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;
using static Build;

public class PoolScriptTests
{
    static SpawnPool Pool(string name)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(3);
        SpawnPool pool = Add<SpawnPool>(name, null);
        return pool;
    }

    static T Scene<T>(params (string field, object value)[] fields) where T : MonoBehaviour
    {
        var root = new GameObject("Root");
        root.SetActive(false);
        T script = Add<T>(typeof(T).Name, root.transform);
        foreach (var (field, value) in fields) Set(script, field, value);
        root.SetActive(true);
        return script;
    }

    static ParticleSystem ParticlePrefab(float duration)
    {
        ParticleSystem prefab = Prefab("Particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        prefab.duration = duration;
        return prefab;
    }

    static GameObject[] Instances(SpawnPool pool)
    {
        return pool.gameObject.GetComponentsInChildren<Transform>(true).Where(t => t.parent == pool.transform).Select(t => t.gameObject).ToArray();
    }

    [Fact]
    public void ParticleSpawnerSpawnsOneEmitterEachInterval()
    {
        SpawnPool pool = Pool("Effects");
        Scene<ReallySimpleParticleSpawner>(("poolName", "Effects"), ("prefab", ParticlePrefab(10)), ("spawnInterval", 1f));
        Host.Wait(3.5f);
        Assert.Equal(4, Instances(pool).Count(go => go.activeSelf));
    }

    [Fact]
    public void AudioSpawnerSetsPitchInRangeAndReusesTheMusicSource()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(3);
        AudioSource effect = Prefab("Effect", typeof(AudioSource)).GetComponent<AudioSource>();
        AudioSource music = Prefab("Music", typeof(AudioSource)).GetComponent<AudioSource>();
        var root = new GameObject("Spawner");
        root.SetActive(false);
        SpawnPool pool = root.AddComponent<SpawnPool>();
        ReallySimpleAudioSpawner spawner = root.AddComponent<ReallySimpleAudioSpawner>();
        spawner.prefab = effect;
        spawner.musicPrefab = music;
        root.SetActive(true);
        Host.Wait(5.5f);
        AudioSource[] sources = Instances(pool).Select(go => go.GetComponent<AudioSource>()).ToArray();
        AudioSource[] effects = sources.Where(s => s.name.StartsWith("Effect")).ToArray();
        Assert.Equal(3, effects.Length);
        Assert.All(effects, s => Assert.InRange(s.pitch, 0.7f, 1.4f));
        Assert.True(effects.Select(s => s.pitch).Distinct().Count() > 1);
        AudioSource musicSource = Assert.Single(sources, s => s.name.StartsWith("Music"));
        Assert.False(musicSource.isPlaying);
    }

    [Fact]
    public void ParticleWaitTestWaitsForTheEmitterAndDespawnsAfterTheDelay()
    {
        SpawnPool pool = Pool("Particles");
        Scene<ParticleWaitTest>(("particlesPoolName", "Particles"), ("particleSystemPrefab", ParticlePrefab(1)), ("spawnInterval", 0.25f));
        Host.Wait(3.2f);
        Assert.Single(Instances(pool));
        Host.Wait(0.2f);
        Assert.Equal(2, Instances(pool).Length);
        Host.Wait(1.8f);
        GameObject[] instances = Instances(pool);
        Assert.Equal(2, instances.Length);
        Assert.All(instances, go => Assert.True(go.activeSelf));
    }

    [Fact]
    public void OnSpawnedExampleLogsSpawnAndDespawn()
    {
        SpawnPool pool = Pool("Examples");
        Host.Wait(0.1f);
        Transform prefab = Prefab("Example", typeof(OnSpawnedExample)).transform;
        var log = new StringWriter();
        System.Console.SetError(log);
        try
        {
            pool.Despawn(pool.Spawn(prefab));
        }
        finally
        {
            System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
        }
        Assert.Equal(new[]
        {
            "OnSpawnedExample | OnSpawned running for 'Example(Clone)' in pool 'Examples'.",
            "OnSpawnedExample | OnDespawned unning for 'Example(Clone)' in pool 'Examples'.",
        }, log.ToString().Trim().Split(System.Environment.NewLine));
    }
}
