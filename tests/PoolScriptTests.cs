// The four pool scripts, in the host's pool scene: ReallySimpleParticleSpawner
// and ParticleWaitTest feed the pool Particles, ReallySimpleAudioSpawner its own pool Audio. The
// particles go back to the pool when they end, so the pool reuses a few instances.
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

    /// <summary>Whether each instance of the named particle prefab is active, in the order they were made.</summary>
    static bool[] Active(string prefab)
    {
        return Instances("Particles").Where(go => go.name == prefab + "(Clone)").Select(go => go.activeSelf).ToArray();
    }

    [Fact]
    public void ParticleSpawnerSpawnsOneEmitterEachIntervalFromTwoRecycledInstances()
    {
        Game.StartPools();
        for (int second = 0; second < 4; second++)
        {
            Host.Wait(second == 0 ? 0.5f : 1f);
            Assert.Single(Active("Particle"), true);
        }
        Assert.Equal(2, Active("Particle").Length);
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
        Host.Wait(0.3f);
        Assert.Equal(new[] { true }, Active("Emitter"));
        Host.Wait(2.7f);
        Assert.Equal(new[] { false }, Active("Emitter"));
        Host.Wait(0.4f);
        Assert.Equal(new[] { true }, Active("Emitter"));
        Host.Wait(2f);
        Assert.Equal(new[] { false, true }, Active("Emitter"));
        Host.Wait(0.2f);
        Assert.Equal(new[] { true, true }, Active("Emitter"));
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
        // Each line as the prefab's initial and + for a spawn, - for a despawn.
        string[] lines = log.ToString().Trim().Split(System.Environment.NewLine);
        Assert.All(lines, line => Assert.Matches(@"^OnSpawnedExample \| On(Spawned running|Despawned unning) for '(Particle|Emitter)\(Clone\)' in pool 'Particles'\.$", line));
        Assert.Equal("P+ E+ P+ P- P+ P- E- P+ P- E+ P+ P- P+ P- E+ E- E+",
            string.Join(" ", lines.Select(line => line[line.IndexOf('\'') + 1] + (line.Contains("OnSpawned ") ? "+" : "-"))));
    }
}
