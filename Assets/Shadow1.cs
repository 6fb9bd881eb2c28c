/*
 * Works like the faded shadow follower but keeps the Y read at Start, sits 0.1 above it, never
 * fades, and does nothing while target is unset.
 */
using UnityEngine;
[System.Serializable]
public class Shadow1 : MonoBehaviour {

public Transform target=null;
private Transform MyTrans;
private float firstY=0;

public Texture PlayerShadow;
public Texture KaleskeShadow;

/// <summary>
/// 0 means the player texture and 1 the kaleske texture, so the material is only touched on a
/// change.
/// </summary>
private int thisShadow=0;

public void Start () {
	firstY=transform.position.y;
	MyTrans=transform;
}

public void Update () {
	if (!target) return;
	MyTrans.position=target.position;
	
	Vector3 pos=MyTrans.position;
	pos.y=firstY +(0.1F);
	MyTrans.position=pos;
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
