/*
 * Collects typed text into str and pushes it to a focused TextMesh. SetFocus starts input, and
 * while writing is set, Update routes each frame to the platform's writer; the mobile hooks are
 * empty.
 */
using UnityEngine;
 
[System.Serializable]
public class KeyBoard : MonoBehaviour {
	[System.NonSerialized]
	static public KeyBoard p;
	public Transform FocusObj;
	bool writing;
	TextMesh mText;
	
	public string str=string.Empty;
	// Use this for initialization
	public virtual void Start () {
		p=this;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(writing){
			if(!mText)return;
			if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer  )WriteMobile();
			else WritePC();
		}
	}
	
	public virtual void SetFocus(TextMesh t){
		str=string.Empty;
		writing=true;
		mText=t;
		// Moves the focus marker to the field's height while keeping its x and z.
		if(FocusObj){
			float y=t.transform.position.y;
			Vector3 u=FocusObj.position;
			u.y=y;
			FocusObj.position=u;
		}
		if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer  )SetFocusMobile();
		else SetFocusPC();
		
	}
	/// <summary>
	/// Unlike the one-argument overload, this keeps str and writing as they are and calls no
	/// platform hook; it also deactivates hint.
	/// </summary>
	public virtual void SetFocus(TextMesh t,GameObject hint){
		mText=t;
		hint.active=false;
		
		if(FocusObj){
			float y=t.transform.position.y;
			Vector3 u=FocusObj.position;
			u.y=y;
			FocusObj.position=u;
		}
	}
	
	public virtual void SetFocusMobile () {
	}
	
	public virtual void SetFocusPC () {
		
	}
	
	public virtual void WriteMobile () {
		
	}
	
	public virtual void WritePC () {
		// Input.inputString holds only this frame's characters, so text builds up across frames.
		foreach(char currentChar in Input.inputString){
			if(currentChar=="\b"[0]){
				if(str.Length!=0)
					str=str.Substring(0,str.Length-1);
			}else if(currentChar=="\n"[0] || currentChar=="\r"[0]){
				// Enter or Return ends input, though characters after it in the same frame are
				// still appended.
				writing=false;
			}
			else{
			str+=currentChar;
			}
		}
		// Sent every frame while writing, without DontRequireReceiver, so the TextMesh's object
		// needs a SetText method.
		mText.SendMessage("SetText",(str));
	}
	
}
