/*
 * Moves this object toward target every frame, using its own Transform cached in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class FallowObject : MonoBehaviour
{
    public Transform target;

    private Transform MyTrans;

    public virtual void Start()
    {
        MyTrans = transform;
    }

    public virtual void Update()
    {
        // t = 50·deltaTime: at 60 fps about 83% of the gap closes per frame; at 50 fps or below
        // Lerp clamps t to 1 and it snaps onto target.
        MyTrans.position = Vector3.Lerp(MyTrans.position, target.position, 50 * Time.deltaTime);
    }
}
