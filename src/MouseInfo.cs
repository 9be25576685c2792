/*
 * Converts the mouse's screen position to a world point through MainCam every frame and shares it
 * through the static Instance.
 */
using UnityEngine;

public class MouseInfo : MonoBehaviour
{
    public static MouseInfo Instance;
    [SerializeField] private Camera MainCam;
    public Vector3 mouseWorldPosition;
    private void Awake() 
    {
        Instance = this;
    }
    private void Start()
    {
        
    }
    private void Update()
    {
        mouseWorldPosition = MainCam.ScreenToWorldPoint(Input.mousePosition);
    }
}
