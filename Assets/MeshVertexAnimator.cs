/*
 * Plays a flipbook of whole objects by enabling only one frame object's renderer at a time, at 30
 * frames per unit of time scaled by speed.
 */
using UnityEngine;

[System.Serializable]
public class MeshVertexAnimator : MonoBehaviour {
	public GameObject []Frames;
	
	public float time;
	public int speed;
	
	
	public int frame;
	public int oldFrame;
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		time+=Time.deltaTime*speed;
		// For example, time 0.05 gives ceil(1.5)=2; frames can be skipped at low frame rates.
		frame=Mathf.CeilToInt(time*30);
		// Reaching the end restarts at frame 0.
		if(frame>=Frames.Length){
			frame=0;
			time=0;
		}		
		if(oldFrame!=frame){
			Frames[frame].renderer.enabled=true;
			Frames[oldFrame].renderer.enabled=false;
		}
		
		oldFrame=frame;
	}
}
