/*
 * Copies the target's position onto this object every frame, and also its forward direction when
 * faceForward is set; Start caches this object's own transform.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowTransform : MonoBehaviour
{
    public Transform targetTransform;
    public bool faceForward;
    private Transform thisTransform;

    public void Start()
    {
        this.thisTransform = this.transform;
    }

    public void Update()
    {
        this.thisTransform.position = this.targetTransform.position;
        if (this.faceForward)
        {
            this.thisTransform.forward = this.targetTransform.forward;
        }
    }
}
