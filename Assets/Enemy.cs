/*
 * Each frame sets this object Distance units behind the player, with the player's rotation, unless
 * GameManager.p or its Player is missing.
 */
using UnityEngine;

[System.Serializable]
public class Enemy : MonoBehaviour {
	public float Distance;

	public void SetDistance(float d){
		Distance=d;
	}

	public void Update(){
		if(GameManager.p==null || !GameManager.p.Player)return;
		Transform t=GameManager.p.Player.transform;
		transform.position=t.position-t.forward*Distance;
		transform.rotation=t.rotation;
	}
}
