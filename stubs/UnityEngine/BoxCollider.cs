// Stand-in for UnityEngine.BoxCollider: a box given by its centre and size in the object's own space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
            return true;
        }

        /// <summary>
        /// Slab test; a ray that starts inside the box does not hit it.
        /// </summary>
        internal override bool RaycastLocal(Vector3 origin, Vector3 direction, out float distance)
        {
            Vector3 min = center - size / 2;
            Vector3 max = center + size / 2;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            bool hit = Slab(origin.x, direction.x, min.x, max.x, ref near, ref far) &&
                       Slab(origin.y, direction.y, min.y, max.y, ref near, ref far) &&
                       Slab(origin.z, direction.z, min.z, max.z, ref near, ref far);
            distance = near;
            return hit && near >= 0 && near <= far;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return true;
        }
    }
}
