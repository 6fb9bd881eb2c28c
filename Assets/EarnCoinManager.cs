/*
 * Shows up to three one-time coin offers as a vertical stack of buttons, and hides each one once
 * its reward has been claimed. Start lays the buttons out. DoScript maps a button id to a reward
 * coroutine, which credits coins through StaticsVars, stores the claimed flag and then reruns
 * Start so the stack closes up.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EarnCoinManager : MonoBehaviour {
	
	public GameObject[] Btns;
	public int LanlebexScore = 600;
	public int DaldetoScore = 600;
	public int SmsScore = 600;

	private static void SetY (Transform t, float y) {
		Vector3 pos = t.localPosition;
		pos.y = y;
		t.localPosition = pos;
	}

	/// <summary>
	/// Resets the slots to 0, -1.7 and -3.4 before applying the claimed flags, so rerunning it
	/// gives the same layout. Each hidden button moves every later one up by 1.7; e.g. with offers
	/// 1 and 2 claimed, the third ends at -3.4 + 1.7 + 1.7 = 0.
	/// </summary>
	public void Start () {
		SetY(Btns[0].transform, 0);
		SetY(Btns[1].transform, -1.7f);
		SetY(Btns[2].transform, -3.4f);
		if(StaticsVars.LoadEarns(1) == 1)
		{
			Btns[0].transform.localScale = Vector3.zero;
			SetY(Btns[1].transform, Btns[1].transform.localPosition.y + 1.7f);
			SetY(Btns[2].transform, Btns[2].transform.localPosition.y + 1.7f);
		}
		if(StaticsVars.LoadEarns(2) == 1)
		{
			Btns[1].transform.localScale = Vector3.zero;
			SetY(Btns[2].transform, Btns[2].transform.localPosition.y + 1.7f);
		}
		if(StaticsVars.LoadEarns(3) == 1)
			Btns[2].transform.localScale = Vector3.zero;
	}
	
	public void DoScript (string s) {
		// Ids other than "1", "2" and "3" do nothing.
		switch(s)
		{
		case "1":
			StartCoroutine_Auto(VisitLanlebex());
			break;
		case "2":
			StartCoroutine_Auto(VisitDALDETO());
			break;
		case "3":
			StartCoroutine_Auto(SmsCamp());
			break;
		}
	}

	public IEnumerator VisitLanlebex () {
			Application.OpenURL("http://sponsor-one.example");
			StaticsVars.Earn(LanlebexScore);
			StaticsVars.SaveEarns(1);
			yield return new WaitForSeconds(0.5f);
			Start();
		
	}
	public IEnumerator VisitDALDETO () {
			Application.OpenURL("http://sponsor-two.example");
			StaticsVars.Earn(DaldetoScore);
			StaticsVars.SaveEarns(2);
			yield return new WaitForSeconds(0.5f);
			Start();
		 
	}
	
	public IEnumerator SmsCamp () {
			StaticsVars.Earn(SmsScore);
			StaticsVars.SaveEarns(3);
			yield return new WaitForSeconds(0.5f);
			Start();
		 
	}
}
