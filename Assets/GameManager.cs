/*
 * Runs one endless-run session and its pop-up windows. Awake sets a static singleton so that
 * pickups, triggers and other managers can reach it. Each frame, Update reads keys, may start the
 * run, then updates the enemy distance, the magnet timer and the on-screen counters and bars.
 * Coins count down from zero and are shown negated, and so is Score. GMode moves from ready to
 * playing to finished, and it gates both input and death handling. Finish may offer a paid revive
 * before the shop's score window opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cipher;
using UnityEngine;
using Protection;

[Serializable]
public class GameManager : MonoBehaviour
{
	[System.NonSerialized]
	public static GameManager p;

	public float distance;
	public string characterName;

	public GameMode GMode;
	/// <summary>
	/// Each AddCoin subtracts one, so three coins leave -3, which Display shows as 3X.
	/// </summary>
	public SafeInt Coins = new SafeInt(0);
	public int Score;
	public float time;

	public float EnemyNear;
	public float EnemyFar = 2.0f;

	public AudioClip[] CoinSounds;
	public AudioClip DieSound;
	public AudioClip MagicSound;

	public TextMesh CoinsText;
	public TextMesh ScoreText;

	private Enemy enemy;

	public GameObject Player;

	private GameObject CoinStar;
	/// <summary>
	/// Seconds since the last SetEnemyNear, capped at 50 by DisManager.
	/// </summary>
	private float NearTime;


	public bool HasMagnet;
	public float MagnetTime;
	public Transform MagnetBar;

	public int saveTimes = 1;
	public int savedTimes;
	/// <summary>
	/// Starts at 100; ShowSaveMeWindow replaces it once the shown score passes 1000.
	/// </summary>
	public SafeInt savePrice = new SafeInt(100);

	public Transform FlyBar;
	public Transform ExtraBar;
	public Transform KaleskeBar;

	public CtrlMode ctrlMode;
	public bool Charkhing;
	public float FlyBarVal;
	public float ExtraBarVal;
	public float kaleskeVar;



	public float PlayerGround;

	private int CoinsCounter;

	public GameObject WaitingWindow;
	public GameObject UpdateWindow;
	public GameObject ExitWindow;
	public GameObject RegisterWindow;
	public GameObject saveMeWindow,NoCashWindow;
	public GameObject EarnWindow;
	public GameObject TextWindow;

	public bool Sound = true;


	public string[] ExitTexts;

	public TestText UserNameText;
	public TestText PhoneNumberText;


	private bool ShowWarning = false;
	public GameObject ShowWarningCheck;



	public bool isSuper;

	public Vector3 StartP;
	public Vector3 EndP;
	public string babayiName;



	/// <summary>
	/// Awake runs before any Start, so the singleton and Player are set before Start here or in
	/// other scripts reads them.
	/// </summary>
	void Awake()
	{
		p = this;
		Player = GameObject.FindGameObjectWithTag("Player");
	}

	// Use this for initialization
	IEnumerator Start()
	{
		// Finds the tagged enemy and the player's CoinStar child, resets coins, then waits for the
		// level scenes to load.
		enemy = (Enemy)GameObject.FindGameObjectWithTag("Enemy").GetComponent(typeof(Enemy));
		CoinStar = Player.transform.Find("CoinStar").gameObject;

		Coins.Set(0);
		CoinsCounter = 0;
		yield return StartCoroutine(LoadPrefabs());
	}


	// Update is called once per frame
	void Update()
	{
		// Escape opens the exit window only before the run starts, and only while no other window
		// has cleared CanExit.
		if (Input.GetKeyDown(KeyCode.Escape) && GMode == GameMode.ready && StaticsVars.CanExit)
		{
			print("quit");
			p.ShowExitWindow();
		}

		if (Input.GetKeyDown(KeyCode.S) && saveMeWindow.active)
			StartCoroutine(p.SaveMe());

		// Q, E and W use shop items "0", "2" and "1" during play; Q and E are ignored while the
		// player is already in fly or extra-jump mode.
		if (Input.GetKeyDown(KeyCode.Q) && GMode == GameMode.playing && ctrlMode != CtrlMode.fly)
			ShopManager.p.UseItem("0");

		if (Input.GetKeyDown(KeyCode.E) && GMode == GameMode.playing && ctrlMode != CtrlMode.extraJump)
			ShopManager.p.UseItem("2");

		if (Input.GetKeyDown(KeyCode.W) && GMode == GameMode.playing)
			ShopManager.p.UseItem("1");

		// Run sets GMode to playing, so auto start fires on the first ready frame only.
		if (GMode == GameMode.ready && StaticsVars.autoGameStart)
			Run();

		DisManager();
		ManageTimes();
		Display();
	}

	IEnumerator LoadPrefabs()
	{
		// Loads scenes w1 to w6 additively, awaiting each one before starting the next.
		for (int i = 1; i <= 6; i++)
		{
			AsyncOperation async = Application.LoadLevelAdditiveAsync("w" + i);
			async.priority = 0;
			yield return async;
		}
	}

	public void DisManager()
	{
		NearTime += Time.deltaTime;

		// For 5 seconds after SetEnemyNear the enemy is held at EnemyNear, then moved to EnemyFar.
		if (NearTime >= 5)
			enemy.SetDistance(EnemyFar);
		else
			enemy.SetDistance(EnemyNear);

		if (NearTime > 50)
			NearTime = 50;
	}

	/// <summary>
	/// The parameter is the coin sound's pitch and hides the static p inside this method.
	/// </summary>
	public void AddCoin(float p)
	{
		Coins.Set(Coins.Get() - 1);
		audio.pitch = p;
		if (Sound)
			audio.PlayOneShot(CoinSounds[0], .2f);
		CoinStar.animation.Stop();
		CoinStar.animation.Play();

		MissionManager.p.AddCoin();
	}

	public void GiveMagnet()
	{
		if (Sound)
			audio.PlayOneShot(MagicSound);
		SoundManager.p.PlayPick();
		HasMagnet = true;
		// Lasts 10 seconds plus 5 per level of shop item 1, so level 2 gives 20 s; Display divides
		// by the same formula.
		MagnetTime = 10 + ShopManager.p.MyItems[1].Level * 5;

		MissionManager.p.AddUseItem01();
	}

	public void ManageTimes()
	{
		MagnetTime -= Time.deltaTime;
		// Clamping at zero keeps the timer from going negative and clears the magnet.
		if (MagnetTime <= 0)
		{
			HasMagnet = false;
			MagnetTime = 0;
		}
	}

	public void Display()
	{
		CoinsText.text = (-Coins.Get()).ToString() + "X";
		ScoreText.text = FixNumber(-Score, 7);

		// Each bar's x is its fill fraction times 2 plus 1, running from 1 when empty to 3 when
		// full. A bar's parent is switched on when its value turns positive and off at zero.
		if (MagnetTime > 0)
		{
			if (!MagnetBar.gameObject.active)
				MagnetBar.parent.gameObject.SetActiveRecursively(true);
			// With 20 s total and 10 s left, f = 0.5 * 2 + 1 = 2.
			float f = (MagnetTime / (10 + ShopManager.p.MyItems[1].Level * 5)) * 2 + 1;
			var pos = MagnetBar.localPosition;
			pos.x = f;
			MagnetBar.localPosition = pos;
		}
		else
		{
			if (MagnetBar.gameObject.active)
				MagnetBar.parent.gameObject.SetActiveRecursively(false);
		}

		if (FlyBarVal > 0)
		{
			if (!FlyBar.gameObject.active)
				FlyBar.parent.gameObject.SetActiveRecursively(true);
			float f = FlyBarVal * 2 + 1;
			var pos = FlyBar.localPosition;
			pos.x = f;
			FlyBar.localPosition = pos;
		}
		else
		{
			if (FlyBar.gameObject.active)
				FlyBar.parent.gameObject.SetActiveRecursively(false);
		}

		if (ExtraBarVal > 0)
		{
			if (!ExtraBar.gameObject.active)
				ExtraBar.parent.gameObject.SetActiveRecursively(true);
			float f = ExtraBarVal * 2 + 1;
			var pos = ExtraBar.localPosition;
			pos.x = f;
			ExtraBar.localPosition = pos;
		}
		else
		{
			if (ExtraBar.gameObject.active)
				ExtraBar.parent.gameObject.SetActiveRecursively(false);
		}

		if (kaleskeVar > 0)
		{
			if (!KaleskeBar.gameObject.active)
				KaleskeBar.parent.gameObject.SetActiveRecursively(true);
			float f = kaleskeVar * 2 + 1;
			var pos = KaleskeBar.localPosition;
			pos.x = f;
			KaleskeBar.localPosition = pos;
		}
		else
		{
			if (KaleskeBar.gameObject.active)
				KaleskeBar.parent.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Left-pads with zeros to Count characters, so FixNumber(42, 7) gives 0000042. Longer numbers
	/// come back unchanged, and a minus sign counts toward the length.
	/// </summary>
	public string FixNumber(int number, int Count)
	{
		string s = string.Empty;
		int l = number.ToString().Length;
		for (int i = 0; i < (Count - l); i++)
			s += "0";
		s += number.ToString();
		return s;
	}

	public void SetEnemyNear()
	{
		NearTime = 0f;
	}

	public void Run()
	{
		GMode = GameMode.playing;
		Player.transform.Find("CamTarget").animation.Play();
		Player.SendMessage("SetRunning", true);
		print("hi");
		SoundManager.p.PlayStartPlaying();
	}

	public IEnumerator SaveMe()
	{
		// The stored balance is negated before comparing it with the price. GMode returns to
		// playing before running resumes, which makes Finish skip its score window.
		if (savePrice.Get() <= -StaticsVars.MyCoins.Get())
		{
			StaticsVars.Buy(savePrice.Get());
			MissionManager.p.SpendCoin(savePrice.Get());
			HideSaveMeWindow();
			Player.SendMessage("SetMinSuperMan");
			GMode = GameMode.playing;

			yield return new WaitForSeconds(.1f);

			Player.SendMessage("SetRunning", true);
		}
		else
		{
			// Without enough coins, the no-cash window shows for 2 seconds and then the score
			// window opens.
			HideSaveMeWindow();
			ShowNoCashWindow();
			yield return new WaitForSeconds(2);
			DontSaveMe();
		}

	}

	public void DontSaveMe()
	{
		ShopManager.p.Show(Window.score);
	}

	public IEnumerator Finish()
	{
		// In kaleske mode or while isSuper, the player bounces instead of dying and the run goes
		// on.
		if (ctrlMode == CtrlMode.kaleske || isSuper)
		{
			Player.SendMessage("SetMinSuperMan");
			Player.SendMessage("EmmitParticle");
			Player.SendMessage("Jump");
			yield break;
		}

		// Ignores a second death once the run has finished.
		if (GMode == GameMode.finished)
			yield break;

		Player.SendMessage("SetRunning", false);
		GMode = GameMode.finished;

		if (Sound)
			audio.PlayOneShot(DieSound, .5f);
		SoundManager.p.PlayDie();

		MissionManager.p.Save();
		Player.SendMessage("Die");


		// Offers a revive while fewer than saveTimes have been used, leaving the window up for 2 s
		// plus the 1 s below.
		if (savedTimes < saveTimes)
		{
			savedTimes++;
			ShowSaveMeWindow();
			yield return new WaitForSeconds(2f);
		}

		yield return new WaitForSeconds(1);
		// After a revive GMode is playing again, so the score window is skipped; it is also
		// skipped if a shop window is already open.
		if (GMode != GameMode.playing && ShopManager.p.window == Window.off)
		{
			ShopManager.p.Show(Window.score);
			HideSaveMeWindow();
		}
	}

	/// <summary>
	/// Runs the same death steps as Finish, but ignores kaleske and isSuper and offers no revive.
	/// </summary>
	public IEnumerator FinishNoWay()
	{

		if (GMode == GameMode.finished)
			yield break;

		Player.SendMessage("SetRunning", false);
		GMode = GameMode.finished;

		if (Sound)
			audio.PlayOneShot(DieSound, .5f);
		SoundManager.p.PlayDie();

		MissionManager.p.Save();

		Player.SendMessage("Die");
		yield return new WaitForSeconds(1);
		ShopManager.p.Show(Window.score);
	}

	public void SetMusic(bool b)
	{
		if (b)
			audio.Play();
		else
			audio.Stop();
	}

	public void SetSound(bool b)
	{
		Sound = b;
	}

	#region Windows

	public void ShowWaitingWindow()
	{
		WaitingWindow.animation.Play();
	}

	/// <summary>
	/// s is the message and u is the link given to the Yes button; exit stays blocked until
	/// HideUpdateWindow.
	/// </summary>
	public void ShowUpdateWindow(string s ,string u)
	{
		UpdateWindow.transform.Find("Text").SendMessage("SetText", s);
		UpdateWindow.transform.Find("Yes").SendMessage("SetURL", u);

		StaticsVars.CanExit = false;
		UpdateWindow.animation.Play();
	}

	public void HideUpdateWindow()
	{
		UpdateWindow.SetActiveRecursively(false);
		StaticsVars.CanExit = true;
	}

	/// <summary>
	/// The text is chosen by the index PlayBeforeExit returns, so ExitTexts needs an entry for each
	/// value it can return.
	/// </summary>
	public void ShowExitWindow()
	{
		((TextMesh)ExitWindow.transform.Find("Text").GetComponent(typeof(TextMesh))).text = UnityPersianPatcher.PersianCharacterPatcher.Patch(ExitTexts[SoundManager.p.PlayBeforeExit()]);
		ExitWindow.animation.Play();
		StaticsVars.CanExit = false;
	}

	public void HideExitWindow()
	{
		ExitWindow.animation.Stop();
		// Stopping the animation and zeroing the scale hides the window while leaving it active.
		ExitWindow.transform.localScale = Vector3.zero;
		StaticsVars.CanExit = true;
	}

	public void ShowRegisterWindow()
	{
		RegisterWindow.animation.Play();
		StaticsVars.CanExit = false;
	}

	public void HideRegisterWindow()
	{
		RegisterWindow.animation.Stop();
		RegisterWindow.transform.localScale = Vector3.zero;
		StaticsVars.CanExit = true;
	}

	public void RegisterBTN()
	{
		if (ShowWarning)
			PlayerPrefs.SetInt("ShowSmsWarning", 0);
		else
			PlayerPrefs.SetInt("ShowSmsWarning", 0);

		Digest.SaveNewDigest(StaticsVars.AppName);

		HideRegisterWindow();
		RegisterHighScore();
	}

	public void RegisterHighScore()
	{
		ShowWaitingWindow();
		int coin = StaticsVars.LoadHighCoin();
		int score = StaticsVars.LoadHighScore();
		float time = StaticsVars.LoadHighTime();
		int version = (int)IntenetCheck.p.MyVersion;

		string verify = CheckSum.CalculateScore(coin, score, time, version);
		// The ranking value sent is score plus four times coins, so a score of 500 with 20 coins
		// sends 580.
		StartCoroutine(((UserManager)ShopManager.p._userManager.GetComponent(typeof(UserManager))).RegisterScore((score + coin * 4).ToString(), coin.ToString(), score.ToString(), time.ToString()));
	}

	public void ShowSaveMeWindow()
	{
		saveMeWindow.SetActiveRecursively(true);

		// Integer division charges 250 coins per full 1000 of shown score, so 3500 costs 750; at
		// 1000 or below, the current price stays.
		if (-Score > 1000)
			savePrice.Set((-Score / 1000) * 250);

		((TextMesh)saveMeWindow.transform.Find("Price").GetComponent(typeof(TextMesh))).text = UnityPersianPatcher.PersianCharacterPatcher.Patch("سکه ")+ " "+ savePrice.Get().ToString();
		
	}

	public void HideSaveMeWindow()
	{
		saveMeWindow.SetActiveRecursively(false);
	}

	public void ShowNoCashWindow()
	{
		NoCashWindow.SetActiveRecursively(true);
	}
	public void HideNoCashWindow()
	{
		NoCashWindow.SetActiveRecursively(false);
	}

	public void ShowEarnWindow(int ac)
	{
		EarnWindow.animation.Play();
		((TextMesh)EarnWindow.transform.Find("Item02").GetComponent(typeof(TextMesh))).text = ac.ToString();
	}

	public void ShowTextWindow(string s)
	{
		// Switching the window off and on again resets it before its animation is replayed.
		TextWindow.SetActiveRecursively(false);
		TextWindow.SetActiveRecursively(true);
		TextWindow.animation.Play();
		((TextMesh)TextWindow.transform.Find("Text").GetComponent(typeof(TextMesh))).text = UnityPersianPatcher.PersianCharacterPatcher.Patch(s);
	
	}

	#endregion

	public IEnumerator Exit()
	{
		// Disabling the Yes and No colliders stops further clicks; the quit waits the value
		// PlayExit returns plus 0.1 s.
		transform.Find("Exit/Waiting/No").collider.enabled = false;
		transform.Find("Exit/Waiting/Yes").collider.enabled = false;

		yield return new WaitForSeconds(SoundManager.p.PlayExit() + .1f);
		print("bye");
		Application.Quit();
	}


	public void ToggleShowWarning()
	{
		ShowWarning = false;
		ShowWarningCheck.SetActiveRecursively(ShowWarning);
	}



	public void ConfirmBuyUssd(string id)
	{
		// The id is the text after the first #, so "ok#123" confirms 123, while input with no #
		// throws IndexOutOfRangeException.
		var tokens = id.Split(char.Parse("#"));
		id = tokens[1];
		StaticsVars.ReceivedConfirm(id);
	}

	public void ConfirmBuyShetab(string id)
	{
		var tokens = id.Split(char.Parse("#"));
		id = tokens[1];

		// tokens[1] is read before this check, so failures need a # too. Any first token other
		// than success is shown as a message, and nothing is confirmed.
		if (tokens[0] != "success")
		{
			ShowTextWindow(tokens[0]);
			return;
		}

		StaticsVars.ReceivedConfirm(id);
	}
}
