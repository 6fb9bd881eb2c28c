/*
 * Snaps a Player-tagged object's yaw to this trigger's facing. This happens when the player is
 * inside the trigger and within 3 units, and the last horizontal mouse direction, turned by the
 * player's rotation, points along the trigger's forward.
 */
using UnityEngine;

[System.Serializable]
public class TriggerTurn : MonoBehaviour
{
	public bool inTrigger;
	public Vector3 mouseX;
	
	public virtual void Update()	{
		if ( !inTrigger )
		{
			return;
		}
		if ( Input.GetAxis("Mouse X") != 0 )
		{
			// Only the sign is kept, so mouseX is (1,0,0) or (-1,0,0), and it keeps its last value
			// while the mouse is still.
			mouseX = new Vector3(Mathf.Sign(Input.GetAxis("Mouse X")), 0, 0);
		}
	}

	public virtual void OnTriggerStay (Collider other)	{
		if ( other.tag != "Player" )
		{
			return;
		}
		inTrigger = true;
		if ( Vector3.Distance(other.transform.position, transform.position) < 3 && other.transform.rotation * mouseX == transform.forward )
		{
			Vector3 angles = other.transform.eulerAngles;
			angles.y = transform.eulerAngles.y;
			other.transform.eulerAngles = angles;
		}
	}

	public virtual void OnTriggerExit (Collider other)	{
		if ( other.tag != "Player" )
		{
			return;
		}
		inTrigger = false;
	}
}
