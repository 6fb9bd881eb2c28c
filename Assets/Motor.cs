/*
 * Drives a lane-based runner character along a waypoint path, with a speed that grows with
 * distance travelled. Each physics step, MoveMe adds a sideways offset for the current lane and
 * vertical motion for the active control mode. FixedUpdate then pushes distance, score, ground
 * height and power-up flags into GameManager. Each frame, Update counts down the power-up timers
 * and turns swipes or keys into lane changes, jumps and charkh, then AnimDetermine picks a state
 * that AnimProcess plays for the current mode. SetCtrlMode switches modes and sets the matching
 * countdown, and Timers returns to normal once that countdown reaches zero. InitPlayerMesh, called
 * from Start, finds the mesh, kaleske and Ghali objects that the movement and animation methods
 * rely on.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Motor : MonoBehaviour {
	/// <summary>
	/// When false, Update skips input and FixedUpdate stops advancing distance and speed;
	/// MoveMeNormal, MoveMeFly, MoveMeExtraJump and MoveMeKaleske also return early, but MoveMeDie
	/// keeps moving the body.
	/// </summary>
	public bool Running = true;
	
	public bool isSuper;
	
	//Speed
	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	public float extraJumpGravity = 10;
	
	//Line
	public float TiltSence = 1;
	/// <summary>
	/// Target lane, kept in -1..1 by Inputs; Line+1 (0..2) is the index handed to MissionManager.
	/// </summary>
	public int Line;
	/// <summary>
	/// Lane held before the most recent change, so GoToOldLine can undo one step.
	/// </summary>
	public int OldLine;
	/// <summary>
	/// Smoothed lane that FixedUpdate eases toward Line; this value, not Line, sets the body's
	/// sideways offset and the camera target, and decides left/right animations.
	/// </summary>
	public float LerpedLine;
	/// <summary>
	/// World units between neighbouring lanes; the offset is LerpedLine times this, so lane 1 sits
	/// 3 units to the side of the path point.
	/// </summary>
	public float LineDistance = 3;
	public Vector3 TargetPos;
	
	/// <summary>
	/// Power-up countdowns: a setter stores a negative duration, Timers adds elapsed time up to
	/// zero, and a value of zero or above means the power-up is off.
	/// </summary>
	public Protection.Safefloat flyTime = new Protection.Safefloat(0);
	public Protection.Safefloat extraTime = new Protection.Safefloat(0);
	public Protection.Safefloat kaleskeTime = new Protection.Safefloat(0);
	public Protection.Safefloat superTime = new Protection.Safefloat(0);
	
	public AnimationCurve ExtraJumpCurve;
	
	/// <summary>
	/// Meters is distance scaled by MissionManager's multiplier and becomes the score; MetersNoM
	/// sums speed times step time and only drives speed growth.
	/// </summary>
	float Meters;
	float MetersNoM;

	private Vector3 TiltVector;
	
	//private
	Vector3 moveDirection = Vector3.zero;
	CharacterController ctrl;
	Transform MyTrans;
	Vector2 MDownPos;
	Transform CamTarget;
	GameObject mesh;
	GameObject kaleske;
	Transform kaleskePos;
	GameObject Ghali;
	ParticleEmitter particle;
	ParticleEmitter superParticle;
	
	public Nav MyNav;
	public CharacterState AnimState;
	public CtrlMode ctrlMode;
	public Transform temp;
	
	/// <summary>
	/// Set when a touch begins and cleared once a swipe is acted on, so a single touch yields at
	/// most one action.
	/// </summary>
	bool Drag;
	/// <summary>
	/// Seconds left in the current charkh; zero or below means not in charkh.
	/// </summary>
	float CharkhingTime;
	/// <summary>
	/// Position at the end of the previous physics step, taken after MoveMe so MoveMeKaleske can
	/// measure this step's displacement.
	/// </summary>
	Vector3 OldPos;
	float DieAnimTime;
	/// <summary>
	/// Jump pressed in the air outside fly mode, replayed by MoveMeNormal or MoveMeExtraJump on the
	/// next grounded step.
	/// </summary>
	bool CashedJumped;
	
	public float ExtraTimeScale;

	public float TimeScale = 1;
	
	public AudioClip JumpSound;
	
	public virtual IEnumerator Start(){
		ctrl  = (CharacterController)GetComponent(typeof(CharacterController));
		particle = (ParticleEmitter)transform.Find("Particle").GetComponent(typeof(ParticleEmitter));
		superParticle = (ParticleEmitter)transform.Find("SuperParticle").GetComponent(typeof(ParticleEmitter));
		
		MyTrans = transform;
		MyNav = new Nav();
		MyNav.position = MyTrans.position;
		
		CamTarget = transform.Find("CamTarget");

		InitPlayerMesh();
		
		// Waits until 1.4 s before the greeting clip ends, then switches to the look clip, but
		// only if the game is still in the ready state.
		yield return new WaitForSeconds(mesh.animation["Hello"].length-1.4f);
		
		if(GameManager.p.GMode == GameMode.ready) mesh.animation.CrossFade("look");
		
		GameManager.p.StartP = transform.position;
		
		// Seeds lastPos so the first running FixedUpdate measures displacement from the start
		// position.
		lastPos = transform.position;


	}
	
	public virtual void InitPlayerMesh(){
		mesh = transform.Find("Player/Model").gameObject;
		mesh.animation["Run"].speed 		= 1.6f;
		mesh.animation["Jump"].speed 		= 1;
		mesh.animation["Tiger"].speed 		= 1.3f;
		mesh.animation["Right"].speed 		= 1.3f;
		mesh.animation["Left"].speed 		= 1.3f;
		mesh.animation["GhaliIdle"].speed 	= 3;
		mesh.animation["GhaliLeft"].speed 	= 4;
		mesh.animation["GhaliRight"].speed 	= 4;

		kaleske = transform.Find("Player/kaleske/kaleske").gameObject;
		kaleske.animation["KalaskeLeft"].speed = 6;
		kaleske.animation["KalaskeRight"].speed = 6;
		
		Ghali = transform.Find("Player/Ghali").gameObject;
		Ghali.animation["Idle"].speed 		= 5;
		Ghali.animation["Right"].speed 		= 5;
		Ghali.animation["Left"].speed 		= 5;
		
		Ghali.SetActiveRecursively(false);
		
		extraJumpShoes = GameObject.FindGameObjectsWithTag("Shoe");
		kaleskePos = transform.Find("Player/KaleskePos");
		
		ShowExtraJumpShoes(false);
	}
	
	public virtual void Update () {
		Timers();
		
		// A time scale of 0 means paused, so input and the run clock are skipped; timers and
		// animation still update.
		if(Running && Time.timeScale > 0){
			Inputs();
			GameManager.p.time += Time.deltaTime;
		}
		
		AnimDetermine();
		AnimProcess();

		GameManager.p.ctrlMode = ctrlMode;

	}

	
	public virtual void FixedUpdate () {
		// Closes a fraction 8*dt of the gap each step; with a 0.02 s step that is 16%, so a change
		// from 0 to 1 reaches about 0.65 after six steps (1 - 0.84^6).
		LerpedLine = Mathf.Lerp(LerpedLine,Line,Time.deltaTime*8);

		MoveMe();
		
		// Must follow MoveMe: MoveMeKaleske compares the new position with the value stored here
		// on the previous step.
		OldPos = MyTrans.position;
		
		if(Running){

			velosity = transform.position - lastPos;
			forwardVelosity = Vector3.Dot(transform.forward, velosity);
			// distance is lowered by each step's displacement along the facing direction, so
			// sideways movement does not count.
			distance -= forwardVelosity;
			
			lastPos = transform.position;

			Meters =  distance * MissionManager.p.Multiply;
			MetersNoM += speed * Time.deltaTime;
			
			MissionManager.p.AddTrip(Line+1 , speed * Time.deltaTime);
			
			// Grows with score: at 10000 meters TimeScale is 1 + 10000/20000 = 1.5.
			TimeScale = 1 + Meters/20000;
			
			// Base 23 plus one unit per 200 of MetersNoM; at 5000 the result is 48, and the clamp
			// holds it there.
			speed = 23 + MetersNoM / 200;
			speed = Mathf.Clamp(speed, 0, 48);
		}
		
		// Fly mode runs the whole game clock 1.8 times faster; every other mode resets it to 1
		// each step.
		if(ctrlMode == CtrlMode.fly) {
			Time.timeScale = 1.8f;
		}else{
			Time.timeScale = 1;
		}

		// A zero distance is not pushed, so GameManager keeps its last nonzero value.
		if(distance != 0) GameManager.p.distance = distance;
		GameManager.p.EndP = transform.position;
		GameManager.p.Score = (int) Meters;

		GameManager.p.isSuper = isSuper;
		
		CtrlSuperMan();
	}

	float forwardVelosity;
	Vector3 lastPos;
	Vector3 velosity;

	public float distance ;
	
	public virtual void Timers(){
		if( flyTime.Get() < 0 ) flyTime.Set(flyTime.Get() + Time.deltaTime);
		if( extraTime.Get() < 0 ) extraTime.Set(extraTime.Get() + Time.deltaTime);
		if( kaleskeTime.Get() < 0) kaleskeTime.Set(kaleskeTime.Get() + Time.deltaTime);
		if( superTime.Get() < 0) superTime.Set(superTime.Get() + Time.deltaTime);

		if( CharkhingTime > 0 ) CharkhingTime -= Time.deltaTime;

		//Bar
		GameManager.p.FlyBarVal = flyTime.Get() / -(18+ShopManager.p.MyItems[0].Level*8);
		GameManager.p.ExtraBarVal = extraTime.Get() / -(20+ShopManager.p.MyItems[2].Level*8);
		GameManager.p.kaleskeVar = kaleskeTime.Get() / -(20f);
		//Reset
		//extra
		if(extraTime.Get() >= 0 && kaleskeTime.Get() >= 0) if(ctrlMode == CtrlMode.extraJump || ctrlMode == CtrlMode.kaleske) ctrlMode = CtrlMode.normal;
		//fly
		if(flyTime.Get() >= 0) if(ctrlMode == CtrlMode.fly) SetCtrlMode(CtrlMode.normal);
		//super
		if(superTime.Get() >= 0) if(isSuper)	isSuper = false;
	}
	
	public virtual void GoToOldLine(){
		Line = OldLine;
	}
	
	//Contorl 
	public virtual void Inputs(){
		// Desktop editors and players use keys; every other platform reads touches.
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) PCInput();
		else MobileInput();
		// Clamping after input means an extra press at an edge lane is lost, though OldLine has
		// already been overwritten.
		Line = Mathf.Clamp(Line ,-1 ,1);
	}	
	
	public virtual void MobileInput(){
		if(Input.touchCount == 0) return;

		if(Input.GetTouch(0).phase == TouchPhase.Began){
			MDownPos = Input.GetTouch(0).position;
			Drag = true;
		}
		if(Input.GetTouch(0).phase == TouchPhase.Moved){
			Vector2 TouchVec = Input.GetTouch(0).deltaPosition;
			
			// Only a move of at least 6 pixels in one frame counts, and only the first such move
			// per touch.
			if(TouchVec.magnitude >= 6 && Drag){		
				// A purely horizontal delta divides by zero, which gives an infinite slope, so it
				// still counts as a lane swipe.
				float SlopeMag =  TouchVec.x / TouchVec.y;
				Drag = false;
				if(Mathf.Abs(SlopeMag) > 1){		
					if(TouchVec.x > 0) {
						OldLine = Line;
						Line ++;
					}
					if(TouchVec.x < 0) {
						OldLine = Line;
						Line --;
					}
				}else{
					if(TouchVec.y > 0) 	Jump();
					if(TouchVec.y < 0) 	charkh();
				}
			}
		}
	}
	
	public virtual void PCInput(){
		//Jump
		if(Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.UpArrow))	Jump();
		
		//Charkhesh
		if(Input.GetKeyDown("f") || Input.GetKeyDown(KeyCode.DownArrow))	charkh ();
		
		//Line control
		if(Input.GetKeyDown(KeyCode.LeftArrow)) {
			OldLine = Line;
			Line --;
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)) {
			OldLine = Line;
			Line ++;
		}
	}

	public virtual void Jump(){
		// Only a grounded jump plays sound, ends charkh and sets upward velocity; in the air the
		// press is cached instead.
		if(ctrl.isGrounded){
			if(GameManager.p.Sound)audio.PlayOneShot(JumpSound,0.3f);
			CancelCharkh();
			mesh.animation.Rewind("Jump");
			
			if(ctrlMode == CtrlMode.kaleske) {
				// Kaleske gets a fixed boost of 2.1 over jumpSpeed, 10.1 with the default 8.
				moveDirection.y = jumpSpeed+2.1f;
			}else{
				moveDirection.y = jumpSpeed;
				if(ctrlMode == CtrlMode.extraJump){
					// Doubles the launch speed and restarts ExtraJumpCurve from time 0, which
					// MoveMeExtraJump uses to shape the arc.
					moveDirection.y *= 2;
					extraJumpGravity = 0;
				}
			}
			MissionManager.p.AddJump(Line+1);
		}else{
			if(ctrlMode != CtrlMode.fly) CashedJumped = true;
		}
	}
	
	public virtual void charkh(){
		// Only normal and extra-jump modes allow charkh; other modes ignore the input.
		if(ctrlMode == CtrlMode.normal || ctrlMode == CtrlMode.extraJump){
			// Shrinking the controller to 0.5 and lowering the mesh to 0.4 is the state the
			// MoveMe* methods check (height == 0.5) before restoring it.
			ctrl.height = 0.5f;
			Vector3 v = mesh.transform.localPosition;
			v.y = 0.4f;
			mesh.transform.localPosition = v;
			
			
			// After 0.8 s, MoveMeNormal or MoveMeExtraJump sees the timer expired and restores
			// full height.
			CharkhingTime = 0.8f;
			
			GameManager.p.Charkhing = true;
			MissionManager.p.AddCrowling(Line+1);
		}
	}

	public virtual void CancelCharkh(){
		// -1 keeps AnimDetermine out of the charkh state at once, and restoring height to 2 stops
		// the restore check from firing again.
		CharkhingTime = -1;
		ctrl.height = 2;
		Vector3 v = mesh.transform.localPosition;
		v.y = 0;
		mesh.transform.localPosition = v;
		GameManager.p.Charkhing = false;
	}
	
	//Move control
	public virtual void MoveMe(){
		switch (ctrlMode){
			case CtrlMode.normal:
				MoveMeNormal();
				break;
			case CtrlMode.fly:
				MoveMeFly();
				break;
			case CtrlMode.extraJump:
				MoveMeExtraJump();
				break;
			case CtrlMode.kaleske:
				MoveMeKaleske();
				break;
			case CtrlMode.die :
				MoveMeDie();
				break;
			}
	}
	
	
	public virtual void MoveMeNormal(){

		try{
			if(!Running) return;
		
			ExtraTimeScale = 0;		

			// The waypoint system receives the last path position and speed, and its result
			// replaces MyNav, whose position and direction the body follows.
			MyNav = Waypoint.p.Navigate(MyNav.position , speed);
			temp.position = MyNav.position;
			
			// x and z hold a whole displacement, not a velocity, and are passed to Move without
			// deltaTime, so the body snaps to the path point plus lane offset each step.
			moveDirection.x = MyNav.position.x - MyTrans.position.x;
			moveDirection.z = MyNav.position.z - MyTrans.position.z;
			
			Vector3 angles = MyTrans.eulerAngles;
			// Turns toward the path direction by a fraction 10*dt per step, so corners are
			// smoothed rather than snapped.
			angles.y = Mathf.LerpAngle(MyTrans.eulerAngles.y,Mathf.Atan2(MyNav.direction.x , MyNav.direction.z) * Mathf.Rad2Deg , Time.deltaTime*10);
			MyTrans.eulerAngles = angles;
			
			// Up crossed with forward gives the character's right, so a positive LerpedLine shifts
			// right.
			TiltVector = Vector3.Cross(Vector3.up , transform.forward);
			moveDirection += TiltVector * LerpedLine * LineDistance;
			
			Vector3 camPos = CamTarget.localPosition;
			// The camera target moves the opposite way by a quarter of the offset: -0.75 at lane
			// 1.
			camPos.x = -LerpedLine * LineDistance / 4;
			CamTarget.localPosition = camPos;
			
			// y is a true velocity: gravity accumulates here and Move receives it scaled by
			// deltaTime.
			moveDirection.y -= gravity * Time.deltaTime;
			
			ctrl.Move(new Vector3(moveDirection.x , moveDirection.y * Time.deltaTime , moveDirection.z) );
			
			if(ctrl.isGrounded){
				// A fixed downward velocity while grounded keeps the controller pressed onto
				// slopes and steps.
				moveDirection.y = -10;
				GameManager.p.PlayerGround  = MyTrans.position.y ;
				// While in charkh the body sits 0.5 lower, so the reported ground is raised to
				// match.
				if( CharkhingTime > 0 ) GameManager.p.PlayerGround += 0.5f;
				
				if(CashedJumped) {
					CashedJumped = false;
					Jump();
				}
			}else{
				RaycastHit hit;
				// In the air, ground is the surface within 3 units below plus 1; if nothing is
				// hit, the previous value stays.
				if(Physics.Raycast(transform.position,-Vector3.up,out hit,3)) GameManager.p.PlayerGround = hit.point.y + 1;
			}
			// Restoring height also lifts the body by 0.5 so the taller controller does not start
			// inside the floor.
			if(CharkhingTime <= 0 && ctrl.height == 0.5f) {
				CancelCharkh();
				Vector3 pos = MyTrans.position;
				pos.y += 0.5f;
				MyTrans.position = pos;
			}
			
		}catch(Exception e){
			System.Log.Logger.ErrorLog(e.ToString());
		}
	}
	
	public virtual void MoveMeFly(){
		ExtraTimeScale = 0.8f;
		kaleskeTime.Set(0);
		if(!Running) return;
			
		// Velocity proportional to the gap, so the body eases toward FlyH and slows as it nears
		// it.
		moveDirection.y = (FlyH - MyTrans.position.y)*1;
			
		MyNav = Waypoint.p.Navigate(MyNav.position , speed);
		temp.position = MyNav.position;
			
		moveDirection.x = MyNav.position.x - MyTrans.position.x;
		moveDirection.z = MyNav.position.z - MyTrans.position.z;
			
		Vector3 angles = MyTrans.eulerAngles;
		angles.y = Mathf.LerpAngle(MyTrans.eulerAngles.y,Mathf.Atan2(MyNav.direction.x , MyNav.direction.z) * Mathf.Rad2Deg , Time.deltaTime*10);
		MyTrans.eulerAngles = angles;
			
		TiltVector = Vector3.Cross(Vector3.up , transform.forward);
		moveDirection += TiltVector * LerpedLine * LineDistance;
			
		Vector3 camPos = CamTarget.localPosition;
		// A smaller divisor than on foot gives a wider camera shift: about -1.11 at lane 1.
		camPos.x = -LerpedLine * LineDistance / 2.7f;
		CamTarget.localPosition = camPos;
			
		// Charkh does not persist in fly mode: any shrunk controller is restored at once.
		if(ctrl.height == 0.5f) {
			CancelCharkh();
			Vector3 pos = MyTrans.position;
			pos.y += 0.5f;
			MyTrans.position = pos;
		}
			
		ctrl.Move(new Vector3(moveDirection.x , moveDirection.y * Time.deltaTime , moveDirection.z));
	}
	
	public virtual void MoveMeExtraJump(){
		if(!Running) return;
			
		ExtraTimeScale = 0;
		
		MyNav = Waypoint.p.Navigate(MyNav.position , speed);
		temp.position = MyNav.position;
		
		moveDirection.x = MyNav.position.x - MyTrans.position.x;
		moveDirection.z = MyNav.position.z - MyTrans.position.z;
		
		Vector3 angles = MyTrans.eulerAngles;
		angles.y = Mathf.LerpAngle(MyTrans.eulerAngles.y,Mathf.Atan2(MyNav.direction.x , MyNav.direction.z) * Mathf.Rad2Deg , Time.deltaTime*10);
		MyTrans.eulerAngles = angles;
		
		TiltVector = Vector3.Cross(Vector3.up , transform.forward);
		moveDirection += TiltVector * LerpedLine * LineDistance;
			
		Vector3 camPos = CamTarget.localPosition;
		camPos.x = -LerpedLine * LineDistance / 4;
		CamTarget.localPosition = camPos;
		
		// Curve time runs from 0 (set by Jump) to 1 over one second, then holds the curve's end
		// value.
		extraJumpGravity += Time.deltaTime;
		if(extraJumpGravity > 1) extraJumpGravity = 1;
		// Vertical speed comes straight from the curve, replacing gravity; at a curve value of 1
		// it is 8 * 2.5 = 20.
		moveDirection.y = ExtraJumpCurve.Evaluate(extraJumpGravity) * jumpSpeed  * 2.5f;
		
		
		ctrl.Move(new Vector3(moveDirection.x , moveDirection.y * Time.deltaTime , moveDirection.z));
		
		if(ctrl.isGrounded){
			moveDirection.y = -10;
			GameManager.p.PlayerGround  = MyTrans.position.y ;
			if( CharkhingTime > 0 ) GameManager.p.PlayerGround += 0.5f;
			if(CashedJumped) {
				CashedJumped = false;
				Jump();
			}
		}
		
		if(CharkhingTime <= 0 && ctrl.height == 0.5f) {
			CancelCharkh();
			Vector3 pos = MyTrans.position;
			pos.y += 0.5f;
			MyTrans.position = pos;
		}
	}
	
	
	public virtual void MoveMeKaleske(){
		ExtraTimeScale = 0.3f;
		if(!Running) return;
		
		MyNav = Waypoint.p.Navigate(MyNav.position , speed);
		temp.position = MyNav.position;
		
		moveDirection.x = MyNav.position.x - MyTrans.position.x;
		moveDirection.z = MyNav.position.z - MyTrans.position.z;
		
		Vector3 angles = MyTrans.eulerAngles;
		angles.y = Mathf.LerpAngle(MyTrans.eulerAngles.y,Mathf.Atan2(MyNav.direction.x , MyNav.direction.z) * Mathf.Rad2Deg , Time.deltaTime*10);
		MyTrans.eulerAngles = angles;
		
		TiltVector = Vector3.Cross(Vector3.up , transform.forward);
		moveDirection += TiltVector * LerpedLine * LineDistance;
		
		Vector3 camPos = CamTarget.localPosition;
		camPos.x = -LerpedLine * LineDistance / 2.7f;
		CamTarget.localPosition = camPos;
		
		moveDirection.y -= gravity * Time.deltaTime;
		
		var move = new Vector3(moveDirection.x , moveDirection.y * Time.deltaTime , moveDirection.z);
		ctrl.Move(move);
		
		// Turns the kaleske toward this step's travel direction; OldPos still holds the previous
		// step's end here.
		kaleske.transform.parent.rotation = Quaternion.Lerp(kaleske.transform.parent.rotation , Quaternion.LookRotation(MyTrans.position - OldPos) , Time.deltaTime * 5);
		
		if(ctrl.isGrounded){
			moveDirection.y = -10;
			GameManager.p.PlayerGround  = MyTrans.position.y ;
			if(CharkhingTime > 0) GameManager.p.PlayerGround += 0.5f;
		}else{
			RaycastHit hit;
			// Unlike on foot, this ground probe has no length limit.
			if(Physics.Raycast(transform.position,-Vector3.up,out hit)) GameManager.p.PlayerGround = hit.point.y + 1;	
		}
		
		if(ctrl.height == 0.5f) {
			CancelCharkh();
			Vector3 pos = MyTrans.position;
			pos.y += 0.5f;
			MyTrans.position = pos;
		}
	}
	
	public virtual void MoveSuperMan()=>MoveMeNormal();
	
	public virtual void MoveMeDie(){
		DieAnimTime += Time.deltaTime;
		moveDirection.x = 0;
		moveDirection.z = 0;
		// After 0.2 s the upward push from SetDie gives way to a fall at 30 units per second
		// squared.
		if(DieAnimTime > 0.2f) moveDirection.y -= 30*Time.deltaTime;
		
		if(ctrl.height == 0.5f) {
			CancelCharkh();
			Vector3 pos = MyTrans.position;
			pos.y += 0.5f;
			MyTrans.position = pos;
		}
		
		ctrl.Move(new Vector3(moveDirection.x , moveDirection.y * Time.deltaTime , moveDirection.z));
		
		RaycastHit hit;
		// The ground reported while dying is only 0.1 above the hit point.
		if(Physics.Raycast(transform.position,-Vector3.up,out hit,3)) GameManager.p.PlayerGround = hit.point.y + 0.1f;	
	}
	
	
	//Anim Control
	public virtual void AnimDetermine(){
		// An active charkh overrides every other state, whatever the mode.
		if(CharkhingTime > 0){
			AnimState = CharacterState.charkh;
		}else{
			if(ctrlMode == CtrlMode.normal || ctrlMode == CtrlMode.extraJump) if( ctrl.isGrounded ){
				AnimState = CharacterState.run;
				// LerpedLine still above Line means the body is sliding left: switching from lane
				// 0 to -1 gives a gap of 1 > 0.35, so the left clip plays.
				if(LerpedLine - Line > 0.35f) AnimState = CharacterState.left;
				if(LerpedLine - Line < -0.35f) AnimState = CharacterState.right;
			}else{
				AnimState = CharacterState.jump;
			}
			
			// Kaleske uses a smaller 0.2 threshold, so its turn clips last for more of the slide.
			if(ctrlMode == CtrlMode.kaleske) if(  ctrl.isGrounded ){
				AnimState = CharacterState.run;
				if(LerpedLine - Line > 0.2f) AnimState = CharacterState.left;
				if(LerpedLine - Line < -0.2f) AnimState = CharacterState.right;
			}else{
				AnimState = CharacterState.jump;
			}
			
			// Fly has no jump state and never checks grounding.
			if(ctrlMode == CtrlMode.fly) {
				AnimState = CharacterState.run;
				if(LerpedLine - Line > 0.25f) AnimState = CharacterState.left;
				if(LerpedLine - Line < -0.25f) AnimState = CharacterState.right;
			}
		}
	}
	
	public virtual void AnimProcess(){
		switch (ctrlMode){
			case CtrlMode.normal :
				AnimProcessNormal();
				break;
			case CtrlMode.fly :
				AnimProcessFly();
				break;
			case CtrlMode.extraJump :
				AnimProcessExtraJump();
				break;
			case CtrlMode.kaleske :
				AnimProcessKaleske();
				break;
			case CtrlMode.die :
				AnimProcessDie();
				break;
		}
	}
	
	public virtual void AnimProcessNormal(){
		
		try{
		
		
		if(!Running) return;
		
		// Coming out of kaleske mode, the vehicle is hidden and the mesh reactivated and
		// re-centred.
		if(kaleske.active) {
			kaleske.SetActiveRecursively(false);
			mesh.SetActiveRecursively(true);
			mesh.transform.localPosition = Vector3.zero;
		}

		if(Ghali.active) Ghali.SetActiveRecursively(false);
		// Clears the 0.65 forward offset left by fly mode.
		Vector3 meshPos = mesh.transform.localPosition;
		meshPos.z = 0;
		mesh.transform.localPosition = meshPos;
		
		ShowExtraJumpShoes(false);
		
		switch(AnimState){
			case CharacterState.run :
				mesh.animation.CrossFade("Run", 0.1f);
				break;
			case CharacterState.left :
				mesh.animation.Play("Left");
				break;
			case CharacterState.right :
				mesh.animation.Play("Right");
				break;
			case CharacterState.jump :
				mesh.animation.CrossFade("Jump");
				break;
			case CharacterState.charkh :
				mesh.animation.CrossFade("Tiger");
				break;
		}
		
		}catch(Exception e){
			System.Log.Logger.ErrorLog(e.ToString());
		}
	}
	
	public virtual void AnimProcessFly(){
		if(kaleske.active) {
			kaleske.SetActiveRecursively(false);
			mesh.SetActiveRecursively(true);
			Vector3 resetPos = mesh.transform.localPosition;
			resetPos.z = 0;
			mesh.transform.localPosition = resetPos;
		}
		
		if(!Ghali.active) Ghali.SetActiveRecursively(true);
		Vector3 meshPos = mesh.transform.localPosition;
		// Shifts the mesh forward while Ghali is shown.
		meshPos.z = 0.65f;
		mesh.transform.localPosition = meshPos;
		
		ShowExtraJumpShoes(false);

		
		switch(AnimState){
			case CharacterState.run :
				mesh.animation.CrossFade("GhaliIdle", 0.25f);
				Ghali.animation.CrossFade("Idle", 0.25f);
				break;
			case CharacterState.left :
				mesh.animation.Play("GhaliLeft");
				Ghali.animation.Play("Left");
				break;
			case CharacterState.right :
				mesh.animation.Play("GhaliRight");
				Ghali.animation.Play("Right");
				break;
		}
	}
	
	public virtual void AnimProcessExtraJump(){
		if(kaleske.active) {
			kaleske.SetActiveRecursively(false);
			mesh.SetActiveRecursively(true);
			mesh.transform.localPosition = Vector3.zero;
		}
		
		if(Ghali.active) Ghali.SetActiveRecursively(false);
		Vector3 meshPos = mesh.transform.localPosition;
		meshPos.z = 0;
		mesh.transform.localPosition = meshPos;
		
		// The shoes are shown on every frame of extra-jump mode; ShowExtraJumpShoes returns early
		// once they already match.
		ShowExtraJumpShoes(true);

		
		switch(AnimState){
			case CharacterState.run :
				mesh.animation.CrossFade("Run", 0.1f);
				break;
			case CharacterState.left :
				mesh.animation.Play("Left");
				break;
			case CharacterState.right :
				mesh.animation.Play("Right");
				break;
			case CharacterState.jump :
				mesh.animation.CrossFade("Jump");
				break;
			case CharacterState.charkh :
				mesh.animation.CrossFade("Tiger");
				break;
		}
	}
	
	
	public virtual void AnimProcessKaleske(){
		if(!kaleske.active)kaleske.SetActiveRecursively(true);
		// The mesh copies the anchor's local position and the vehicle's rotation, then its z is
		// reset to 0.
		mesh.transform.localPosition = kaleskePos.localPosition;
		mesh.transform.rotation = kaleske.transform.rotation;
		
		if(Ghali.active) Ghali.SetActiveRecursively(false);
		Vector3 meshPos = mesh.transform.localPosition;
		meshPos.z = 0;
		mesh.transform.localPosition = meshPos;
		
		ShowExtraJumpShoes(false);

		
		switch(AnimState){
			case CharacterState.run :
				mesh.animation.Play("KalaskeIdle");
				kaleske.animation.CrossFade("KalaskeIdle", 0.2f);
				break;
			case CharacterState.left :
				mesh.animation.Play("KalaskeLeft");
				kaleske.animation.Play("KalaskeRight");
				break;
			case CharacterState.right :
				mesh.animation.Play("KalaskeRight");
				kaleske.animation.Play("KalaskeLeft");
				break;
			case CharacterState.jump :
				// No clip change for jump or charkh in kaleske mode, so the current clip keeps
				// playing.
				break;
			case CharacterState.charkh :
				break;
		}
	}
	
	public GameObject[] extraJumpShoes;
	
	public virtual void AnimProcessSuperMan()=>AnimProcessNormal();
	
	public virtual void AnimProcessDie(){
		mesh.transform.localPosition = Vector3.zero;
		mesh.animation.CrossFade("Die" , 0.1f);
	}
	
	
	public GUIText T;
	
	/// <summary>
	/// Each setter does its own bookkeeping; modes with a countdown zero the others, so only one
	/// power-up timer runs at a time.
	/// </summary>
	public virtual void SetCtrlMode(CtrlMode c){
		switch (c){
			case CtrlMode.normal :
				SetNormal();
				break;
			case CtrlMode.fly :
				SetFly();
				break;
			case CtrlMode.extraJump :
				SetExtraJump();
				break;
			case CtrlMode.kaleske:
				SetKaleske();
				break;
			case CtrlMode.superMan:
				SetSuper();
				break;
			case CtrlMode.die :
				SetDie();
				break;
		}
	}
	
	void SetNormal(){
		ShowExtraJumpShoes(false);
		// Asking for normal during an active flight only zeroes kaleskeTime; the mode changes once
		// flyTime reaches zero.
		if(flyTime.Get() >= 0) ctrlMode = CtrlMode.normal;
		kaleskeTime.Set(0);
	}
	
	float FlyH;
	
	void SetFly(){
		ShowExtraJumpShoes(false);
		kaleskeTime.Set(0);
		extraTime.Set(0);
		// Altitude is fixed only on entering fly, so another fly pickup mid-flight extends time
		// without changing height.
		if(ctrlMode != CtrlMode.fly) FlyH = RoadManager.p.CreateTransform.position.y+12;
		SoundManager.p.PlayFly();
		ctrlMode = CtrlMode.fly;
		// Duration grows 8 s per shop level of item 0: 18 s at level 0, 26 s at level 1.
		flyTime.Set(-(18+ShopManager.p.MyItems[0].Level*8));
		MissionManager.p.AddUseItem00();
	}
	
	void SetExtraJump(){
		ShowExtraJumpShoes(true);
		kaleskeTime.Set(0);
		flyTime.Set(0);
		ctrlMode = CtrlMode.extraJump;
		// Duration grows 8 s per level of item 2, from a base of 20 s.
		extraTime.Set(-(20+ShopManager.p.MyItems[2].Level*8));
	}
	
	void SetKaleske(){
		ShowExtraJumpShoes(false);
		ctrlMode = CtrlMode.kaleske;
		SoundManager.p.PlayKaleske();
		kaleskeTime.Set(-20);
		extraTime.Set(0);
		flyTime.Set(0);
	}
	
	void SetSuper(){
		isSuper = true;
		// Super lasts 10 s and runs alongside any mode, since it only sets a flag.
		superTime.Set(-10);
	}
	
	public virtual void CtrlSuperMan(){
		if(isSuper){
			// Emission is only changed on a state change, avoiding redundant writes each step.
			if(!superParticle.emit) superParticle.emit = true;
		}else{
			if(superParticle.emit) superParticle.emit = false;
		}
	}
	
	void SetDie(){
		ctrlMode = CtrlMode.die;
		Vector3 pos = transform.position;
		pos.y += 1;
		transform.position = pos;
		// A small upward lift and velocity start the death hop that MoveMeDie holds for 0.2 s.
		moveDirection.y = 1;
		kaleskeTime.Set(0);
	}
	
	public virtual void SetRunning(bool b)=>Running = b;
	public virtual void Die()=>SetCtrlMode(CtrlMode.die);
	
	public virtual void GiveMagnet()=>GameManager.p.GiveMagnet();
	
	public virtual void ShowExtraJumpShoes(bool b){
		if(extraJumpShoes.Length == 0) return;
		// The first shoe stands in for all, so the loop runs only when the visibility actually has
		// to change.
		if(extraJumpShoes[0].renderer.enabled == b) return;
		foreach(GameObject i in extraJumpShoes){
			i.renderer.enabled = b;
		}
	}
	
	public virtual void EmmitParticle()=>particle.Emit();
	
	public virtual void SetMinSuperMan(){
		isSuper = true;
		GameManager.p.isSuper = true;
		// A 2 s burst of super that also ends any extra jump.
		superTime.Set(-2);
		extraTime.Set(0);
		SetCtrlMode(CtrlMode.normal);
		EmmitParticle();
	}
	
}
