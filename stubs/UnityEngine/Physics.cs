// Stand-in for UnityEngine.Physics: ray casts against mesh and box colliders, box casts by box overlap; layers are bit masks.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// The nearest enabled collider on an active object of the masked layers that the ray hits.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (collider.Raycast(ray, out float distance) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = collider };
                    hit = true;
                }
            }
            return hit;
        }

        /// <summary>
        /// Every enabled collider of the masked layers whose box overlaps the box swept from center along
        /// direction for maxDistance. The hits carry the collider only, with distance 0.
        /// </summary>
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation,
            float maxDistance, int layerMask)
        {
            Vector3[] halfAxes =
            {
                orientation * new Vector3(halfExtents.x, 0, 0),
                orientation * new Vector3(0, halfExtents.y, 0),
                orientation * new Vector3(0, 0, halfExtents.z)
            };
            Vector3 sweep = direction.normalized * maxDistance;
            var hits = new List<RaycastHit>();
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (collider.GetWorldBox(out Vector3 otherCenter, out Vector3[] otherHalfAxes) &&
                    Overlaps(center, halfAxes, sweep, otherCenter, otherHalfAxes))
                {
                    hits.Add(new RaycastHit { collider = collider });
                }
            }
            return hits.ToArray();
        }

        /// <summary>
        /// Separating axis test of box A swept by sweep against box B; each box is a centre and three
        /// half edge vectors. Touching counts as overlapping.
        /// </summary>
        internal static bool Overlaps(Vector3 centerA, Vector3[] a, Vector3 sweep, Vector3 centerB, Vector3[] b)
        {
            var axes = new List<Vector3>
            {
                Vector3.Cross(a[1], a[2]), Vector3.Cross(a[2], a[0]), Vector3.Cross(a[0], a[1]),
                Vector3.Cross(b[1], b[2]), Vector3.Cross(b[2], b[0]), Vector3.Cross(b[0], b[1])
            };
            for (int i = 0; i < 3; i++)
            {
                axes.Add(Vector3.Cross(sweep, a[i]));
                axes.Add(Vector3.Cross(sweep, b[i]));
                for (int j = 0; j < 3; j++)
                {
                    axes.Add(Vector3.Cross(a[i], b[j]));
                }
            }
            Vector3 offset = centerB - centerA;
            foreach (var axis in axes)
            {
                if (axis.sqrMagnitude == 0)
                {
                    continue;
                }
                float radiusA = Radius(a, axis);
                float radiusB = Radius(b, axis);
                float distance = Vector3.Dot(offset, axis);
                float reach = Vector3.Dot(sweep, axis);
                if (distance - radiusB > radiusA + Mathf.Max(0, reach) || distance + radiusB < -radiusA + Mathf.Min(0, reach))
                {
                    return false;
                }
            }
            return true;
        }

        private static float Radius(Vector3[] halfAxes, Vector3 axis)
        {
            return Mathf.Abs(Vector3.Dot(halfAxes[0], axis)) + Mathf.Abs(Vector3.Dot(halfAxes[1], axis)) +
                   Mathf.Abs(Vector3.Dot(halfAxes[2], axis));
        }
    }
}
