using UnityEngine;

/// <summary>
/// The box a fighter is hit in; attacks and skills find the fighter through parent.
/// </summary>
public class HitboxArea : MonoBehaviour
{
    public BaseCharacter parent;
}
