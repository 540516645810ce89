// Stand-in for Unity's physics queries (UnityEngine): Raycast, SphereCastAll and CapsuleCastAll against the enabled colliders of active objects, each collider a plain sphere or box around its transform.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Answers physics queries with plain geometry over enabled colliders on active objects in the
    /// layer mask: Raycast takes the nearest exact ray hit, while the cast queries sample collider
    /// distances at fixed steps.
    /// </summary>
    [System.Serializable]
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask _mask)
        {
            return _mask.value;
        }

        public static implicit operator LayerMask(int _value)
        {
            return new LayerMask { value = _value };
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;

        /// <summary>
        /// Distance along the ray to the first point of this shape, or null when the ray misses.
        /// </summary>
        internal abstract float? Intersect(Ray _ray, out Vector3 _normal);

        internal abstract float Distance(Vector3 _point);
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        internal override float? Intersect(Ray _ray, out Vector3 _normal)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius();
            Vector3 oc = _ray.origin - c;
            float b = Vector3.Dot(oc, _ray.direction);
            float d = b * b - (oc.sqrMagnitude - r * r);
            _normal = Vector3.zero;
            if (d < 0f)
                return null;
            float t = -b - Mathf.Sqrt(d);
            if (t < 0f)
                t = -b + Mathf.Sqrt(d);
            if (t < 0f)
                return null;
            _normal = (_ray.GetPoint(t) - c).normalized;
            return t;
        }

        internal override float Distance(Vector3 _point)
        {
            return Mathf.Max(0f, Vector3.Distance(_point, transform.TransformPoint(center)) - WorldRadius());
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float? Intersect(Ray _ray, out Vector3 _normal)
        {
            Vector3 o = transform.InverseTransformPoint(_ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(_ray.origin + _ray.direction) - center - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            _normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float half = size[i] * 0.5f;
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -half || o[i] > half)
                        return null;
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                if (t1 > t2)
                {
                    float swap = t1; t1 = t2; t2 = swap;
                }
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                }
                far = Mathf.Min(far, t2);
                if (near > far || far < 0f)
                    return null;
            }
            float t = near >= 0f ? near : far;
            Vector3 local = Vector3.zero;
            local[axis] = d[axis] > 0f ? -1f : 1f;
            _normal = transform.TransformDirection(local).normalized;
            return Vector3.Distance(_ray.origin, transform.TransformPoint(center + o + d * t));
        }

        internal override float Distance(Vector3 _point)
        {
            Vector3 p = transform.InverseTransformPoint(_point) - center;
            Vector3 closest = p;
            for (int i = 0; i < 3; i++)
                closest[i] = Mathf.Clamp(p[i], -size[i] * 0.5f, size[i] * 0.5f);
            return Vector3.Distance(_point, transform.TransformPoint(center + closest));
        }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int _layerMask)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (((1 << go.layer) & _layerMask) == 0 || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider collider && collider.enabled && !collider.isDestroyed)
                        yield return collider;
                }
            }
        }

        /// <summary>
        /// A ray that starts inside a sphere or box still hits it here, at the exit point, unlike
        /// Unity, which ignores colliders that contain the ray's origin.
        /// </summary>
        public static bool Raycast(Ray _ray, out RaycastHit _hitInfo, float _maxDistance, int _layerMask)
        {
            _hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders(_layerMask))
            {
                Vector3 normal;
                float? t = c.Intersect(_ray, out normal);
                if (t.HasValue && t.Value <= _maxDistance && (!found || t.Value < _hitInfo.distance))
                {
                    found = true;
                    _hitInfo = new RaycastHit { point = _ray.GetPoint(t.Value), normal = normal, distance = t.Value, collider = c };
                }
            }
            return found;
        }

        public static RaycastHit[] SphereCastAll(Vector3 _origin, float _radius, Vector3 _direction, float _maxDistance, int _layerMask)
        {
            return CapsuleCastAll(_origin, _origin, _radius, _direction, _maxDistance, _layerMask);
        }

        /// <summary>
        /// Every collider that the capsule between the two points touches while it moves
        /// _maxDistance along _direction, tested at steps a quarter of the radius apart.
        /// </summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 _point1, Vector3 _point2, float _radius, Vector3 _direction, float _maxDistance, int _layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = _direction.normalized;
            float step = Mathf.Max(_radius * 0.25f, 0.01f);
            int axisSteps = Mathf.CeilToInt(Vector3.Distance(_point1, _point2) / step);
            int moveSteps = Mathf.CeilToInt(_maxDistance / step);
            foreach (Collider c in Colliders(_layerMask))
            {
                for (int m = 0; m <= moveSteps; m++)
                {
                    float moved = Mathf.Min(m * step, _maxDistance);
                    bool touched = false;
                    for (int a = 0; a <= axisSteps && !touched; a++)
                    {
                        Vector3 p = Vector3.Lerp(_point1, _point2, axisSteps == 0 ? 0f : (float)a / axisSteps) + dir * moved;
                        touched = c.Distance(p) <= _radius;
                    }
                    if (touched)
                    {
                        // Each hit reports the collider's transform position as point and the
                        // reversed cast direction as normal, whereas Unity gives the contact point
                        // and the surface normal; distance is the sampled step, not the exact
                        // contact distance.
                        hits.Add(new RaycastHit { point = c.transform.position, normal = -dir, distance = moved, collider = c });
                        break;
                    }
                }
            }
            return hits.ToArray();
        }
    }
}
