/*
 * Plays texture flipbook animations on this object's material. Play selects an Anim by name, and
 * Update advances its time, picks the frame texture and fires frame events. A non-looping
 * animation either ends or hands over to the one queued by NextPlay.
 */
using UnityEngine;

[System.Serializable]
public class MyAnimator : MonoBehaviour {
	public Anim []animations;
	public Anim PlayingAnim;
	public bool isPlaying=true;
	MeshRenderer mesh;
	
	Anim nextAnim;
	int lastFrame=-1;
	
	public virtual void Start () {
		mesh=(MeshRenderer)gameObject.renderer;
	}
	
	/// <summary>
	/// Runs on each enable, so the object restarts from idle.
	/// </summary>
	public virtual void OnEnable () {
		Stop();
		PlayIdle();
	}

	public virtual void PlayIdle () {
		Play("idle");
	}
	
	public virtual void Update () {
		if((PlayingAnim.name==string.Empty) || !isPlaying )return;
		PlayingAnim.time+=PlayingAnim.speed*Time.deltaTime;
		
		// Non-looping animations clamp at their length and hold there unless a queued animation
		// takes over.
		if(PlayingAnim.time > PlayingAnim.length){ //Anim Ended
			if(PlayingAnim.isLoop)PlayingAnim.time=0;
			else {
				PlayingAnim.time=PlayingAnim.length;
				if(nextAnim!=null && nextAnim.name!=string.Empty){
				Play(nextAnim.name);
				nextAnim=null;
				}else
				isPlaying=false;
				
			}
		}
			// One frame per 30 ms of animation time, so 0.1 s gives frame 3.
			PlayingAnim.frame=(int)((PlayingAnim.time*1000)/30);
			// Events fire only when the frame number changes, so a frame held across several
			// updates triggers them once.
			bool newFrame=PlayingAnim.frame!=lastFrame;
			lastFrame=PlayingAnim.frame;
			foreach(AnimEvent ev in PlayingAnim.events){ //trigger events, once when their frame begins
				if(newFrame && ev.frame==PlayingAnim.frame && ev.func!=string.Empty)
				if(ev.obj)
				ev.obj.SendMessage(ev.func);
				else
				SendMessage(ev.func);
			}
		
		
		
		// Past the end of frames, the last assigned texture stays.
		if(PlayingAnim.frame < PlayingAnim.frames.Length)
		mesh.material.mainTexture=PlayingAnim.frames[PlayingAnim.frame];
	}
	
	
	public virtual void Stop () {
		
		PlayingAnim.time=0;		
		isPlaying=false;
		PlayingAnim.frame=0;
	}
	
	/// <summary>
	/// Unknown names leave the current animation unchanged; setting lastFrame to -1 lets events on
	/// frame 0 fire.
	/// </summary>
	public virtual void Play (string animName) {
		foreach(Anim anim in animations){
			if(anim.name==animName){
				PlayingAnim=anim;
				nextAnim=null;
				isPlaying=true;
			PlayingAnim.time=0;
				lastFrame=-1;
				return;
			}
		}
	}
	/// <summary>
	/// The queued animation plays when the current non-looping one ends; Play clears it.
	/// </summary>
	public virtual void NextPlay (string animName) {
		foreach(Anim anim in animations){
			if(anim.name==animName){
				nextAnim=anim;
				return;
			}
		}
	}
	
}
