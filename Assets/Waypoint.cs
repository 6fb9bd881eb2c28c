/*
 * Steps movers along Waydots, an ordered list of points, where nextNode is the index being headed
 * for and advances once a mover is within 2 units. Awake makes this the shared Waypoint.p.
 * Navigate moves Speed per second and, once past the last point, calls Die and returns null;
 * Navigate2 moves Speed per call and has no end check.
 */
using UnityEngine;

[System.Serializable]
public class Waypoint : MonoBehaviour 
{	
	[System.NonSerialized]
	public static Waypoint p;
	public System.Collections.Generic.List<Transform> Waydots;
	public int nextNode=1;
		
	public void Awake()
	{
		p=this;
	}
	
	public virtual void Update()
	{
		
	}
	
	public virtual Nav Navigate(Vector3 T,float Speed)//حرکت برای دشمن در ماموریت عادی
	{
		Nav nav = new Nav();
		if(nextNode>Waydots.Count-1)
		{
			Die();
			return null;
		}
		else
		{	
			Vector3 w =Waydots[nextNode].position-T;
			nav.position = T+w.normalized*Speed*Time.deltaTime;
			nav.direction=w.normalized;
		
			if(w.magnitude<2)
				nextNode++;
			
			return nav;
		}
	}
	
	public virtual Nav Navigate2(Vector3 T,float Speed)//حرکت برای بازیکن
	{
		Nav nav = new Nav();
		Vector3 w =Waydots[nextNode].position-T;
		
			nav.position = T+w.normalized*Speed;
			nav.direction=w.normalized;
		
			if(w.magnitude<2)
				nextNode++;

			return nav;
	}
	
	public virtual void SetDots(Transform T)
	{
		Waydots.Clear();
		Component[] t = T.GetComponentsInChildren(typeof(Transform));
		// GetComponentsInChildren lists the root's own Transform first, so starting at 1 keeps
		// only its descendants.
		for(int k =1 ; k<t.Length ; k++)
			Waydots.Add((Transform)t[k]);
	}
	
	public virtual void AddDots(Transform T,bool c)
	{
		Component[] t = T.GetComponentsInChildren(typeof(Transform));
		for(int k =1 ; k<t.Length ; k++)
			Waydots.Add((Transform)t[k]);
		if(c)
			RoadManager.p.CreatePattern();
	}
	public virtual void Die()
	{
		GameManager.p.Player.SendMessage("SetRunning",false);
		
		GameManager.p.SetEnemyNear();
		StartCoroutine(GameManager.p.FinishNoWay());
	}
}
