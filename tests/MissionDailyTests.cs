/*
 * Covers missions and the daily letter challenge, both by playing real runs and by writing
 * PlayerPrefs and then restarting. Tests that pass true to Game or Game.Menu run an in-process
 * GameServer on a free local port, and expect today's word to be Server.Words indexed by the day
 * of year modulo its length. RunUntil advances play a quarter second at a time until a condition
 * holds, so long runs are bounded by a time budget instead of a fixed wait. Letter boxes and day
 * boxes are checked by texture name, which the tests build from a letter and an on or off state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityPersianPatcher.PersianCharacterPatcher;

public class MissionDailyTests
{
	// Lets the run go on (the runner stays in the middle lane) until done() holds, at most max seconds.
	static bool RunUntil(Game g, Func<bool> done, int max = 60)
	{
		// Gives at most max*4 waits of 0.25 s, which is max seconds; max 20 gives 80 waits. done()
		// is checked once more on return, so a goal met on the last wait still counts.
		for (int i = 0; i < max * 4 && !done(); i++) g.Do("wait 0.25");
		return done();
	}

	static string Tex(GameObject o) { return o.renderer.material.mainTexture.name; }

	[Fact]
	public void J24_MissionGoalsShowWhatIsLeftAndAllMetPaysAndMovesOnForGood()
	{
		var g = Game.Menu();
		string goals = g.Do("click GUI/Menu/Missions", "wait 0.5", "show GUI/Menu/MissionsMenu");
		// The first mission set opens on three jumps, all three still left, with multiplier 1.
		Assert.Contains("Goal1: " + Patch("پرش") + " 3\\n" + Patch(" تا مونده") + "3", goals);
		Assert.Contains("MissionsMenu/Multiply: 1", goals);
		g.Do("click GUI/Menu/MissionsMenu/Back", "wait 0.5", "click GUI/Menu/Play", "wait 1");
		// Three jumps a second apart meet the goals. Once the award shows 550, the in-game
		// multiplier is 2.
		for (int i = 0; i < 3; i++) g.Do("key Space", "wait 1");
		Assert.True(RunUntil(g, () => g.Show("GUI/Award").Contains("Award/Item02: 550"), 20));
		Assert.Contains("GameGUI/Multiply: 2", g.Show("GUI/GameGUI"));
		Assert.Equal(-550, StaticsVars.MyCoins.Get());
		g = g.Restart();
		goals = g.Do("click GUI/Menu/Missions", "wait 0.5", "show GUI/Menu/MissionsMenu");
		// After a restart the next set is shown, starting with three slides, and the multiplier of
		// 2 is kept.
		Assert.Contains("Goal1: " + Patch("سرخوردن") + " 3", goals);
		Assert.Contains("MissionsMenu/Multiply: 2", goals);
	}

	[Fact]
	public void J25_DailyItemSpawnsWithASunAndPickingItAdvancesTheChallengeForGood()
	{
		var g = Game.Menu(true);
		TextMesh count = g.Get<TextMesh>("GUI/Menu/DailyMenu/Count");
		Assert.Equal("0 /3", count.text);
		g.Do("click GUI/Menu/Play");
		GameObject item = null;
		// Searches up to 200 s of play for the Anar item among objects tagged Letter. The lambda
		// stores the match in item for the checks that follow.
		Assert.True(RunUntil(g, () => (item = GameObject.FindGameObjectsWithTag("Letter").FirstOrDefault(o => o.name == "Anar(Clone)")) != null, 200));
		Assert.Equal("Daily", item.transform.parent.name);
		// A sun light clone must sit exactly one unit forward (z + 1) of the item.
		Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "SunLight(Clone)" && o.transform.position == item.transform.position + Vector3.forward);
		Assert.True(RunUntil(g, () => count.text != "0 /3"));
		Assert.Equal("1 /3", count.text);
		g = g.Restart();
		Assert.Equal("1 /3", g.Get<TextMesh>("GUI/Menu/DailyMenu/Count").text);
	}

	[Fact]
	public void J26_TodaysWordIsOfferedLetterByLetterAndTheLastPaysTheDay()
	{
		var g = Game.Menu(true);
		string word = GameServer.Server.Words[DateTime.Now.DayOfYear % GameServer.Server.Words.Length];
		DailyChalange dc = DailyChalange.p;
		g.Do("click GUI/Menu/Daily", "wait 0.5", "click GUI/DailyHelp/Close", "wait 0.5");
		Assert.Equal(word, dc.Str);
		// Every letter of the word starts off. The box just past the word is set to local z 1000,
		// and day 1 is on.
		for (int i = 0; i < word.Length; i++) Assert.Equal("Letter-" + word[i] + "-off", Tex(dc.GUIBoxes[i]));
		Assert.Equal(1000, dc.GUIBoxes[word.Length].transform.localPosition.z);
		Assert.Equal("DayOn", Tex(dc.DayGUIBox[0]));
		g.Do("click GUI/Menu/DailyMenu/Back", "wait 0.5", "click GUI/Menu/Play");
		Assert.True(RunUntil(g, () =>
		{
			// Checked on every step of up to 600 s of play: at most one letter clone exists at a
			// time, so letters are offered one by one until the log shows Completed.
			Assert.True(GameObject.FindGameObjectsWithTag("Letter").Count(o => o.name == "Letter(Clone)") <= 1);
			return g.Log.Contains("Completed");
		}, 600));
		// Finishing the word pays 500, shown in the Earn panel.
		Assert.Contains("GameManager/Earn/Item02: 500", g.Show("GameManager/Earn"));
		for (int i = 0; i < word.Length - 1; i++) Assert.Equal("Letter-" + word[i] + "-on", Tex(dc.GUIBoxes[i]));
		Assert.Equal(1, PlayerPrefs.GetInt("Completed"));

		// With no server the word is empty: no letter is offered, the boxes are hidden and the days are off.
		var h = Game.Menu();
		Assert.DoesNotContain("ERROR", h.Log);
		Assert.Equal(1000, DailyChalange.p.GUIBoxes[0].transform.localPosition.z);
		Assert.All(DailyChalange.p.DayGUIBox, d => Assert.Equal("DayOff", Tex(d)));
	}

	[Fact]
	public void MissionManager_CountsPerLaneSkipsOnlyOpenGoalsAndCompletionResets()
	{
		var g = Game.Menu();
		MissionManager m = MissionManager.p;
		// Lane 0 counts as a left jump and lane 2 as neither left nor middle, while both count
		// toward jump.
		m.AddJump(0);
		m.AddJump(2);
		Assert.Equal(2, m.GetEventCount(MissionEvent.jump));
		Assert.Equal(1, m.GetEventCount(MissionEvent.jumpLeft));
		Assert.Equal(0, m.GetEventCount(MissionEvent.jumpMid));
		StaticsVars.Earn(5000);
		g.Do("click GUI/Menu/Shop", "wait 0.5", "click GUI/Shop/Frame/Tabs/Items", "wait 0.5", "click GUI/Shop/Items/Lister/Skip1", "wait 0.5");
		Assert.Equal(3, m.GetEventCount(MissionEvent.jump));
		// Earning 5000 and paying 1100 for Skip1 reads -3900 here, and the skipped goal is filled
		// to its target of three jumps.
		Assert.Equal(-3900, StaticsVars.MyCoins.Get());
		// Once goal 1 is met it can no longer be skipped, so the second click charges nothing.
		Assert.False(m.CanSkip1());
		g.Do("click GUI/Shop/Items/Lister/Skip1", "wait 0.5");
		Assert.Equal(-3900, StaticsVars.MyCoins.Get());
		g.Do("click GUI/Shop/Items/Lister/Skip2", "wait 0.5", "click GUI/Shop/Items/Lister/Skip3", "wait 0.5");
		Assert.Equal(2, m.Multiply);
		// Skipping goals 2 and 3 completes the set: the multiplier becomes 2, every counter and
		// trip total is reset, and Skip1 is open again.
		Assert.Equal(0, m.GetEventCount(MissionEvent.jump) + m.GetEventCount(MissionEvent.coin) + (int)m.tripTotal.Sum());
		Assert.True(m.CanSkip1());
		// Three skips at 1100 and the 550 set payout give -(5000 - 3300 + 550) = -2250.
		Assert.Equal(-(5000 - 3 * 1100 + 550), StaticsVars.MyCoins.Get());
		Assert.Contains("Skip1/price: 1200", g.Do("wait 0.5", "show GUI/Shop/Items/Lister/Skip1"));
	}

	// Puts the letter challenge on a stored day, then starts again.
	static Game Day(Game g, int lastDay, int completed, int dayNumber, string word, int collected)
	{
		// Writes the five keys the challenge keeps, then restarts so the new game reads them at
		// start.
		PlayerPrefs.SetInt("lastDay", lastDay);
		PlayerPrefs.SetInt("Completed", completed);
		PlayerPrefs.SetInt("dayNumber", dayNumber);
		PlayerPrefs.SetString("todayString", word);
		PlayerPrefs.SetInt("CollectedIndex", collected);
		return g.Restart();
	}

	[Fact]
	public void DailyChalange_ContinuesAfterACompletedYesterdayResumesTodayElseRestarts()
	{
		var g = new Game(true);
		int today = DateTime.Now.DayOfYear;
		string word = GameServer.Server.Words[today % GameServer.Server.Words.Length];
		// Yesterday completed on day 4 continues: today's word from index 0, dayNumber 5, and the
		// day 5 tick shown.
		g = Day(g, DateTime.Now.AddDays(-1).DayOfYear, 1, 4, "نور", 3);
		Assert.Contains("continue", g.Log);
		Assert.Equal(word, DailyChalange.p.Str);
		Assert.Equal(0, DailyChalange.p.index);
		Assert.Equal(5, PlayerPrefs.GetInt("dayNumber"));
		Assert.True(DailyChalange.p.Day5GuiTick.renderer.enabled);

		// Today's stored, unfinished word with one letter collected resumes: the first box is on,
		// the second off, and the second day box is on.
		g = Day(g, today, 0, 2, "نور", 1);
		Assert.Contains("other enter", g.Log);
		Assert.Equal("نور", DailyChalange.p.Str);
		Assert.Equal("Letter-ن-on", Tex(DailyChalange.p.GUIBoxes[0]));
		Assert.Equal("Letter-و-off", Tex(DailyChalange.p.GUIBoxes[1]));
		Assert.Equal("DayOn", Tex(DailyChalange.p.DayGUIBox[1]));

		// An unfinished yesterday restarts the challenge: today's word, index 0, dayNumber back to
		// 1.
		g = Day(g, DateTime.Now.AddDays(-1).DayOfYear, 0, 3, "نور", 2);
		Assert.Contains("new chalange", g.Log);
		Assert.Equal(word, DailyChalange.p.Str);
		Assert.Equal(0, DailyChalange.p.index);
		Assert.Equal(1, PlayerPrefs.GetInt("dayNumber"));
		Assert.Equal("DayOn", Tex(DailyChalange.p.DayGUIBox[0]));
	}
}
