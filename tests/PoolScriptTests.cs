// The four pool scripts of the first commit, in the host's pool scene: ReallySimpleParticleSpawner
// and ParticleWaitTest feed the pool Particles, ReallySimpleAudioSpawner its own pool Audio.
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PoolScriptTests
{
    static GameObject[] Instances(string pool)
    {
        return Host.Instances(PoolManager.Pools[pool]);
    }

    /// <summary>The particles spawned where the script stands (ParticleWaitTest spawns where the prefab stands).</summary>
    static GameObject[] SpawnedBy<T>() where T : MonoBehaviour
    {
        Vector3 place = typeof(T) == typeof(ReallySimpleParticleSpawner) ? Game.The<T>().transform.position : Vector3.zero;
        return Instances("Particles").Where(go => go.transform.position == place).ToArray();
    }

    [Fact]
    public void ParticleSpawnerSpawnsOneEmitterEachInterval()
    {
        Game.StartPools();
        Host.Wait(3.5f);
        Assert.Equal(4, SpawnedBy<ReallySimpleParticleSpawner>().Count(go => go.activeSelf));
    }

    [Fact]
    public void AudioSpawnerSetsPitchInRangeAndReusesTheMusicSource()
    {
        Game.StartPools();
        Host.Wait(5.5f);
        AudioSource[] sources = Instances("Audio").Select(go => go.GetComponent<AudioSource>()).ToArray();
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
        Game.StartPools();
        Host.Wait(3.2f);
        Assert.Single(SpawnedBy<ParticleWaitTest>());
        Host.Wait(0.2f);
        Assert.Equal(2, SpawnedBy<ParticleWaitTest>().Length);
        Host.Wait(1.8f);
        Assert.Equal(new[] { true, true }, SpawnedBy<ParticleWaitTest>().Select(go => go.activeSelf));
        Host.Wait(0.2f);
        Assert.Equal(new[] { true, false, true }, SpawnedBy<ParticleWaitTest>().Select(go => go.activeSelf));
        Host.Wait(0.2f);
        Assert.Equal(new[] { true, true, true }, SpawnedBy<ParticleWaitTest>().Select(go => go.activeSelf));
    }

    [Fact]
    public void OnSpawnedExampleLogsEachSpawnAndDespawnOfTheScripts()
    {
        var log = new StringWriter();
        System.Console.SetError(log);
        try
        {
            Game.StartPools();
            Host.Wait(5.6f);
        }
        finally
        {
            System.Console.SetError(new StreamWriter(System.Console.OpenStandardError()) { AutoFlush = true });
        }
        const string spawned = "OnSpawnedExample | OnSpawned running for 'Particle(Clone)' in pool 'Particles'.";
        const string despawned = "OnSpawnedExample | OnDespawned unning for 'Particle(Clone)' in pool 'Particles'.";
        Assert.Equal(Enumerable.Repeat(spawned, 9).Append(despawned).Append(spawned), log.ToString().Trim().Split(System.Environment.NewLine));
    }
}
