/*
 * Turns mouse or single-touch input into a press, drag and release state machine for the object a
 * raycast first hits. It sends TouchDown, TouchDrag or TouchUp with the screen position to that
 * object each frame. Update reads the input, then for each camera CheckTouch updates the shared
 * state and ProcessTouch sends the matching message.
 */
using UnityEngine;

[System.Serializable]
public class TouchManager : MonoBehaviour {
	/// <summary>
	/// When empty, Camera.main is used.
	/// </summary>
	public Camera []ExtraCameras;
	RaycastHit hit;
	
	Ray ray;
	Vector2  TouchPosition=new Vector2(0,0);
	
	Vector2 TouchWorldPosition=new Vector3(0,0,0);
	
	Vector2 OldTouchPosition=new Vector2(0,0);

	bool Clicked;


	/// <summary>
	/// Cycles from tNone to tDown, then tDrag, then tUp, and back to tNone.
	/// </summary>
	TouchState tState=TouchState.tNone;
	GameObject Target;
	Transform TargetTransform;
	
	public virtual void Update () {
		
		Clicked=false;
		if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer  ){
		// On mobile, only exactly one touch counts as pressed; two fingers count as released.
		if(Input.touchCount==1)
			Clicked=true;
		}else if(Input.GetMouseButton(0)){
			Clicked=true;
		}
		TouchPosition=Input.mousePosition;
		// The state is shared, so with several cameras it is updated and its message sent once per
		// camera per frame.
		if(ExtraCameras.Length > 0){
			for(int c=0;c<ExtraCameras.Length;c++){
				CheckTouch(TouchPosition,Clicked,ExtraCameras[c]);
				ProcessTouch();
			}
		}else{
				CheckTouch(TouchPosition,Clicked,Camera.main);
				ProcessTouch();
		}
	
		
		// Kept so the next frame can measure how far the pointer moved.
		OldTouchPosition=TouchPosition;
		
	}
	
	
	
	public virtual void CheckTouch (Vector3 Pos,bool Clicked,Camera Cam) {

      if(Clicked==true){
    	ray = Cam.ScreenPointToRay(Pos);
        
        TouchWorldPosition = Camera.main.ScreenToWorldPoint(new Vector3( Pos.x,Pos.y,10));
                
        // Rays reach 100 units; a press that hits nothing changes no state.
        if(Physics.Raycast(ray,out hit,100) && hit.transform){
			
			// Checked before the tNone case so a new press is reported as down first. Moving more
			// than 10 pixels since the last frame turns a press into a drag, and a drag stays a
			// drag.
			if(tState==TouchState.tDown)
			if(!((TouchPosition- OldTouchPosition).magnitude <= 10))
			tState=TouchState.tDrag;
			
			 
			// The target is fixed at the press and kept through drag and release.
			if(tState==TouchState.tNone){
				tState=TouchState.tDown;
				Target=	hit.transform.gameObject;
				TargetTransform=hit.transform;
			}      
        }
      }else{
		// Checked before the next line so tUp lasts exactly one frame and TouchUp is sent once
		// before returning to tNone.
		if(tState==TouchState.tUp ) tState=TouchState.tNone;
		if(tState==TouchState.tDown || tState==TouchState.tDrag ) tState=TouchState.tUp;
   	  }
	}
	

	public virtual void ProcessTouch () {
		switch(tState){
			case TouchState.tNone: 
			None();
			break;
			case TouchState.tDown: 
			TouchDown();
			break;
			case TouchState.tDrag: 
			TouchDrag();
			break;
			case TouchState.tUp: 
			TouchUp();
			break;
		}
	}
	
	public virtual void None () {
		
	}
	public virtual void TouchDown () {
		Target.SendMessage("TouchDown",TouchPosition,SendMessageOptions.DontRequireReceiver);       
	}
	
	public virtual void TouchDrag () {
		Target.SendMessage("TouchDrag",TouchPosition,SendMessageOptions.DontRequireReceiver);       
	}
	
	public virtual void TouchUp () {
		Target.SendMessage("TouchUp",TouchPosition,SendMessageOptions.DontRequireReceiver);       
	}
}
