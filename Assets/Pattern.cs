/*
 * Lets a road chunk add its Dots to the Waypoint path and move the road's creation point, either
 * at Start or the first time the player stays in its trigger. When the player leaves the trigger,
 * RoadManager is asked to drop the oldest chunk.
 */
using UnityEngine;
[System.Serializable]
public class Pattern : MonoBehaviour {

public Transform Dots;		// These dots going to be added to the road.
public bool AddOnStart;
public Transform NextCT;	// Create position
public bool CreateNextPattern=true;

public PatternEnter EnterPatternWith;

private bool Created;

public void Start (){
	if (AddOnStart) Create();
}

public void OnTriggerStay (Collider other){
	if (other.gameObject.tag!="Player") return;
	// Staying inside a pattern switches fly control back to normal.
	if (GameManager.p.ctrlMode==CtrlMode.fly) other.SendMessage("SetCtrlMode",CtrlMode.normal);
	if (!AddOnStart) Create();
}

public void OnTriggerExit (Collider other){
	if (other.gameObject.tag!="Player") return;
	RoadManager.p.Delete();
}

public void Create (){
	// Guards against repeated OnTriggerStay calls adding the dots again.
	if (Created) return; Created=true;
	try{
		if (NextCT) {
			transform.parent.Find("CT").position=NextCT.position;
			RoadManager.p.MoveCT(NextCT.position,NextCT.rotation);
		}
		Waypoint.p.AddDots(Dots,CreateNextPattern);
	}catch(System.Exception e){
		Debug.Log(e);
	}
}

private PatternEnter swipe;

private Vector2 MDownPos;
private bool Drag;

public bool[] line;
public bool IsKaleske;
}
