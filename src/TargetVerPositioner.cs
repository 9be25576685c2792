/*
 * Places the triangle's three target points and detects when all of them are filled.
 * SetRandomPositions retries random placements until the triangle is large enough and not too
 * thin. When Update sees every TargetVert filled, it clears them and asks GameManager for the next
 * round. Awake takes the point transforms from the TargetVertLine on the same object.
 */
using UnityEngine;

public class TargetVerPositioner : MonoBehaviour
{
    public Camera mainCam;
    public static TargetVerPositioner Instance;
    Transform[] vertices;
    
    private void Awake()
    {
        Instance = this;
        vertices = GetComponent<TargetVertLine>().vertices;
    }

    public void SetRandomPositions()
    {
        // Makes up to 50 tries; if none passes, the last random triangle stays.
        for(int i = 0; i<50; i++)
        {
            vertices[0].position = GetRandomPositionInBounds(mainCam);
            vertices[1].position = GetRandomPositionInBounds(mainCam);
            vertices[2].position = GetRandomPositionInBounds(mainCam);
            var dir1 = (vertices[1].position - vertices[0].position).normalized;
            var dir2 = (vertices[2].position - vertices[0].position).normalized;
            var dir3 = (vertices[1].position - vertices[2].position).normalized;


            // These are absolute dot products of unit edge directions. Since 0.93 is the cosine of
            // about 21.6 degrees, each pair of edges must meet at roughly 21.6 to 158.4 degrees,
            // and the perimeter must also exceed 30 world units.
            float angle1 = Mathf.Abs(Vector3.Dot(dir1, dir2));
            float angle2 = Mathf.Abs(Vector3.Dot(dir1, dir3));
            float angle3 = Mathf.Abs(Vector3.Dot(dir2, dir3));
            float perimeter = Vector3.Distance(vertices[0].position, vertices[1].position) + Vector3.Distance(vertices[2].position, vertices[1].position) + Vector3.Distance(vertices[0].position, vertices[2].position);
            if (angle1 < 0.93f && angle2 < 0.93f && angle3 < 0.93f && perimeter>30)
            {
                print(angle1.ToString() + " " + angle2.ToString() + " " + angle3.ToString()+"   "+ perimeter.ToString()+"   i: "+ i.ToString());
                break;
            }



        }
    }
    void Update()
    {
        bool isAllFilled = true;
        foreach (var vert in vertices) 
        {
            if (!vert.GetComponent<TargetVert>().isFilled) 
            {
                isAllFilled = false;
            }
        }
        if (isAllFilled) 
        {
            foreach (var vert in vertices)
            {
                // StartCoroutine runs ResetState up to its first yield right away, so the flags
                // are cleared in this frame and the round does not advance again next frame.
                StartCoroutine(vert.GetComponent<TargetVert>().ResetState());
            }
            GameManager.Instance.NextRound();
        }
    }
    public void ResetStates() 
    {
        foreach (var vert in vertices)
        {
            StartCoroutine(vert.GetComponent<TargetVert>().ResetState());
        }
    }
    public Vector2 GetRandomPositionInBounds(Camera camera)
    {
        float minX = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, camera.nearClipPlane)).x;
        float maxX = camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, camera.nearClipPlane)).x;
        float minY = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, camera.nearClipPlane)).y;
        float maxY = camera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, camera.nearClipPlane)).y;

        float randomX = Random.Range(minX, maxX);
        float randomY = Random.Range(minY, maxY);

        return new Vector2(randomX, randomY);
    }
}
