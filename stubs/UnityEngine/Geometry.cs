// Stand-in for Unity's Bounds and Ray (UnityEngine), written from the game's callers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A box along the axes, from its centre and size.
    /// </summary>
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 _center, Vector3 _size)
        {
            center = _center;
            size = _size;
        }

        public Vector3 min
        {
            get { return center - size * 0.5f; }
        }

        public Vector3 max
        {
            get { return center + size * 0.5f; }
        }

        /// <summary>
        /// True when the point is inside the box or on its faces.
        /// </summary>
        public bool Contains(Vector3 _point)
        {
            Vector3 low = min;
            Vector3 high = max;
            return _point.x >= low.x && _point.x <= high.x && _point.y >= low.y && _point.y <= high.y && _point.z >= low.z && _point.z <= high.z;
        }
    }

    /// <summary>
    /// A half line from its origin; the direction is kept normalized.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 _origin, Vector3 _direction)
        {
            origin = _origin;
            direction = _direction.normalized;
        }

        public Vector3 GetPoint(float _distance)
        {
            return origin + direction * _distance;
        }
    }
}
