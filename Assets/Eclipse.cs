using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Eclipse : MonoBehaviour {
	private string clipboard = "paste";


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnGUI(){
		if(GUI.Button(new Rect(100, 100, 100, 100), "launch")){

		}

		if(GUI.Button(new Rect(0, 100, 100, 100), clipboard)){
		}
	}

	public static void Share(string URL) {

	}

	public static string Paste() {

		string text="";

		return text;

	}
}
