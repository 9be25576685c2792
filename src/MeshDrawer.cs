/*
 * Each frame rebuilds this object's mesh as a single triangle from the world positions of the
 * first three vertex transforms, so the filled shape follows them as they move. With fewer than
 * three points the mesh is left unchanged.
 */
using UnityEngine;

public class MeshDrawer : MonoBehaviour
{
    public Transform[] vertices;
    private void Start()
    {
        
    }
    private void Update()
    {
        Vector3[] vertex = new Vector3[vertices.Length];
        for (int i = 0;i < vertices.Length; i++)
        {
            vertex[i] = vertices[i].position;
        }
        UpdateData(vertex);
    }
    void UpdateData(Vector3[] vertices)
    {
        if (vertices == null || vertices.Length < 3)
        {
            return;
        }
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector2[] uv = new Vector2[3];
        int[] triangles = new int[] { 0, 1, 2 };
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        GetComponent<MeshFilter>().mesh=mesh;
    }
}
