/*
 * Draws green spheres at this object's child transforms and lines joining them in hierarchy order.
 */
using UnityEngine;

[System.Serializable]
public class WayPointsDots : MonoBehaviour {
	public Transform []waypoints;
	
	
	public virtual void OnDrawGizmos2 () {
		Gizmos.color=Color.green;
		waypoints=gameObject.GetComponentsInChildren<Transform>();
		Transform Current=null;
		// Starts at 1 because index 0 is this object's own transform.
		for(int i=1;i<waypoints.Length;i++){
			Gizmos.DrawSphere(waypoints[i].position, 0.3f);
			if(Current)
			Gizmos.DrawLine(Current.position,waypoints[i].position);
			Current=waypoints[i];
		}
	}
}
