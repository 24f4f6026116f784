using UnityEngine;

/// <summary>
/// Moves the fighter inside the arena: the walls at minX and maxX, the ground at groundY and the
/// sky at skyY.
/// </summary>
public class FighterMoveController2D : MonoBehaviour
{
    public float minX = -400;
    public float maxX = 400;
    public float groundY = 0;
    public float skyY = 300;
    /// <summary>
    /// A melee push stops this far from the opponent.
    /// </summary>
    public float atkStopDistance = 40;
    public float dashDistance = 150;
    /// <summary>
    /// A dash attack lands this far from its target.
    /// </summary>
    public float dashAtkDistance = 50;

    private Vector2 _velocity;
    private bool _hitWall;
    private bool _hitSky;
    private int _groundedFrame = -1;

    public Vector2 velocity { get { return _velocity; } }

    public bool IsGrounded { get { return transform.position.y <= groundY; } }

    public bool BecameGroundedThisFrame { get { return _groundedFrame == Time.frameCount; } }

    public bool HitWall { get { return _hitWall; } }

    public bool HitSky { get { return _hitSky; } }

    public void Move(Vector2 deltaMovement)
    {
        bool wasGrounded = IsGrounded;
        Vector3 from = transform.position;
        Vector3 to = from + (Vector3)deltaMovement;
        _hitWall = to.x < minX || to.x > maxX;
        _hitSky = to.y > skyY;
        to = ClampToArena(to);
        transform.position = to;
        _velocity = Time.deltaTime > 0 ? (Vector2)((to - from) / Time.deltaTime) : Vector2.zero;
        if (!wasGrounded && IsGrounded)
        {
            _groundedFrame = Time.frameCount;
        }
    }

    /// <summary>
    /// Moves as Move does, but not closer to the opponent than atkStopDistance.
    /// </summary>
    public void MoveATK(Vector2 deltaMovement)
    {
        Transform op = GetComponent<BaseCharacter>().opponent.cacheTrans;
        float gap = op.position.x - transform.position.x;
        float side = Mathf.Sign(gap);
        if (deltaMovement.x * side > 0)
        {
            float room = Mathf.Max(0, Mathf.Abs(gap) - atkStopDistance);
            deltaMovement.x = side * Mathf.Min(Mathf.Abs(deltaMovement.x), room);
        }
        Move(deltaMovement);
    }

    public Vector3 CalDashPosition(Vector2 direction)
    {
        return ClampToArena(transform.position + (Vector3)(direction.normalized * dashDistance));
    }

    /// <summary>
    /// Where an attacker lands next to this fighter when it dashes in from the direction; NONE is
    /// behind this fighter.
    /// </summary>
    public Vector3 CalDashAtkPosition(Direction direction)
    {
        bool facingRight = GetComponent<BaseCharacter>().isFacingRight;
        Vector2 offset;
        switch (direction)
        {
            case Direction.LEFT: offset = new Vector2(-1, 0); break;
            case Direction.RIGHT: offset = new Vector2(1, 0); break;
            case Direction.UP: offset = new Vector2(0, 1); break;
            case Direction.DOWN: offset = new Vector2(0, -1); break;
            case Direction.LEFT_UP: offset = new Vector2(-1, 1); break;
            case Direction.LEFT_DOWN: offset = new Vector2(-1, -1); break;
            case Direction.RIGHT_UP: offset = new Vector2(1, 1); break;
            case Direction.RIGHT_DOWN: offset = new Vector2(1, -1); break;
            default: offset = new Vector2(facingRight ? -1 : 1, 0); break;
        }
        return ClampToArena(transform.position + (Vector3)(offset.normalized * dashAtkDistance));
    }

    private Vector3 ClampToArena(Vector3 position)
    {
        position.x = Mathf.Clamp(position.x, minX, maxX);
        position.y = Mathf.Clamp(position.y, groundY, skyY);
        return position;
    }
}
