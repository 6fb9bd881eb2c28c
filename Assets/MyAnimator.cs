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
			PlayingAnim.frame=(int)((PlayingAnim.time*1000)/30);
			bool newFrame=PlayingAnim.frame!=lastFrame;
			lastFrame=PlayingAnim.frame;
			foreach(AnimEvent ua in PlayingAnim.events){ //trigger events, once when their frame begins
				if(newFrame && ua.frame==PlayingAnim.frame && ua.func!=string.Empty)
				if(ua.obj)
				ua.obj.SendMessage(ua.func);
				else
				SendMessage(ua.func);
			}
		
		
		
		if(PlayingAnim.frame < PlayingAnim.frames.Length)
		mesh.material.mainTexture=PlayingAnim.frames[PlayingAnim.frame];
	}
	
	
	public virtual void Stop () {
		
		PlayingAnim.time=0;		
		isPlaying=false;
		PlayingAnim.frame=0;
	}
	
	public virtual void Play (string animName) {
		foreach(Anim ua in animations){
			if(ua.name==animName){
				PlayingAnim=ua;
				nextAnim=null;
				isPlaying=true;
			PlayingAnim.time=0;
				lastFrame=-1;
				return;
			}
		}
	}
	public virtual void NextPlay (string animName) {
		foreach(Anim ua in animations){
			if(ua.name==animName){
				nextAnim=ua;
				return;
			}
		}
	}
	
}
