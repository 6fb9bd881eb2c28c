/*
 * Button driven by touch messages that shows a highlight and grows while pressed. On release it
 * restores its scale and sends Func to Obj, passing Param when Param is set.
 */
using UnityEngine;

[System.Serializable]
public class TouchSendMessage : MonoBehaviour {
	public GameObject Obj;	
	public string Func=string.Empty;
	public string Param=string.Empty;
	
	public GameObject Back;
	
	public float GrowScale=1;
	Vector3 FirstScale;
	// Use this for initialization
	public virtual void Start () {
		if(Back)
		Back.renderer.enabled=false;
		// Original scale, restored on release.
		FirstScale=transform.localScale;
	}
	
	public virtual void TouchDown () {
		if(Back)
		Back.renderer.enabled=true;
		if(GrowScale != 1)
			transform.localScale=FirstScale*GrowScale;
	}
	/// <summary>
	/// Dragging hides the highlight but does not cancel the release action.
	/// </summary>
	public virtual void TouchDrag () {
		if(Back)
		Back.renderer.enabled=false;
	}
	public virtual void TouchUp () {
			if(Back)
		Back.renderer.enabled=false;
		transform.localScale=FirstScale;
		if(Obj && Func!=string.Empty)
		if(Param==string.Empty)
		Obj.SendMessage(Func,SendMessageOptions.DontRequireReceiver);
		else
		Obj.SendMessage(Func,Param,SendMessageOptions.DontRequireReceiver);          
	}
}
