// Stand-in for UnityEngine.RaycastHit: what a ray or box cast touched, and where.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider != null ? collider.transform : null;
    }
}
