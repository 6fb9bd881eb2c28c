/*
 * Checks for a newer app version at startup by posting to UpdateUrl and asks GameManager to show
 * an update window when the server reports a higher number; it also calls the empty virtual Buy
 * hook and, eleven seconds later, the BuyUssd hook.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IntenetCheck : MonoBehaviour 
{
	[System.NonSerialized]
	public static IntenetCheck p;
	public string CheckName = string.Empty;
	public string UpdateUrl = string.Empty;
	public string twice = string.Empty;
	public string once= string.Empty;
	public float MyVersion=1;
	
	public void Awake()
	{
		// Set in Awake so that other scripts can reach the instance through p.
		p=this;
	}
	
	public IEnumerator Start()
	{
		twice+="app.example";
		SettingsCheck();
		StartCoroutine(UpdateCheck());
		
		Buy(0);
		yield return new WaitForSeconds(11);
		BuyUssd(0);
		
	}
	
	public virtual void SettingsCheck()
	{
		
	}
	
	public virtual IEnumerator UpdateCheck()
	{
		string s = string.Empty;
		WWWForm form = new WWWForm();
		form.AddField("Version",1);
		print("startNotification");
		WWW download = new WWW(UpdateUrl,form);
		yield return download;
		print("end");
		// On a network error the check ends silently.
		if (!string.IsNullOrEmpty(download.error))
			yield break;
		 
        Debug.Log(download.text);
		 s=download.text;
		// The reply is split on '#', with a version first and window text second; for example
		// "1.5#msg" with MyVersion 1 shows msg.
		string[] str= s.Split(char.Parse("#"));
		 str[0]=str[0].Trim();
		print(str[0]);
		// The invariant culture makes a '.' decimal parse the same under any device locale.
		if(float.Parse(str[0],System.Globalization.CultureInfo.InvariantCulture)>MyVersion)
		{
			print(str[1]);
			GameManager.p.ShowUpdateWindow(string.Empty,str[1]);
		}
	}
	
	public virtual void Buy(int t)
	{
		 
	
	}
	
	public virtual void BuyUssd(int t)
	{
		
		
	}
}
