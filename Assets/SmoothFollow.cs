/*
 * Drives a chase camera by game mode: FixedUpdate does nothing in ready, runs PlayingCam while
 * playing and FinishedCam when finished, and logs exceptions so later frames still run. Each
 * camera method eases the yaw toward the target's yaw and the height toward a mode-chosen value.
 * It then places the camera behind the target along the eased yaw and eases the pitch and field of
 * view. ReadyCam and ReadyCam2 use the same steps but FixedUpdate never calls them.
 */
using UnityEngine;
[System.Serializable]
public class SmoothFollow : MonoBehaviour {

public Transform target=null;

public float distance=10.0F;
public float height = 5.0F;
public float heightDamping = 2.0F;
public float rotationDamping = 3.0F;
public float fov=60.0F;

public float tempfloat=-20.0F;		// for ReadyCam
public float tempH=3.0F;		// for ReadyCam

private Transform MyTrans;

/// <summary>
/// Decays toward zero in FinishedCam and scales the speed of the field-of-view wobble there.
/// </summary>
public float SharkScale=1;

public void Start (){
	// The intro animation plays only when the game does not start automatically, and PlayingCam
	// stops it.
	if (!StaticsVars.autoGameStart)animation.Play();
	MyTrans=transform;
}

public void FixedUpdate (){
	try{
		switch (GameManager.p.GMode) {
		case(GameMode.ready):
				break;
		case(GameMode.playing):
				PlayingCam();
				break;
		case(GameMode.finished):
				FinishedCam();
				break;
		}
	}catch(System.Exception e){
		Debug.LogError(e);
	}
}

public void ReadyCam2(){
	var wantedRotationAngle = target.eulerAngles.y;
	// wantedHeight is an integer zero here, so the camera eases toward world height 0.
	var wantedHeight = 0;
	
	var currentRotationAngle = MyTrans.eulerAngles.y;
	var currentHeight = MyTrans.position.y;
	
	// The lerp factor is damping times deltaTime: with rotationDamping 3 and 0.02 s steps, each
	// step closes 6% of the remaining angle, taking the shorter way around 360.
	currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,wantedRotationAngle,rotationDamping*Time.deltaTime);
	
	currentHeight = Mathf.Lerp(currentHeight,wantedHeight,heightDamping*Time.deltaTime);
	
	var currentRotation = Quaternion.Euler (0,currentRotationAngle,0);
	
	MyTrans.position = target.position;
	// Uses only the eased yaw, so the target's pitch and roll never tilt the offset; the height is
	// overwritten next.
	MyTrans.position -= currentRotation * Vector3.forward * distance;

	Vector3 pos = MyTrans.position;
	pos.y = currentHeight;
	MyTrans.position = pos;
	Vector3 angles = MyTrans.eulerAngles;
	angles.y = currentRotationAngle;
	MyTrans.eulerAngles = angles;
	
	angles = MyTrans.eulerAngles;
	angles.x=Mathf.LerpAngle(angles.x,15,rotationDamping*Time.deltaTime);	
	MyTrans.eulerAngles = angles;
// Eases the field of view toward fov, closing about 4% per step at 0.02 s.
camera.fov=Mathf.Lerp(camera.fov,fov,Time.deltaTime*2);
}

public void ReadyCam(){
	var wantedRotationAngle = target.eulerAngles.y;
	var wantedHeight = 0.0F;
	wantedHeight=tempH;
	
	var currentRotationAngle = MyTrans.eulerAngles.y;
	var currentHeight = MyTrans.position.y;
	
	currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,wantedRotationAngle,rotationDamping*Time.deltaTime);
	
	currentHeight = Mathf.Lerp(currentHeight,wantedHeight,heightDamping*Time.deltaTime);
	
	var currentRotation = Quaternion.Euler (0,currentRotationAngle,0);
	
	MyTrans.position = target.position;
	MyTrans.position -= currentRotation * Vector3.forward * distance;

	Vector3 pos = MyTrans.position;
	pos.y = currentHeight;
	MyTrans.position = pos;
	Vector3 angles = MyTrans.eulerAngles;
	angles.y = currentRotationAngle;
	MyTrans.eulerAngles = angles;
	
	angles = MyTrans.eulerAngles;
	// Eases the pitch toward tempfloat (-20 by default) and leaves the field of view alone.
	angles.x=Mathf.LerpAngle(angles.x,tempfloat,rotationDamping*Time.deltaTime);
	MyTrans.eulerAngles = angles;
}

