// Stand-in for the Unity engine's Transform and RectTransform, in 2D: a local position, a rotation
// about z and a scale. World values go through the parents, so a parent with localScale.x = -1
// mirrors its children's positions.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        private float _localAngle;

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            float angle = WorldAngle;
            Vector3 scale = lossyScale;
            AttachTo(newParent);
            if (worldPositionStays)
            {
                position = pos;
                WorldAngle = angle;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            gameObject.RefreshActive();
        }

        internal void AttachTo(Transform newParent)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        internal void CopyLocal(Transform src)
        {
            localPosition = src.localPosition;
            localScale = src.localScale;
            _localAngle = src._localAngle;
        }

        public Transform Find(string childName)
        {
            // Matches only a direct child's exact name in this stub, unlike Unity, which also
            // takes a slash-separated path to a deeper child.
            foreach (Transform child in children) if (child.name == childName) return child;
            return null;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            for (Transform t = this; t != null; t = t._parent)
            {
                Vector3 scaled = new Vector3(point.x * t.localScale.x, point.y * t.localScale.y, point.z * t.localScale.z);
                point = t.localPosition + Quaternion.Euler(0, 0, t._localAngle) * scaled;
            }
            return point;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (_parent != null) point = _parent.InverseTransformPoint(point);
            Vector3 p = Quaternion.Euler(0, 0, -_localAngle) * (point - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        internal float WorldAngle
        {
            get { return _parent == null ? _localAngle : _parent.WorldAngle + _localAngle; }
            set { _localAngle = _parent == null ? value : value - _parent.WorldAngle; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(0, 0, _localAngle); }
            set { _localAngle = value.z; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle); }
            set { WorldAngle = value.z; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            // Only z is kept in this stub and x and y are dropped, unlike Unity, which applies all
            // three angles.
            set { WorldAngle = value.z; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = _parent; t != null; t = t._parent)
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                return s;
            }
        }

        /// <summary>The red axis in world space; setting it turns the object about z to point along the value.</summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { WorldAngle = Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
