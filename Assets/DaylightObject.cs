/*
 * Pairs an object with its current, day and night materials.
 */
using System;
using UnityEngine;

[Serializable]
public class DaylightObject
{
    public GameObject o;

    public Material Mat;

    public Material DayMat;

    public Material NightMat;
}
