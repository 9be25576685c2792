/*
 * Marks a target point as filled when a body touches it. The body is snapped onto the point and
 * held there by a FixedJoint2D, and isFilled is set half a second later. The touch also plays a
 * click sound and a particle burst in the current palette's third colour. ResetState releases the
 * body and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetVert : MonoBehaviour
{
    public bool isFilled;
    public GameObject clickSoundEffect;
    public GameObject FilledEffect;
    private void Start()
    {
        
    }
    private void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        collision.attachedRigidbody.position = transform.position;
        GetComponent<FixedJoint2D>().connectedBody = collision.attachedRigidbody;
        Invoke("MarkFilled", 0.5f);
        var main = Instantiate(FilledEffect, transform.position, Quaternion.identity).GetComponent<ParticleSystem>().main;
        main.startColor = ColorManager.Instance.currentPalette.color3;
        Instantiate(clickSoundEffect);
    }
    void MarkFilled() 
    {
        isFilled = true;
    }
    public IEnumerator ResetState() 
    {
        isFilled = false;
        GetComponent<FixedJoint2D>().connectedBody = null;
        yield return null;
    }
}
