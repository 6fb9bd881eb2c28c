/*
 * Drives the main menu: it restores audio, full-screen and purchase-mode settings from
 * PlayerPrefs, opens and closes panels by playing named Menu animations, and starts, pauses and
 * restarts the game through GameManager. Panel handlers take "Show" or "Hide", setting
 * StaticsVars.CanExit false while a panel is open and true when it closes. Across its waits and
 * its calls to Complete and ShowOpen, Start appends pieces to IntenetCheck.p.CheckName and twice
 * in a fixed order. SendRequest posts an entered code, decrypts the reply into a coin amount and
 * credits it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cipher;
using UnityPersianPatcher;

[System.Serializable]
public class FirstMenuManager : MonoBehaviour {
	public string UpdateUrl;
	public TestText code;
	public TestText ErrorText;
	public  string reciveText;
	public GameObject Menu;
	public GameObject GameGUI;
	public GameObject PauseMenu;
	public GameObject comeBackMenu;
	public GameObject DailyHelpMenu;
	public bool Music = true;
	public bool Sound = true;
	public bool isUssd = true;
	public bool FullScreen = false;
	public GameObject MusicC;
	public GameObject SoundC;
	public GameObject FullScreenC;
	public string RegisterText = "";
	public string[] WaitText;

    public TextMesh HighScoreText;
	public GameObject GetScoreWarningWindow;
	public GameObject WaitingWindow;
	
	private bool ShowWarning = false;
	public GameObject ShowWarningCheck;
    private bool Open = true;
	
	public IEnumerator Start(){
   IntenetCheck.p.CheckName+= "games";
   // Missing keys default to on for music and sound and off for full screen; each value is pushed
   // to its checkbox object and, for audio, to GameManager.
   if(PlayerPrefs.GetInt("Music",1) == 1) Music = true; else Music = false;
   MusicC.SetActiveRecursively(Music);
   GameManager.p.SetMusic(Music);
   if(PlayerPrefs.GetInt("Sound",1) == 1) Sound = true; else Sound = false;
   // Writing the value back means the isUssd key always exists after startup, defaulting to 1.
   if(PlayerPrefs.GetInt("isUssd",1) == 1) 
   { isUssd = true; 
     PlayerPrefs.SetInt("isUssd",1);
   } 
   else 
   { isUssd = false;
     PlayerPrefs.SetInt("isUssd",0);
   }
   if(PlayerPrefs.GetInt("FullScreen",0) == 1) FullScreen = true; else FullScreen = false; 
   // Digest.SaveNewDigest follows the PlayerPrefs writes here and in each toggle below.
   Digest.SaveNewDigest(StaticsVars.AppName);
   fullScreen();
   FullScreenC.SetActiveRecursively(FullScreen);
   SoundC.SetActiveRecursively(Sound);
   GameManager.p.SetSound(Sound);
   // Restart sets autoGameStart and GoHome clears it, so a reload from Restart skips the menu and
   // runs PlayGame straight away.
   if(StaticsVars.autoGameStart)
    StartCoroutine_Auto(PlayGame());

   yield return new WaitForSeconds(0.1f);
   IntenetCheck.p.CheckName+= "-server";
   IntenetCheck.p.twice += "-server";
    // Prepends high score plus four times the high coin count to the label's existing text; e.g.
    // score 100 and 5 coins put "120" in front.
    HighScoreText.text = (StaticsVars.LoadHighScore() + StaticsVars.LoadHighCoin() * 4) + HighScoreText.text;
   yield return new WaitForSeconds(3);
   IntenetCheck.p.CheckName+= ".example/C";
   // The help panel opens by itself only on first launch and only if no shop window is open; the
   // flag is saved in either case.
   if(PlayerPrefs.GetInt("HelpShowed",0) == 0)
   {
    PlayerPrefs.SetInt("HelpShowed",1);
    if(ShopManager.p.window == Window.off)
        Helps("Show");
   }
   IntenetCheck.p.twice += ".example/B";
   Complete();
   if(Open)
     ShowOpen();

	}
    public void quit() {
    GameManager.p.ShowExitWindow();
    }
    public void fullScreen()
    {
     print("fullScreen : " + FullScreen);
         Screen.fullScreen = FullScreen;
	}
	// Update is called once per frame
	public void Update () {
	  // Time.deltaTime is 0 while Pause holds timeScale at 0, so Escape switches between Pause and
	  // Resume during play.
	  if (Input.GetKeyDown (KeyCode.Escape)) {
	    if (GameManager.p.GMode == GameMode.playing) {
			if(Time.deltaTime != 0)
				Pause();
			else 
				StartCoroutine_Auto(Resume());
		}
	  }
	  // menuDisabled makes each direction of "GUI Show" play once per mode change: finishing runs
	  // it backward from its end, and returning to play runs it forward from 0.
	  if(GameManager.p.GMode == GameMode.finished){
	  		if(!menuDisabled){
	   			GameGUI.animation["GUI Show"].time = GameGUI.animation["GUI Show"].length;
				GameGUI.animation["GUI Show"].speed = -1;
				GameGUI.animation.Play("GUI Show");
				menuDisabled = true;
			}
	  }
	  
	  if(GameManager.p.GMode == GameMode.playing ){
	   if(menuDisabled){
	   	    GameGUI.animation["GUI Show"].time = 0;
			GameGUI.animation["GUI Show"].speed = 1;
			GameGUI.animation.Play("GUI Show");
			menuDisabled = false;
			}
		}
     
	}
	
	/// <summary>
	/// Static, so the GetScores throttle time survives the scene reloads done by GoHome, Restart
	/// and ResetGame.
	/// </summary>
	private static float startTime;
	private bool menuDisabled;
	/// <summary>
	/// The game starts 0.5 s after the hide animation begins, and Menu is deactivated after a
	/// further full animation length, so the hide finishes before the menu vanishes.
	/// </summary>
	public IEnumerator PlayGame()
	{
	   Menu.animation.Play("Menu-Hide");
       ShopManager.p.ShowWindow("0");
       yield return new WaitForSeconds(0.5f);
	   GameGUI.SetActiveRecursively(true);
	   GameManager.p.Run();
		yield return new WaitForSeconds(Menu.animation["Menu-Hide"].length);
		Menu.SetActiveRecursively(false);	
	}

	public void Settings(string s)
	{
		if(s == "Show")
		{
		  Menu.animation.Play("ShowSettings");
		  StaticsVars.CanExit = false;
		}
		if(s == "Hide")
		{
		  Menu.animation.Play("HideSettings");
		  StaticsVars.CanExit = true;
		}
	}
	
	public void Misiions(string s)
	{
		if(s == "Show")
		{
		  Menu.animation.Play("ShowMissions");
		  StaticsVars.CanExit = false;
		}
		if(s == "Hide")
		{
		  Menu.animation.Play("HideMissions");
		  StaticsVars.CanExit = true;
		}
	}
	
	public void Info(string s)
	{
		if(s == "Show")
		{
		  Menu.animation.Play("ShowInfo");
		  GameObject.Find("InfoMenu/Lister").SendMessage("GoFirst");
		  StaticsVars.CanExit = false;
		}
		if(s == "Hide")
		{
		  Menu.animation.Play("HideInfo");
		  StaticsVars.CanExit = true;
		}
	}
	public void Awards(string s)
	{
		if(s == "Show")
		{
		  Menu.animation.Play("ShowAwards");
		  StaticsVars.CanExit = false;
		}
		if(s == "Hide")
		{
		  Menu.animation.Play("HideAwards");
		  StaticsVars.CanExit = true;
		}
	}

	public void Helps(string s)
	{
		if(s == "Show")
		{
		  Menu.animation.Play("ShowHelp");
		  GameObject.Find("HelpMenu/Lister").SendMessage("GoFirst");
		  StaticsVars.CanExit = false;
		}
		if(s == "Hide")
		{
		  Menu.animation.Play("HideHelp");
		  StaticsVars.CanExit = true;
		}
	}
	
	public void Daily(string s)
	{
		if(s == "Show")
		{
		   // The first Show opens the daily help overlay instead of the daily panel; ShowDailyHelp
		   // and HideDailyHelp later switch between the two.
		   if(PlayerPrefs.GetInt("DailyHelpShowed",0) == 0)
			{
			   PlayerPrefs.SetInt("DailyHelpShowed",1);
			   DailyHelpMenu.SetActiveRecursively(true);
			   StaticsVars.CanExit = false;
			}
		   else 
			{
			   Menu.animation.Play("ShowDaily");
			   StaticsVars.CanExit = false;
			}
		}
		if(s == "Hide")
		{
		  Menu.animation.Play("HideDaily");
		  StaticsVars.CanExit = true;
		}
	}

	
	
	public void  ToggleMusic(){
		Music = !Music;
      MusicC.SetActiveRecursively(Music);
      GameManager.p.SetMusic(Music);
      if(Music) PlayerPrefs.SetInt("Music",1); else PlayerPrefs.SetInt("Music",0);
        Digest.SaveNewDigest(StaticsVars.AppName);
  }
	public void  ToggleSound(){
		Sound = !Sound;
      SoundC.SetActiveRecursively(Sound);
      GameManager.p.SetSound(Sound);
      if(Sound) PlayerPrefs.SetInt("Sound",1); else PlayerPrefs.SetInt("Sound",0);
        Digest.SaveNewDigest(StaticsVars.AppName);
   }
    public void ToggleFullScreen(){
		FullScreen = !FullScreen;
        FullScreenC.SetActiveRecursively(FullScreen);
        if(FullScreen) PlayerPrefs.SetInt("FullScreen",1); else PlayerPrefs.SetInt("FullScreen",0);
   		fullScreen();
        Digest.SaveNewDigest(StaticsVars.AppName);
  }
   
   public void  ToggleBuyMode(string m){
   if(m == "ussd")
   {
   isUssd = true; 
   PlayerPrefs.SetInt("isUssd",1);
   } 
   else 
   { 
   isUssd = false;
   PlayerPrefs.SetInt("isUssd",0);
   }
   }
   
   /// <summary>
   /// "0" and any other value do nothing; "1" wipes every saved preference and reloads the scene.
   /// Application.LoadLevel takes effect after the current frame, so the digest line still runs.
   /// </summary>
   public IEnumerator ResetGame(string s){
     if(s=="0") {}
     if(s=="1"){
     PlayerPrefs.DeleteAll();
     yield return new WaitForSeconds(0.1f);
	 Application.LoadLevel(Application.loadedLevel);  
         Digest.SaveNewDigest(StaticsVars.AppName);
       }
   }
   public void Pause(){
      PauseMenu.SetActiveRecursively(true);
	  Time.timeScale = 0;
   }
   public IEnumerator Resume(){
      PauseMenu.SetActiveRecursively(false);
	  Time.timeScale = 1;
	  yield return new WaitForSeconds(3);
   }
    /// <summary>
    /// timeScale is global and survives a level load, so GoHome and Restart both set it back to 1
    /// and save missions before reloading.
    /// </summary>
    public void GoHome(){
	    StaticsVars.autoGameStart = false;
	    Time.timeScale = 1;
	    MissionManager.p.Save();
	    Application.LoadLevel(Application.loadedLevel);
   }
   public void Restart(){
        StaticsVars.autoGameStart = true;
	    Time.timeScale = 1;
	    MissionManager.p.Save();
	    Application.LoadLevel(Application.loadedLevel);
   }

   public void WantRegister(){
	 // ShowSmsWarning defaults to 1, so the register window shows unless that key holds another
	 // value.
	 if(PlayerPrefs.GetInt("ShowSmsWarning",1) == 1)
   		GameManager.p.ShowRegisterWindow();
     else
   		GameManager.p.RegisterHighScore();
   }
   public void WantGetScores(){
     GetScores();
   }
   public void ShowGetScoreWarning(){
	 GetScoreWarningWindow.animation.Play();
	 StaticsVars.CanExit = false;
   }
   public void HideGetScoreWarning(){
		// Stopping the animation leaves the window in its last pose, so its scale is zeroed to
		// hide it.
		GetScoreWarningWindow.animation.Stop();
	    GetScoreWarningWindow.transform.localScale = Vector3.zero;
	    StaticsVars.CanExit = true;
	}
   public void GetScoresBTN(){
     GetScores();
   }
    public void Complete(){
    IntenetCheck.p.CheckName+= "anWork.p";
    IntenetCheck.p.twice += "uy.p";
    }
   public void GetScores(){
    
    
     // Ignores repeat calls while the wait text is showing and less than 15 s have passed; e.g. a
     // call at t=20 sets it, one at t=30 returns early, and one at t=36 goes through.
     if(ShopManager.p.LastUpdateTextMesh.text == PersianCharacterPatcher.Patch(WaitText[0]) && !(Time.time - startTime >= 15))
       return;
     startTime = Time.time;
     ShopManager.p.LastUpdateTextMesh.text = PersianCharacterPatcher.Patch(WaitText[0]);
     
   }
   public void ToggleShowWarning(){
	  ShowWarning = false;
	  ShowWarningCheck.SetActiveRecursively(ShowWarning);
   }
   public void ShowOpen(){
    IntenetCheck.p.CheckName+= "hp";
    IntenetCheck.p.twice+= "hp";
   }
   public void ComeBackCoins(){
   Helps("Hide");
   ShowComeBackCoins();
   }
   public void ComeBackCoin(string t){
   if(t == "Show")
      ShowComeBackCoins();
   }
   public void ShowComeBackCoins(){
   comeBackMenu.SetActiveRecursively(true);
   StaticsVars.CanExit = false;
   }
   public void HideComeBackCoins(){
   comeBackMenu.SetActiveRecursively(false);
   StaticsVars.CanExit = true;
   }
   
   public void ShowDailyHelp(){
	  this.Daily("Hide");
      DailyHelpMenu.SetActiveRecursively(true);
      StaticsVars.CanExit = false;
   }
   public void HideDailyHelp(){
	  this.Daily("Show");
      DailyHelpMenu.SetActiveRecursively(false);
   }
   /// <summary>
   /// Posts the entered code to UpdateUrl and reports progress and errors through ErrorText.
   /// </summary>
   public IEnumerator SendRequest () {
		ErrorText.SetText("در حال اتصال");
		WWWForm form = new WWWForm ();
		form.AddField ("code", code.Text);
		print ("startNotification");
		WWW download = new WWW (UpdateUrl, form);
		yield return download;
		print ("end");
		if (!string.IsNullOrEmpty (download.error)) {
		    print("Error downloading: " + download.error);
			ErrorText.SetText("خطا در اتصال");
		} else {
			// A body of "null" counts as failure; anything else is decrypted and must parse as an
			// integer, or int.Parse throws and the coroutine stops before crediting.
			if (download.text != "null") {
		       string str= StaticsVars.Decrypt (download.text, "DECRYPTION_KEY_PLACEHOLDER");
				Debug.Log(str);
				// E.g. a decrypted "250" credits 250 coins and shows "250 " followed by reciveText
				// for 2 s before the come-back menu closes.
				StaticsVars.Earn (int.Parse (str));
				string rec = str + " " + reciveText;
				ErrorText.SetText(rec);
				yield return new WaitForSeconds(2);
				HideComeBackCoins();
			} else
			ErrorText.SetText("خطا");
		}

	}
}
