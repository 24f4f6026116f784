// Stand-in for the Unity engine's 2D physics queries: Raycast and BoxCastAll over the enabled
// BoxCollider2D of active objects on the masked layers. A box is turned by its transform's z angle,
// sized by size x |lossy scale| and shifted by offset. A ray does not report a box it starts in, as
// with Unity's "Queries Start In Colliders" off, which the game needs: each ki shot's ray starts at
// the shot's own centre, and its own layer is in its mask.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal float Angle { get { return transform.WorldAngle; } }

        internal Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(size.x * Mathf.Abs(s.x) / 2, size.y * Mathf.Abs(s.y) / 2);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static IEnumerable<BoxCollider2D> Colliders(int layerMask)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                // Only BoxCollider2D is found. Unity's queries test every Collider2D shape.
                foreach (Component c in go.components)
                    if (c is BoxCollider2D box && box.enabled) yield return box;
            }
        }

        static Vector2 ToLocal(Vector2 p, Vector2 center, float angle)
        {
            return Quaternion.Euler(0, 0, -angle) * (Vector3)(p - center);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Unity's hit also carries a normal and a fraction. This one fills only collider,
            // point and distance.
            var best = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            foreach (BoxCollider2D box in Colliders(layerMask))
            {
                Vector2 o = ToLocal(origin, box.Center, box.Angle);
                Vector2 d = Quaternion.Euler(0, 0, -box.Angle) * (Vector3)dir;
                Vector2 h = box.HalfSize;
                if (Mathf.Abs(o.x) <= h.x && Mathf.Abs(o.y) <= h.y) continue;
                float tMin = 0, tMax = distance;
                if (!Slab(o.x, d.x, h.x, ref tMin, ref tMax) || !Slab(o.y, d.y, h.y, ref tMin, ref tMax)) continue;
                if (best.collider == null || tMin < best.distance)
                    best = new RaycastHit2D { collider = box, distance = tMin, point = origin + dir * tMin };
            }
            return best;
        }

        static bool Slab(float o, float d, float h, ref float tMin, ref float tMax)
        {
            if (Mathf.Abs(d) < 1E-06f) return Mathf.Abs(o) <= h;
            float t1 = (-h - o) / d, t2 = (h - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            tMin = Mathf.Max(tMin, t1);
            tMax = Mathf.Min(tMax, t2);
            return tMin <= tMax;
        }

        /// <summary>Every box that the given box meets; with a zero distance this is an overlap test.</summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 half = size / 2;
            foreach (BoxCollider2D box in Colliders(layerMask))
            {
                // Direction and distance are never read: only the box at origin is tested, whereas
                // Unity's BoxCastAll sweeps it. Each hit's distance stays 0, and its point is the
                // collider's nearest point to origin.
                if (!Overlap(origin, half, angle, box.Center, box.HalfSize, box.Angle)) continue;
                Vector2 local = ToLocal(origin, box.Center, box.Angle);
                Vector2 h = box.HalfSize;
                Vector2 closest = new Vector2(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y));
                Vector2 point = box.Center + (Vector2)(Quaternion.Euler(0, 0, box.Angle) * (Vector3)closest);
                hits.Add(new RaycastHit2D { collider = box, point = point });
            }
            return hits.ToArray();
        }

        static bool Overlap(Vector2 ca, Vector2 ha, float aa, Vector2 cb, Vector2 hb, float ab)
        {
            Vector2[] axes =
            {
                Quaternion.Euler(0, 0, aa) * Vector3.right, Quaternion.Euler(0, 0, aa) * Vector3.up,
                Quaternion.Euler(0, 0, ab) * Vector3.right, Quaternion.Euler(0, 0, ab) * Vector3.up,
            };
            Vector2 d = cb - ca;
            foreach (Vector2 axis in axes)
            {
                float ra = Radius(ha, aa, axis), rb = Radius(hb, ab, axis);
                if (Mathf.Abs(d.x * axis.x + d.y * axis.y) > ra + rb) return false;
            }
            return true;
        }

        static float Radius(Vector2 half, float angle, Vector2 axis)
        {
            Vector2 ux = Quaternion.Euler(0, 0, angle) * Vector3.right, uy = Quaternion.Euler(0, 0, angle) * Vector3.up;
            return half.x * Mathf.Abs(ux.x * axis.x + ux.y * axis.y) + half.y * Mathf.Abs(uy.x * axis.x + uy.y * axis.y);
        }
    }
}
