using UnityEngine;

/// <summary>
/// The effects every fighter shows, whatever its skills.
/// </summary>
[System.Serializable]
public class EffectData
{
    public Transform aura;
    public Transform auraTransform;
    public Transform groundSmashFx;
    public Transform jumpFx;
    public Transform moveFx;
    public Transform smokeFx;
    public Transform blockFx;
}
