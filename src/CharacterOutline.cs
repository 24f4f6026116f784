using UnityEngine;

/// <summary>
/// The glowing outline of a powered-up fighter.
/// </summary>
public class CharacterOutline : MonoBehaviour
{
    [SerializeField] private SpriteRenderer outline;

    public void DisableOutline()
    {
        outline.enabled = false;
    }

    public void SetOutlineColor(Color color)
    {
        outline.color = color;
        outline.enabled = true;
    }
}
