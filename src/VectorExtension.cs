using UnityEngine;

/// <summary>
/// 2D helpers for the fighter states' push directions.
/// </summary>
public static class VectorExtension
{
    public static Vector2 ToVector2XY(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    public static Vector3 ToVector3(this Vector2 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    /// <summary>
    /// Turns the vector counter-clockwise by the angle in degrees.
    /// </summary>
    public static Vector2 RotateDegrees(this Vector2 v, float degrees)
    {
        float rad = degrees * Mathf.Deg2Rad;
        float cos = Mathf.Cos(rad);
        float sin = Mathf.Sin(rad);
        return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
    }
}
