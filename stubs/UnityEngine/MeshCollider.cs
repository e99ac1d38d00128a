// Stand-in for UnityEngine.MeshCollider: the triangles of a mesh in the object's own space; hit from both sides.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = size = Vector3.zero;
            if (sharedMesh == null || sharedMesh.vertices.Length == 0)
            {
                return false;
            }
            Vector3 min = sharedMesh.vertices[0];
            Vector3 max = min;
            foreach (var v in sharedMesh.vertices)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            center = (min + max) / 2;
            size = max - min;
            return true;
        }

        /// <summary>
        /// Möller–Trumbore on every triangle; the nearest hit in front of the origin wins.
        /// </summary>
        internal override bool RaycastLocal(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = float.PositiveInfinity;
            if (sharedMesh == null)
            {
                return false;
            }
            Vector3[] vertices = sharedMesh.vertices;
            int[] triangles = sharedMesh.triangles;
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = vertices[triangles[i]];
                Vector3 edge1 = vertices[triangles[i + 1]] - a;
                Vector3 edge2 = vertices[triangles[i + 2]] - a;
                Vector3 p = Vector3.Cross(direction, edge2);
                float det = Vector3.Dot(edge1, p);
                // A negative det is kept, so the ray hits back faces too; Unity raycasts skip the
                // back-face triangles of a mesh collider unless Physics.queriesHitBackfaces is on.
                if (det == 0)
                {
                    continue;
                }
                Vector3 s = origin - a;
                float u = Vector3.Dot(s, p) / det;
                Vector3 q = Vector3.Cross(s, edge1);
                float v = Vector3.Dot(direction, q) / det;
                float t = Vector3.Dot(edge2, q) / det;
                if (u >= 0 && v >= 0 && u + v <= 1 && t >= 0 && t < distance)
                {
                    distance = t;
                }
            }
            return distance < float.PositiveInfinity;
        }
    }
}
