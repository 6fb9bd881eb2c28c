/*
 * Shows frames per second in the top-left corner, refreshed about once each second.
 */
using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour {
	int fps;
	float t;
	int f;
	
	
	public virtual void Update () {
		t+=Time.deltaTime;
		f++;
		// Time past the one-second mark is discarded when the count resets.
		if(t >= 1){
			fps=f;
			f=0;
			t=0;
		}
	}
	
	
	public virtual void OnGUI () {			
		GUI.contentColor=Color.black;
		GUI.Label(new Rect(10,10,100,20),"FPS= "+fps);
	}
}
