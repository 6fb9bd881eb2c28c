/*
 * Drives the menu scene end to end through Game: each test builds one, feeds it console commands
 * such as click, key and wait, then reads the scene back by object path and through static
 * singletons like GameManager.p and StaticsVars. A panel counts as shown only at scale 1 and local
 * x near 0, so every click is followed by a wait long enough for it to settle. Persistence is
 * checked by writing PlayerPrefs or toggling settings, then calling Restart, which quits and
 * builds a new Game over the same saved-data folder. One test also launches the built Host
 * executable twice as child processes and reads their console output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Rounds to three decimals, so float residue left by a scaling animation doesn't break exact
	/// comparisons with 0 or 1.
	/// </summary>
	static float Scale(string path) { return (float)Math.Round(GameObject.Find(path).transform.localScale.x, 3); }
	/// <summary>
	/// Both conditions are needed: a panel at full size but not yet within 0.01 of x 0 counts as
	/// hidden.
	/// </summary>
	static bool Shown(string path) { return Scale(path) == 1 && Math.Abs(GameObject.Find(path).transform.localPosition.x) < 0.01f; }
	static bool On(string path) { return GameObject.Find(path) != null; }
	/// <summary>
	/// Looked up on every use, so after Restart it refers to the new scene's manager rather than
	/// the one from the quit game.
	/// </summary>
	static FirstMenuManager Fmm { get { return GameObject.Find("FirstMenuManager").GetComponent<FirstMenuManager>(); } }


	// A copy of the built game (Host) as start.sh runs it, in the same saved-data folder and server setting.
	static Process Copy()
	{
		// Stdin and stdout are redirected so the test can type console commands into the copy and
		// read what it prints. The executable is taken from the test assembly's own folder.
		var i = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "Host")) { RedirectStandardInput = true, RedirectStandardOutput = true };
		return Process.Start(i);
	}

	static string ReadUntil(Process p, string end)
	{
		// Collects lines until one contains end, or until stdout closes and ReadLine gives null,
		// which adds one empty line. It runs on a task so the wait that follows can bound it.
		var t = Task.Run(() => { string s = "", l; do s += (l = p.StandardOutput.ReadLine()) + "\n"; while (l != null && !l.Contains(end)); return s; });
		// Fails after 60 seconds instead of hanging on a copy that never prints the marker. The
		// reading task itself is not cancelled.
		Assert.True(t.Wait(60000));
		return t.Result;
	}

	[Fact]
	public void J1_LoadingBarMovesSceneOneOpensASecondCopyFindsTheFirst()
	{
		// start is false so the test loads scene 0 itself and samples the bar from its first
		// frame, rather than letting the constructor's 4-second wait run past the loading screen.
		var g = new Game(start: false);
		Application.LoadLevel(0);
		var xs = new List<float>();
		// Takes at most 20 samples, 0.02 s apart, while LoadGame exists. The distinct x values, in
		// the order first seen, must be exactly 0, 2.5 and 5, after which scene 1 is loaded.
		for (int i = 0; i < 20 && On("LoadGame"); i++) { xs.Add(GameObject.Find("LoadGame/LoadingBar").transform.position.x); g.Do("wait 0.02"); }
		Assert.Equal(new[] { 0, 2.5f, 5 }, xs.Distinct());
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(On("GUI/Menu/Play") && !On("LoadGame"));

		// Two copies of the game: the second finds the first, shows it (user32's stand-in) and quits by itself.
		Process first = Copy();
		try
		{
			first.StandardInput.WriteLine("wait 1");
			// Alone, the first copy must not report any other Host process before its fullScreen
			// line.
			Assert.DoesNotContain("Process (Host)", ReadUntil(first, "fullScreen"));
			Process second = Copy();
			second.StandardInput.WriteLine("wait 1");
			Assert.Contains("System.Diagnostics.Process (Host)", ReadUntil(second, "fullScreen"));
			// Besides naming the first copy's process, the second copy must exit on its own within
			// 20 seconds.
			Assert.True(second.WaitForExit(20000));
		}
		finally
		{
			// Runs even when an assertion fails, so no Host process outlives the test: it asks the
			// first copy to quit and kills it after 20 seconds.
			first.StandardInput.WriteLine("quit");
			if (!first.WaitForExit(20000)) first.Kill();
		}
	}

	[Fact]
	public void J2_MenuStartRestoresSettingsShowsBestScoreOpensHelpAndGreets()
	{
		var g = new Game();
		// A fresh folder means a first start: help is open, the greeting plays, music and sound
		// are on, the window is not full screen, and isUssd is on.
		Assert.Equal(1, Scale("GUI/Menu/HelpMenu"));
		Assert.Contains("salam", SoundManager.p.audio.clip.name);
		Assert.True(GameManager.p.audio.isPlaying && GameManager.p.Sound && !Screen.fullScreen && Fmm.isUssd);
		// Stores the opposite of each default directly, so the restarted game must read every
		// setting back from the file.
		PlayerPrefs.SetInt("Music", 0);
		PlayerPrefs.SetInt("Sound", 0);
		PlayerPrefs.SetInt("FullScreen", 1);
		PlayerPrefs.SetInt("isUssd", 0);
		StaticsVars.SaveHighScore(500);
		StaticsVars.SaveHighCoin(25);
		g = g.Restart();
		Assert.True(!GameManager.p.audio.isPlaying && !GameManager.p.Sound && Screen.fullScreen && !Fmm.isUssd);
		Assert.False(On("GUI/Menu/SettingsMenu/Music/Check") || On("GUI/Menu/SettingsMenu/Sound/Check"));
		Assert.True(On("GUI/Menu/SettingsMenu/FullScreen/Check"));
		Assert.Contains("GUI/Menu/BestScore: 600 :", g.Show("GUI/Menu/BestScore"));
		// On a later start the help panel stays closed and no greeting clip is set.
		Assert.Equal(0, Scale("GUI/Menu/HelpMenu"));
		Assert.Null(SoundManager.p.audio.clip);
	}

	[Fact]
	public void J3_MenuPanelsShowAndHideWithAnimationAndCanExitDailyHelpFirstComeBackCoins()
	{
		var g = Game.Menu();
		foreach (string p in new[] { "Settings", "Missions", "Awards", "Help", "Info" })
		{
			string panel = "GUI/Menu/" + p + "Menu";
			g.Do("click GUI/Menu/" + p, "wait 0.5");
			// Each open panel holds CanExit false, and closing it restores CanExit. Help closes
			// with Close, every other panel with Back.
			Assert.True(Shown(panel) && !StaticsVars.CanExit, p);
			g.Do("click " + panel + (p == "Help" ? "/Close" : "/Back"), "wait 0.5");
			Assert.True(!Shown(panel) && StaticsVars.CanExit, p);
		}
		g.Do("click GUI/Menu/Daily", "wait 0.5");
		// Daily first shows the DailyHelp overlay, and its panel appears only once that overlay is
		// closed.
		Assert.True(On("GUI/DailyHelp") && !Shown("GUI/Menu/DailyMenu") && !StaticsVars.CanExit);
		g.Do("click GUI/DailyHelp/Close", "wait 0.5");
		Assert.True(!On("GUI/DailyHelp") && Shown("GUI/Menu/DailyMenu"));
		g.Do("click GUI/Menu/DailyMenu/Back", "wait 0.5");
		Assert.True(!Shown("GUI/Menu/DailyMenu") && StaticsVars.CanExit);
		g.Do("click GUI/Menu/Help", "wait 0.5", "click GUI/Menu/HelpMenu/ComeBack", "wait 0.5");
		Assert.True(!Shown("GUI/Menu/HelpMenu") && On("GUI/ComeBack/Code") && !StaticsVars.CanExit);
		g.Do("click GUI/ComeBack/Close", "wait 0.2");
		Assert.True(!On("GUI/ComeBack") && StaticsVars.CanExit);
	}

	[Fact]
	public void J4_TogglesTakeEffectAndAreKeptAfterRestart()
	{
		var g = Game.Menu();
		g.Do("click GUI/Menu/Settings", "wait 0.5");
		foreach (string t in new[] { "Music", "Sound", "FullScreen", "Shetab" }) g.Do("click GUI/Menu/SettingsMenu/" + t);
		// Runs twice, so the same state is checked as toggled and again after one restart. The
		// second pass restarts once more, leaving a third game for the final checks.
		for (int i = 0; i < 2; i++)
		{
			Assert.True(!GameManager.p.audio.isPlaying && !GameManager.p.Sound && Screen.fullScreen && !Fmm.isUssd);
			Assert.False(On("GUI/Menu/SettingsMenu/Music/Check") || On("GUI/Menu/SettingsMenu/Sound/Check"));
			Assert.True(On("GUI/Menu/SettingsMenu/FullScreen/Check"));
			g = g.Restart();
		}
		// Turning Ussd on undoes the earlier Shetab click, so the two buttons drive the one isUssd
		// setting.
		g.Do("click GUI/Menu/Settings", "wait 0.5", "click GUI/Menu/SettingsMenu/Music", "click GUI/Menu/SettingsMenu/Ussd");
		Assert.True(GameManager.p.audio.isPlaying && Fmm.isUssd && On("GUI/Menu/SettingsMenu/Music/Check"));
	}

	[Fact]
	public void J5_EscapeOpensTheFarewellNoHidesYesWaitsAndQuitsQuitButtonQuits()
	{
		var g = Game.Menu();
		g.Do("key Escape", "wait 0.5");
		Assert.Equal(1, Scale("GameManager/Exit"));
		string text = GameObject.Find("GameManager/Exit/Text").GetComponent<TextMesh>().text;
		// The farewell text must be one of ExitTexts after the Persian patch is applied, matching
		// how the TextMesh was filled.
		Assert.Contains(text, GameManager.p.ExitTexts.Select(UnityPersianPatcher.PersianCharacterPatcher.Patch));
		Assert.Contains("beforeExit", SoundManager.p.audio.clip.name);
		Assert.False(StaticsVars.CanExit);
		g.Do("click GameManager/Exit/Waiting/No", "wait 0.2");
		Assert.Equal(0, Scale("GameManager/Exit"));
		Assert.True(StaticsVars.CanExit);
		g.Do("key Escape", "wait 0.5", "click GameManager/Exit/Waiting/Yes", "wait 1");
		// Yes does not quit at once: HasQuit is still false one second later, and only within the
		// next second is "bye" printed and the game quits.
		Assert.False(Engine.HasQuit);
		Assert.Contains("bye", g.Do("wait 1"));
		Assert.True(Engine.HasQuit);

		// A new Game on the same folder clears HasQuit, which lets the Quit button be checked on
		// its own.
		g = new Game(prefs: g.Prefs);
		Assert.False(Engine.HasQuit);
		g.Do("click GUI/Menu/Quit");
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void J6_ResetOneWipesSavedDataAndReloadsZeroKeeps()
	{
		var g = Game.Menu();
		StaticsVars.Earn(600);
		g.Do("click GUI/Menu/Settings", "wait 0.5", "click GUI/Menu/SettingsMenu/Music");
		GameManager gm = GameManager.p;
		g.Do("click GUI/Menu/SettingsMenu/Keep", "wait 1");
		// Keep waits a second yet leaves the same GameManager in place, with music off already
		// saved.
		Assert.Same(gm, GameManager.p);
		Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
		g.Do("click GUI/Menu/SettingsMenu/Reset", "wait 0.5");
		// Reset builds a new GameManager, zeroes the coins and puts music back on its default.
		// After 3.5 s the help panel opens as on a first start.
		Assert.NotSame(gm, GameManager.p);
		Assert.Equal(0, StaticsVars.MyCoins.Get());
		Assert.True(GameManager.p.audio.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("Music", 1));
		g.Do("wait 3.5");
		Assert.Equal(1, Scale("GUI/Menu/HelpMenu"));
	}
}