public void PlayingCam(){

	var wantedRotationAngle = target.eulerAngles.y;
	var wantedHeight = 0.0F;
	// Stops the intro animation once play begins so it no longer drives the camera.
	if (animation.isPlaying) animation.Stop();
	
	// If ctrlMode matches none of the four cases, wantedHeight stays 0 and fov keeps its last
	// value.
	if (GameManager.p.ctrlMode==CtrlMode.normal){
		if (!GameManager.p.Charkhing) {
			wantedHeight = GameManager.p.PlayerGround + height;
		}else {
			// Charkhing lowers the target height by 2.5 units.
			wantedHeight = GameManager.p.PlayerGround + height - 2.5f;
		}
		fov=60;
	}
	
	if (GameManager.p.ctrlMode==CtrlMode.fly){
		// In fly mode the camera's target height is the target's own height.
		wantedHeight = target.position.y;
		fov=70;
	}
	
	if (GameManager.p.ctrlMode==CtrlMode.extraJump){
		// The height follows the target, 4.5 below the normal offset.
		wantedHeight = target.position.y+height-4.5f;
		fov=60;
	}
	
	if (GameManager.p.ctrlMode==CtrlMode.kaleske){
		wantedHeight = GameManager.p.PlayerGround + height-1;
		fov=70;
	}
	
	var currentRotationAngle = MyTrans.eulerAngles.y;
	var currentHeight = MyTrans.position.y;
	
	currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,wantedRotationAngle,rotationDamping*Time.deltaTime);
	
	currentHeight = Mathf.Lerp(currentHeight,wantedHeight,heightDamping*Time.deltaTime);
	
	var currentRotation = Quaternion.Euler (0,currentRotationAngle,0);
	
	MyTrans.position = target.position;
	MyTrans.position -= currentRotation * Vector3.forward * distance;

	Vector3 pos = MyTrans.position;
	pos.y=currentHeight;
	MyTrans.position = pos;
	Vector3 angles = MyTrans.eulerAngles;
	angles.y=currentRotationAngle;
	MyTrans.eulerAngles = angles;
	
	angles = MyTrans.eulerAngles;
	angles.x=Mathf.LerpAngle(angles.x,15,rotationDamping*Time.deltaTime);
	MyTrans.eulerAngles = angles;

camera.fov=Mathf.Lerp(camera.fov,fov,Time.deltaTime*2);
}

public void FinishedCam(){
var wantedRotationAngle = target.eulerAngles.y;
var wantedHeight = 0.0F;

	// A factor of 15 times deltaTime leaves 70% of SharkScale per 0.02 s step.
	SharkScale=Mathf.Lerp(SharkScale,0,Time.deltaTime*15);

	wantedHeight = GameManager.p.PlayerGround + height-2.5f;
	// Fly mode uses a fixed world height of 15.
	if (GameManager.p.ctrlMode==CtrlMode.fly) wantedHeight=15;
	if (GameManager.p.ctrlMode==CtrlMode.kaleske){
		wantedHeight = GameManager.p.PlayerGround + height-1;
		fov=70;
	}	
	var currentRotationAngle = MyTrans.eulerAngles.y;
	var currentHeight = MyTrans.position.y;
	
	currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,wantedRotationAngle,rotationDamping*Time.deltaTime);
	
	currentHeight = Mathf.Lerp(currentHeight,wantedHeight,heightDamping*Time.deltaTime);
	
	var currentRotation = Quaternion.Euler (0,currentRotationAngle,0);
	
	MyTrans.position = target.position;
	// Sits 0.2 units farther back than in play.
	MyTrans.position -= currentRotation * Vector3.forward * (distance+.2F);

	Vector3 pos = MyTrans.position;
	pos.y=currentHeight;
	MyTrans.position = pos;
	Vector3 angles = MyTrans.eulerAngles;
	angles.y=currentRotationAngle;
	MyTrans.eulerAngles = angles;
	
	angles = MyTrans.eulerAngles;
	angles.x=Mathf.LerpAngle(angles.x,15,rotationDamping*Time.deltaTime);
	MyTrans.eulerAngles = angles;
	
	// The field of view is 70 plus a 0 to 10 ping-pong. As SharkScale decays, the product with
	// Time.time falls toward zero, so the wobble settles at 70.
	camera.fov=60+Mathf.PingPong(Time.time*100*SharkScale,10)+10;
}

}
