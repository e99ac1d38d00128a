/*
 * Rebuilds one mesh for a whole list of hex cells, drawing each cell as six flat triangles in its
 * own color. The result is handed to a MeshCollider so physics raycasts can hit the grid. Awake
 * creates the mesh, the collider and the buffers, so it must run before Triangulate.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class HexMesh : MonoBehaviour
{
    Mesh hexMesh;
    List<Vector3> vertices;
    List<int> triangles;
    List<Color> colors;

    private MeshCollider meshCollider;

    private void Awake()
    {
        GetComponent<MeshFilter>().mesh = hexMesh = new Mesh();
        meshCollider = gameObject.AddComponent<MeshCollider>();
        hexMesh.name = "Hex Mesh";
        vertices = new List<Vector3>();
        colors = new List<Color>();
        triangles = new List<int>();
    }

    public void Triangulate(List<HexCell> cells)
    {
        // Each call rebuilds everything from scratch, so the mesh matches exactly the list passed
        // in.
        hexMesh.Clear();
        vertices.Clear();
        colors.Clear();
        triangles.Clear();

        foreach (var cell in cells)
        {
            Triangulate(cell);
        }
        hexMesh.vertices = vertices.ToArray();
        hexMesh.colors = colors.ToArray();
        hexMesh.triangles = triangles.ToArray();
        hexMesh.RecalculateNormals();
        // Assigned after the geometry is set, so the collider picks up the new shape.
        meshCollider.sharedMesh = hexMesh;
    }
    
    void Triangulate (HexCell cell) {
        Vector3 center = cell.transform.localPosition;
        for (int i = 0; i < 6; i++) {
            AddTriangle(
                center,
                center + HexMetrics.corners[i],
                center + HexMetrics.corners[i + 1]
            );
            AddTriangleColor(cell.color);
        }
    }
    
    /// <summary>
    /// Triangles share no vertices, so each cell adds 18 vertices and 18 indices; 10 cells give 180
    /// of each.
    /// </summary>
    void AddTriangle (Vector3 v1, Vector3 v2, Vector3 v3) {
        int vertexIndex = vertices.Count;
        vertices.Add(v1);
        vertices.Add(v2);
        vertices.Add(v3);
        triangles.Add(vertexIndex);
        triangles.Add(vertexIndex + 1);
        triangles.Add(vertexIndex + 2);
    }
    
    /// <summary>
    /// Called right after AddTriangle, so each color lines up with its vertex by index.
    /// </summary>
    void AddTriangleColor (Color color) {
        colors.Add(color);
        colors.Add(color);
        colors.Add(color);
    }
}
