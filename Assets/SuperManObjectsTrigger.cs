/*
 * Slides the obstacle backwards along its own forward axis once the player comes within
 * minDisToMove. When the player touches it while super or flying, it turns its child box colliders
 * into triggers, plays DestroyAnim and disables its own collider. FixedUpdate starts and drives
 * the motion, and OnTriggerStay calls DestroyItem, which sets done so that later contacts are
 * ignored.
 */
using System;

[Serializable()]
public class SuperManObjectsTrigger:UnityEngine.MonoBehaviour
{
	public bool isTrigger;
	public bool moving;
	public float speed;
	private bool done;
	public float minDisToMove;
	private UnityEngine.Transform MyTrans;
	private UnityEngine.Transform Player;
	public SuperManObjectsTrigger()
	{
		this.speed=2;
	}
	public virtual void Start()
	{
		this.Player=GameManager.p.Player.transform;
		this.MyTrans=this.transform;
	}
	public virtual void Move()
	{
		this.moving=true;
	}
	public virtual void FixedUpdate()
	{
		if(this.moving&&GameManager.p.ctrlMode!=CtrlMode.die&&this.rigidbody)
		{
			this.rigidbody.MovePosition(this.transform.position-(this.transform.forward*this.speed*UnityEngine.Time.deltaTime));
		}
		// A minDisToMove of zero switches off the distance check; otherwise movement starts once
		// the distance is strictly below it, and nothing here sets moving back to false.
		if(this.minDisToMove!=0&&UnityEngine.Vector3.Distance(this.MyTrans.position,this.Player.position)<this.minDisToMove&&!this.moving)
		{
			this.Move();
		}
	}
	public virtual void goTrigger(bool b)
	{
		foreach(UnityEngine.BoxCollider box in this.GetComponentsInChildren(typeof(UnityEngine.BoxCollider)))
		{
			box.isTrigger=b;
		}
	}
	public virtual void OnTriggerStay(UnityEngine.Collider other)
	{
		if(this.done)
		{
			return;
		}
		try
		{
			if(GameManager.p.isSuper||GameManager.p.ctrlMode==CtrlMode.fly)
			{
				if(other.gameObject.tag=="Player")
				{
					this.DestroyItem(this.gameObject);
				}
			}
		}
		catch(System.Exception exception)
		{
			System.Log.Logger.ErrorLog(exception.ToString());
		}
	}
	public virtual void DestroyItem(UnityEngine.GameObject g)
	{
		this.done=true;
		// Only a DestroyAnim already under way returns early; any other animation playing on the
		// obstacle is cut off by DestroyAnim.
		if(g.animation.IsPlaying("DestroyAnim"))
		{
			return;
		}
		this.goTrigger(true);
		g.animation.Play("DestroyAnim");
		this.collider.enabled=false;
	}
}
