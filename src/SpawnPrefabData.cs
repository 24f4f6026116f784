using UnityEngine;

/// <summary>
/// A prefab a state spawns timeCreate seconds after it starts, at offset from the fighter's body.
/// </summary>
[System.Serializable]
public class SpawnPrefabData
{
    public Transform prefab;
    public Vector3 offset;
    public float timeCreate;
    public bool isAutoDestroy = true;
}
