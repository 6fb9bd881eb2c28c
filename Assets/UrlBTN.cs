/*
 * Button that, when released, opens Url and awards Score through StaticsVars.Earn, unless the
 * touch was dragged.
 */
using UnityEngine;

[System.Serializable]
public class UrlBTN : MonoBehaviour {
	public string Url=string.Empty;
	public int Score=600;
	bool Dragged;
	Lister RootLister;
	Transform MyTrans;
	
	Vector3 FirstScale;
	
	
	
	public virtual void Start () {
		MyTrans=transform;
		FirstScale=MyTrans.localScale;
	}
	
	public virtual void TouchDown(Vector2 v){
		// Shrinks to 95% while pressed.
		MyTrans.localScale=(FirstScale*0.95f);
	}
	public virtual void TouchDrag(Vector2 v){
		Dragged=true;
		MyTrans.localScale=FirstScale;
	}
	public virtual void TouchUp(Vector2 v){
		MyTrans.localScale=FirstScale;
		if(!Dragged) DoScript();
		// Reset so each press starts undragged.
		Dragged=false;
		
	}
	
	public virtual void DoScript(){
		Application.OpenURL(Url);
		StaticsVars.Earn(Score);
	}
	
	
	/// <summary>
	/// Lets other objects change the link at runtime.
	/// </summary>
	public virtual void SetURL(string s){
		Url=s;
	}
	
	
}
