// Stand-in for PoolManager (PathologicalGames): a SpawnPool registers itself under its poolName when
// it wakes; Spawn reuses an inactive instance of the prefab or makes a new one, Despawn makes it
// inactive again; a particle system goes back by itself once it is no longer alive. Instances get
// the messages OnSpawned / OnDespawned with the pool.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager() { Engine.reset += () => Pools.Clear(); }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            if (poolName == "") poolName = name;
            PoolManager.Pools[poolName] = this;
        }

        /// <summary>Makes amount inactive instances of the prefab ready for Spawn.</summary>
        public void Preload(Transform prefab, int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                Transform inst = Make(prefab);
                inst.gameObject.SetActive(false);
                despawned.Add(inst);
            }
        }

        Transform Make(Transform prefab)
        {
            Transform inst = Instantiate(prefab);
            inst.SetParent(transform, false);
            prefabOf[inst] = prefab;
            return inst;
        }

        public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.localPosition, prefab.localRotation); }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform inst = despawned.Find(t => t != null && prefabOf[t] == prefab);
            if (inst != null) despawned.Remove(inst);
            else inst = Make(prefab);
            inst.position = pos;
            inst.rotation = rot;
            inst.localScale = prefab.localScale;
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", this);
            return inst;
        }

        /// <summary>Spawns a particle system, which is despawned once it is no longer alive.</summary>
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            ParticleSystem inst = Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
            StartCoroutine(DespawnWhenDead(inst));
            return inst;
        }

        IEnumerator DespawnWhenDead(ParticleSystem inst)
        {
            while (inst.IsAlive(true)) yield return null;
            Despawn(inst.transform);
        }

        public AudioSource Spawn(AudioSource prefab) { return Spawn(prefab, prefab.transform.localPosition, prefab.transform.localRotation); }

        /// <summary>Spawns an audio source and plays it.</summary>
        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
        {
            AudioSource source = Spawn(prefab.transform, pos, rot).GetComponent<AudioSource>();
            source.Play();
            return source;
        }

        public void Despawn(Transform instance)
        {
            if (instance == null || !prefabOf.ContainsKey(instance) || despawned.Contains(instance)) return;
            instance.gameObject.SendMessage("OnDespawned", this);
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }
    }
}
