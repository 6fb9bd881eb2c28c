using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScreenShot : MonoBehaviour {
	
	
	
	// Use this for initialization
	public virtual IEnumerator Start () {
		yield return new WaitForSeconds(1);
	
	print("Captured");
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
