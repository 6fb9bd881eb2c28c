/*
 * Drives the game's online features end to end through the Game harness, with its test server on
 * or off: the update window when the server reports a newer version, score registration from the
 * score window and from the menu, and the answer to a come-back code. Each test feeds scripted
 * clicks, keys and waits to g.Do and reads the scene back with g.Show or GameObject.Find.
 */
using UnityEngine;
using Xunit;

public class OnlineTests
{
	static string Fa(string s) { return Kit.Fa(s); }
	/// <summary>
	/// Counts an object as shown when its world x scale is above zero; for an absent path
	/// GameObject.Find returns null and the call throws instead of returning false.
	/// </summary>
	static bool Seen(string path) { return GameObject.Find(path).transform.lossyScale.x > 0; }

	[Fact]
	public void J27_NewerVersionOpensUpdateWindowWhoseYesOpensTheLink()
	{
		using var g = new Game(server: true, start: false);
		g.Server.Latest = "1.5";
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// Set before LoadLevel so the scene starts under this culture, and put back in finally so
		// later tests keep the old one even if the wait fails.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fa-IR"); // a device set to Persian
		Application.LoadLevel(0);
		try { g.Do("wait 1"); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.True(Seen("GameManager/Update"));
		Assert.Contains("OpenURL " + g.Server.Link, g.Do("click GameManager/Update/Yes"));
	}

	[Fact]
	public void J28_RegisterScoreFromScoreWindowAndFromMenu()
	{
		using var g = Game.Menu(server: true);
		// Declining SaveMe ends the first run and opens the score window, where Register is then
		// clicked.
		g.Do("click GUI/Menu/Play", "wait 1", "key RightArrow", "wait 3", "click GameManager/SaveMe/No", "wait 1", "click GUI/Shop/Score/Register", "wait 0.2");
		Assert.Contains("WaitingScore/Text: " + Fa("در حال ثبت امتیاز"), g.Show("GUI/Shop/WaitingScore"));
		g.Do("wait 0.5");
		Assert.Contains("GameManager/Text/Text: 1", g.Show("GameManager/Text"));
		g.Do("click GUI/Shop/Score/Home", "wait 4", "click GUI/Menu/Register", "wait 0.5");
		Assert.True(Seen("GameManager/Register"));
		Assert.DoesNotContain("GameManager/Text/Text", g.Show("GameManager/Text"));
		g.Do("click GameManager/Register/Warning", "click GameManager/Register/Yes", "wait 0.5");
		Assert.Contains("GameManager/Text/Text: 1", g.Show("GameManager/Text"));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowSmsWarning", 1));
		g.Do("wait 4", "click GUI/Menu/Register", "wait 0.5");
		Assert.False(Seen("GameManager/Register"));
		Assert.Contains("GameManager/Text/Text: 1", g.Show("GameManager/Text"));

		var h = Game.Menu();
		h.Do("click GUI/Menu/Play", "wait 1", "key RightArrow", "wait 3", "click GameManager/SaveMe/No", "wait 1", "click GUI/Shop/Score/Register", "wait 0.2");
		Assert.Contains("WaitingScore/Text: " + Fa("لطفا در ابتدا بازی وارد سيستم شويد"), h.Show("GUI/Shop/WaitingScore"));
	}

	[Theory]
	[InlineData(true, "خطا")]
	[InlineData(false, "خطا در اتصال")]
	public void J29_ComeBackCodeAnswerIsShown(bool server, string answer)
	{
		using var g = Game.Menu(server);
		g.Do("click GUI/Menu/ComeBack", "wait 0.5", "click GUI/ComeBack/Code", "type 12345\\n", "click GUI/ComeBack/Send", "wait 1");
		string s = g.Show("GUI/ComeBack");
		Assert.Contains("Code: 12345", s);
		Assert.Contains("Error: " + Fa(answer) + "\n", s);
	}
}
