/*
 * Each frame writes lerp into mm's _Slider property; only Start touches Objects, setting the first
 * entry's Mat to its day material.
 */
using System;
using UnityEngine;

[Serializable]
public class DayLight : MonoBehaviour
{
    public float lerp;

    public DaylightObject[] Objects;

    public Material mm;

    public virtual void Start()
    {
        // Objects must hold at least one entry here.
        Objects[0].Mat = Objects[0].DayMat;
    }

    public virtual void Update()
    {
        Apply(lerp);
    }

    public virtual void Apply(float t)
    {
        mm.SetFloat("_Slider", t);
    }
}
