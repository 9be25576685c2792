/*
 * Draws a LineRenderer through the vertex transforms, easing each drawn point toward its transform
 * instead of jumping to it.
 */
using UnityEngine;

public class TargetVertLine : MonoBehaviour
{
    public Transform[] vertices;
    LineRenderer lr;
    Vector3[] positions;
    private void Start()
    {
        lr = GetComponent<LineRenderer>();
        positions = new Vector3[vertices.Length];
    }
    private void Update()
    {
        lr.positionCount = vertices.Length;
        for (int i = 0; i < vertices.Length; i++)
        {

            // Each frame covers 4 * deltaTime of the remaining gap, about 6.7% at 60 fps; the
            // drawn points start at the origin.
            positions[i] += (vertices[i].position - positions[i]) * 4 * Time.deltaTime; //we're gonna smoothen the positions using "Lerp"

        }
        lr.SetPositions(positions);
        
    }
}
