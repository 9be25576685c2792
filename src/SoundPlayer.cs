/*
 * Has no behaviour: its Start and Update methods are both empty.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    private void Start()
    {
        
    }
    private void Update()
    {
        
    }
}
