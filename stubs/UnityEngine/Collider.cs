// Stand-in for UnityEngine.Collider: a shape that rays and box casts hit; a trigger sends OnTriggerEnter/OnTriggerExit by box overlap.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool isTrigger;

        /// <summary>
        /// The colliders this trigger overlapped at its last check.
        /// </summary>
        private HashSet<Collider> touching = new HashSet<Collider>();

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        /// <summary>
        /// The box in the collider's own space that holds its shape; false when it has no shape.
        /// </summary>
        internal abstract bool GetLocalBox(out Vector3 center, out Vector3 size);

        /// <summary>
        /// The ray is in the collider's own space, its direction scaled so that the ray parameter is
        /// the world distance.
        /// </summary>
        internal abstract bool RaycastLocal(Vector3 origin, Vector3 direction, out float distance);

        internal bool Raycast(Ray ray, out float distance)
        {
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            return RaycastLocal(origin, direction, out distance);
        }

        /// <summary>
        /// The local box in world space: its centre and its three half edges as world vectors.
        /// </summary>
        internal bool GetWorldBox(out Vector3 center, out Vector3[] halfAxes)
        {
            halfAxes = null;
            if (!GetLocalBox(out Vector3 localCenter, out Vector3 size))
            {
                center = Vector3.zero;
                return false;
            }
            center = transform.TransformPoint(localCenter);
            halfAxes = new[]
            {
                transform.TransformPoint(localCenter + new Vector3(size.x / 2, 0, 0)) - center,
                transform.TransformPoint(localCenter + new Vector3(0, size.y / 2, 0)) - center,
                transform.TransformPoint(localCenter + new Vector3(0, 0, size.z / 2)) - center
            };
            return true;
        }

        /// <summary>
        /// A trigger compares what it overlaps now with its last check and tells both objects. A pair of
        /// triggers is checked by the older one only; colliders on the same object never touch.
        /// </summary>
        private void FixedUpdate()
        {
            if (!isTrigger)
            {
                return;
            }
            var now = new HashSet<Collider>();
            if (enabled && GetWorldBox(out Vector3 center, out Vector3[] halfAxes))
            {
                foreach (var other in Object.FindObjectsOfType<Collider>())
                {
                    if (other.gameObject == gameObject || !other.enabled ||
                        (other.isTrigger && other.GetInstanceID() < GetInstanceID()))
                    {
                        continue;
                    }
                    if (other.GetWorldBox(out Vector3 otherCenter, out Vector3[] otherHalfAxes) &&
                        Physics.Overlaps(center, halfAxes, Vector3.zero, otherCenter, otherHalfAxes))
                    {
                        now.Add(other);
                    }
                }
            }
            foreach (var other in now)
            {
                if (!touching.Contains(other))
                {
                    Send("OnTriggerEnter", other);
                }
            }
            foreach (var other in touching)
            {
                if (!now.Contains(other))
                {
                    Send("OnTriggerExit", other);
                }
            }
            touching = now;
        }

        private void Send(string message, Collider other)
        {
            Host.SendMessage(gameObject, message, other);
            if (other)
            {
                Host.SendMessage(other.gameObject, message, this);
            }
        }
    }
}
