/*
 * Spawns Daily.p's model for this trigger with a detached sun beside it, then on player contact
 * plays the sun's destroy animation and removes the trigger, picking Letter models at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DailyObjectTrigger : MonoBehaviour
{
    private GameObject mdl;

    private GameObject sun;

    public virtual void Start()
    {
        if (renderer != null)
        {
            renderer.enabled = false;
        }
        // A null model leaves the trigger inert: nothing spawns and OnTriggerEnter exits early.
        mdl = Daily.p.GetModel(gameObject);
        if (mdl != null)
        {
            GameObject daily = Instantiate(mdl, transform.position + new Vector3(0, -0.5f, 0), transform.rotation) as GameObject;
            daily.transform.parent = transform;
            daily.tag = "Letter";
            sun = Instantiate(Daily.p.SunMDL, transform.position + new Vector3(0, -0.5f, 0), transform.rotation) as GameObject;
            sun.transform.parent = transform;
            // The sun is parented first so z = 1 is in the trigger's local space, then unparented
            // so it is not destroyed along with the trigger.
            Vector3 sunPosition = sun.transform.localPosition;
            sunPosition.z = 1;
            sun.transform.localPosition = sunPosition;
            sun.transform.parent = null;
        }
    }

    public virtual IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            yield break;
        }
        if (mdl == null)
        {
            yield break;
        }
        sun.transform.Find("Sun").animation.Play("ItemSunDestroy");
        if (mdl.name.StartsWith("Letter"))
        {
            Daily.p.Pick();
            Destroy(gameObject);
        }
        else
        {
            // Non-letter items stay for one second before the trigger and its child item are
            // destroyed.
            Daily.p.PickItem(mdl);
            yield return new WaitForSeconds(1);
            Destroy(gameObject);
        }
    }
}
