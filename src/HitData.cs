using UnityEngine;

/// <summary>
/// What one hit does to the fighter it lands on.
/// </summary>
[System.Serializable]
public class HitData
{
    public HitDataIndexName index;
    public HitType hitType;
    public HitAnimation hitAnimation;
    public HitDamageType damageType;
    public PushType pushType;
    /// <summary>
    /// Degrees the push is turned from straight away from the attacker.
    /// </summary>
    public float pushDirection;
    public float stunTime;
    public bool canCounter;
    public bool canBreakBlock;
    public Transform hitFx;
    public SoundIndex hitSound;
}
