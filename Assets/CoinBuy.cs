/*
 * Makes a shop entry in a scrolling list pressable: touches go to the Lister two parents up, and a
 * release with no drag in between starts ShopManager's BuyCoin coroutine.
 */
using UnityEngine;
[System.Serializable]
public class CoinBuy : MonoBehaviour {

private bool Dragged=false;
private Lister RootLister;
private Transform MyTrans;
private Vector3 FirstScale;

public string CoinBuyCode="";
public int SendTimes=1;

public void Start (){
	RootLister=transform.parent.parent.GetComponent<Lister>();
	MyTrans=transform;
	FirstScale=MyTrans.localScale;
}

public void TouchDown(Vector2 v){
	RootLister.TouchDown(v);
	// Shrinks to 95% while held; a drag or release restores the saved scale.
	MyTrans.localScale=FirstScale*0.95f;
}
public void TouchDrag(Vector2 v){
	Dragged=true;
	RootLister.TouchDrag(v);
	MyTrans.localScale=FirstScale;
}
public void TouchUp(Vector2 v){
	MyTrans.localScale=FirstScale;
	if (!Dragged) DoScript();
	Dragged=false;
	RootLister.TouchUp(v);
}

public void DoScript (){
	StartCoroutine(ShopManager.p.BuyCoin(CoinBuyCode,SendTimes));
}


}
