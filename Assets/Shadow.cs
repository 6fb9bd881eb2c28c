/*
 * Keeps a shadow quad under the target at the player's ground height and fades it as the target
 * rises. manageTexture swaps the texture by control mode and, once the game is finished, shifts
 * the shadow half a unit back along the target's forward.
 */
using UnityEngine;
[System.Serializable]
public class Shadow : MonoBehaviour {

public Transform target=null;
private Transform MyTrans;
private float firstY=0;

public Texture PlayerShadow;
public Texture KaleskeShadow;

private int thisShadow=0;

public void Start () {
	firstY=transform.position.y;
	MyTrans=transform;
}

public void Update () {
	firstY=GameManager.p.PlayerGround;
	MyTrans.position=target.position;
	
	Vector3 pos=MyTrans.position;
	pos.y=firstY +(0.03F);
	MyTrans.position=pos;
	// Alpha is 0.6 at ground level and zero at 1.8 units above it, so a target 0.9 units up gives
	// 0.3.
	float LoseAlpha=(0.6F-(target.position.y-firstY)/3);
	var tcolor=renderer.material.color;
	tcolor.a=LoseAlpha;
	renderer.material.color=tcolor;
}

public void manageTexture(){
	if (GameManager.p.ctrlMode==CtrlMode.normal && thisShadow!=0){
		thisShadow=0;
		renderer.material.mainTexture=PlayerShadow;
	}
	if (GameManager.p.ctrlMode==CtrlMode.kaleske && thisShadow!=1){
		thisShadow=1;
		renderer.material.mainTexture=KaleskeShadow;
	}
	if (GameManager.p.GMode==GameMode.finished) MyTrans.position=MyTrans.position-(target.forward/2);
}



}
