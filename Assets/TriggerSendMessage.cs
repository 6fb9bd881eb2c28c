/*
 * When the player enters this trigger, calls the method named Func on Obj, passing Param unless it
 * is empty. Nothing happens without Obj or Func, and a missing receiver is ignored.
 */
using UnityEngine;
[System.Serializable]
public class TriggerSendMessage : MonoBehaviour {

public GameObject Obj;
public string Func="";
public string Param="";

public void Start (){
	
}
public void FixedUpdate (){
	
}

public void OnTriggerEnter (Collider other){
	if (other.tag!=("Player")) return;
	
	DoScript();
}


public void DoScript (){
	if (Obj && Func!="") if (Param=="") Obj.SendMessage(Func,SendMessageOptions.DontRequireReceiver);
												else Obj.SendMessage(Func,Param,SendMessageOptions.DontRequireReceiver);
}


}
