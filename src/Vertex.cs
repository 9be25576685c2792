/*
 * While the object is dragged, moves its rigidbody to the mouse's world position from MouseInfo.
 */
using UnityEngine;

public class Vertex : MonoBehaviour
{
    Rigidbody2D rb;
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    private void Update()
    {
        
    }
    private void OnMouseDrag()
    {
        rb.MovePosition(MouseInfo.Instance.mouseWorldPosition);
    }
}
