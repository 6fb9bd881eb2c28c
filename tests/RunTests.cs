// J7-J16: the run, driven by keys and clicks as a player does; then rules of crashes and controls the jobs rest on.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests
{
	static Motor M => GameManager.p.Player.GetComponent<Motor>();
	static Vector3 P => GameManager.p.Player.transform.position;
	static string Text(string path) => GameObject.Find(path).GetComponent<TextMesh>().text;

	// A first start (with coins saved and the shop items bought, if given), the help closed, Play clicked and the run under way.
	static Game Play(bool server = false, int coins = 0, params string[] buy)
	{
		var g = Game.Menu(server, coins);
		if (buy.Length > 0)
		{
			g.Do("click GUI/Menu/Shop", "wait 0.3");
			foreach (string b in buy) g.Do("click GUI/Shop/Items/Lister/" + b, "wait 0.3");
			g.Do("click GUI/Shop/Frame/Close", "wait 0.3");
		}
		g.Do("click GUI/Menu/Play", "wait 0.6");
		return g;
	}

	// Runs in lane 0 until the road brings `name` 2..10 units ahead (restarting the run if it has not come by 950 m).
	static Transform Reach(Game g, string name)
	{
		for (int i = 0; i < 3000; i++)
		{
			GameObject o = GameObject.Find("_Mavane/" + name);
			if (o && o.transform.position.z - P.z is > 2 and < 10) return o.transform;
			// Score is kept negated, so -Score is the distance shown; past 950 the run is
			// restarted through the pause menu and the search starts over on a fresh road.
			if (-GameManager.p.Score > 950)
			{
				g.Do("key Escape", "click GUI/PauseMenu/Restart", "wait 1.2");
				// Cleared after the restart, as J14 also does, so the flag does not carry into
				// later games.
				StaticsVars.autoGameStart = false;
			}
			g.Do("wait 0.1");
		}
		// After 3000 steps of 0.1 s with no match the result is null, and Take then fails on
		// o.parent.
		return null;
	}

	// Steers onto the pickup `name` in lane -1 and back; returns the pattern it lay in.
	static Transform Take(Game g, string name)
	{
		// The pattern is read first because taking the pickup destroys o, after which its parent
		// can no longer be reached.
		Transform o = Reach(g, name), pattern = o.parent.parent;
		g.Do("key LeftArrow");
		// Waits at most 50 x 0.02 = 1 s, stopping as soon as Unity reports the pickup destroyed.
		for (int k = 0; k < 50 && o; k++) g.Do("wait 0.02");
		g.Do("key RightArrow");
		return pattern;
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so this is true only for an active object at that
	/// path.
	/// </summary>
	static bool Shown(string path) => GameObject.Find(path) != null;

	[Fact]
	public void J7_PlayRunsAlongNewPatternsScoringDistanceTimesMultiplier()
	{
		var g = Play();
		Assert.Contains("\nhi\n", g.Log);
		Assert.Contains("GUI/GameGUI/Score: 00000", g.Show("GUI/GameGUI"));
		GameObject first = RoadManager.p.Ps[0];
		g.Do("key Space", "wait 0.9", "key Space", "wait 0.9", "key Space");
		Assert.Null(GameObject.Find("GUI/Menu"));
		// Polls up to 40 s of game time until the log names a cloned W pattern.
		for (int i = 0; i < 40 && !Regex.IsMatch(g.Log, @"W\d[ab]\(Clone\)"); i++) g.Do("wait 1");
		Assert.Equal("2", Text("GUI/GameGUI/Multiply"));
		int score = int.Parse(Text("GUI/GameGUI/Score"));
		// With the multiplier at 2 the shown score is about twice the distance run, within 10
		// points.
		Assert.InRange(score, 2 * P.z - 10, 2 * P.z + 10);
		Assert.True(score >= 1000 && Mathf.Abs(P.x) < 0.1f && M.speed > 24);
		Assert.Matches(@"W\d[ab]\(Clone\)", g.Log);
		// Compared with == so Unity's override counts a destroyed object as null; Assert.Null
		// would test the C# reference, which stays set.
		Assert.True(first == null);
		Assert.Equal(3, RoadManager.p.Ps.Count);
	}

	[Fact]
	public void J8_ArrowsChangeLaneJumpAndSlideCountedPerLane()
	{
		var g = Play();
		g.Do("key LeftArrow", "key Space", "wait 0.2");
		Assert.True(M.Line == -1 && P.x < -2 && P.y > 1.5f);
		// Presses past an edge lane are ignored: from -1 the extra LeftArrow stays at -1, and four
		// RightArrows stop at 1.
		g.Do("key LeftArrow", "key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow");
		Assert.Equal(1, M.Line);
		g.Do("key LeftArrow", "wait 1");
		Assert.True(M.Line == 0 && Mathf.Abs(P.x) < 0.1f);
		g.Do("key UpArrow", "wait 1", "key F");
		Assert.Equal(0.5f, GameManager.p.Player.GetComponent<CharacterController>().height);
		g.Do("wait 1", "key DownArrow", "wait 1");
		MissionManager mm = MissionManager.p;
		// Totals are indexed by lane -1, 0, 1: the Space jump was in lane -1 and UpArrow in lane
		// 0, while F and DownArrow both slid in lane 0.
		Assert.Equal(new[] { 1, 1, 0 }, mm.jumpTotal);
		Assert.Equal(new[] { 0, 2, 0 }, mm.crowlTotal);
		Assert.True(mm.tripTotal[0] > 0 && mm.tripTotal[1] > 50 && mm.tripTotal[2] > 0);
	}

	[Fact]
	public void J9_CoinsCountAndMagnetPullsThemWhileItsBarShows()
	{
		var g = Play(false, 3500, "Item01", "Upgrade01");
		// The start coins are gathered before the run takes them, and later compared with == so
		// destroyed ones count as null.
		GameObject[] coins = GameObject.Find("Start/_Coins").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
		g.Do("wait 1.2");
		Assert.All(coins, c => Assert.True(c == null));
		Assert.Equal("5X", Text("GUI/GameGUI/Coins"));
		Assert.True(GameObject.Find("Player/CoinStar").animation.isPlaying);
		Assert.False(Shown("GUI/GameGUI/MagnetBar"));
		g.Do("key W");
		float t0 = Time.time;
		bool pulled = false;
		for (int i = 0; i < 100 && !pulled; i++)
		{
			g.Do("wait 0.02");
			pulled = RoadManager.p.Ps.SelectMany(p => p.transform.Find("_Coins").Cast<Transform>()).Any(c => c.position.y > 1.05f);
		}
		Assert.True(pulled);
		// Waits until 14.5 s after W: the bar is still up then and gone 0.7 s later, so the magnet
		// lasts between 14.5 and 15.2 s. Invariant formatting keeps a dot as the decimal sign in
		// any culture.
		g.Do(FormattableString.Invariant($"wait {t0 + 14.5f - Time.time}"));
		Assert.True(Shown("GUI/GameGUI/MagnetBar/Bar"));
		g.Do("wait 0.7");
		Assert.False(Shown("GUI/GameGUI/MagnetBar/Bar") || GameManager.p.HasMagnet);
	}

	[Theory]
	[InlineData("Carpet", CtrlMode.fly, "FlyBar", 18, 70)]
	[InlineData("Shoes", CtrlMode.extraJump, "ExtraBar", 20, 60)]
	[InlineData("Cart", CtrlMode.kaleske, "KaleskeBar", 20, 70)]
	public void J10_PickupSwitchesModeUntilItsBarRunsOut(string pickup, CtrlMode mode, string bar, float seconds, float fov)
	{
		var g = Play();
		Take(g, pickup);
		float t0 = Time.time;
		Assert.Equal(mode, M.ctrlMode);
		// Found while the bar is shown; its x shrinks as the mode's time runs down.
		Transform b = GameObject.Find("GUI/GameGUI/" + bar + "/Bar").transform;
		float x = b.localPosition.x;
		g.Do("wait 1");
		Assert.True(b.localPosition.x < x);
		Assert.InRange(Camera.main.fov, fov - 2, fov + 0.1f);
		// Checks the mode still holds 0.5 s before `seconds` run out and has ended 0.5 s after,
		// e.g. the cart from 19.5 to 20.5 s after the pickup.
		g.Do(FormattableString.Invariant($"wait {t0 + seconds - 0.5f - Time.time}"));
		Assert.Equal(mode, M.ctrlMode);
		g.Do("wait 1");
		Assert.Equal(CtrlMode.normal, M.ctrlMode);
		Assert.False(Shown("GUI/GameGUI/" + bar + "/Bar"));
	}

	[Fact]
	public void J10_SuperBreaksObstaclesAndMovingOnesSlide()
	{
		var g = Play();
		Transform moving = Take(g, "Super").Find("_Mavane/Moving");
		Kit.AddClip(moving.animation, Kit.Clip("Sway", 30)).Play("Sway"); // an animation of its own under way when it is met
		float t0 = Time.time, z = moving.position.z;
		Assert.True(M.isSuper && GameObject.Find("Player/SuperParticle").GetComponent<ParticleEmitter>().emit);
		// Moving to lane 1, near x = 3, pushes the moving obstacle back along z while super.
		g.Do("key RightArrow", "wait 0.1");
		Assert.True(moving.position.z < z);
		var met = new System.Collections.Generic.HashSet<GameObject>();
		// For 8.5 s every B-tagged object within 1 unit of x = 3 and from 1 behind to 5 ahead of
		// the player is recorded as met; the loop runs to 9 s so the last of them is passed.
		while (Time.time < t0 + 9)
		{
			g.Do("wait 0.1");
			foreach (GameObject o in GameObject.FindGameObjectsWithTag("B"))
				if (Time.time < t0 + 8.5f && Mathf.Abs(o.transform.position.x - 3) < 1 && o.transform.position.z - P.z is > -1 and < 5) met.Add(o);
		}
		// Still playing means no crash; at least one met obstacle was destroyed and every other
		// became a trigger.
		Assert.Equal(GameMode.playing, GameManager.p.GMode);
		Assert.Contains(met, o => o == null);
		Assert.All(met, o => Assert.True(o == null || o.collider.isTrigger));
		Assert.False(moving.collider.enabled);
		g.Do("wait 1.5");
		Assert.False(M.isSuper);
	}

	[Fact]
	public void J11_QWEUseBoughtItemsAndReportEachToTheServer()
	{
		// 2200 coins buy all three items; `using` disposes the game after the test.
		using var g = Play(true, 2200, "Item00", "Item01", "Item02");
		Assert.Equal("1", Text("GUI/GameGUI/Item0/Count"));
		g.Do("key Q", "wait 0.5");
		Assert.Equal(CtrlMode.fly, M.ctrlMode);
		g.Do("key E", "wait 0.5");
		Assert.Equal(CtrlMode.extraJump, M.ctrlMode);
		g.Do("key W", "wait 0.5");
		Assert.True(GameManager.p.HasMagnet);
		Assert.All(ShopManager.p.MyItems.Take(3), i => Assert.Equal(0, i.count.Get()));
		string id = g.Get<UserManager>("GUI/Shop/_userManager").getUserId();
		foreach (string item in new[] { "carpet", "magnet", "shoes" })
			Assert.Equal("2", g.Server.Answer("use", new System.Collections.Specialized.NameValueCollection { { "id", id }, { "item", item } }));
	}

	[Theory]
	[InlineData(600)]
	[InlineData(0)]
	public void J12_SideWallSendsBackFrontObstacleEndsTheRunSaveMe(int coins)
	{
		var g = Play(false, coins);
		// Hitting the side wall sends the player back to lane 0 and brings the chaser within 2.
		g.Do("key LeftArrow", "wait 0.6");
		Assert.True(M.Line == 0 && GameObject.Find("Enemy").GetComponent<Enemy>().Distance == 2);
		g.Do("key RightArrow");
		// Polls up to 3 s for the SaveMe window after the front obstacle.
		for (int i = 0; i < 60 && !Shown("GameManager/SaveMe"); i++) g.Do("wait 0.05");
		Assert.True(GameManager.p.GMode == GameMode.finished && GameObject.Find("Player/Player/Model").animation["Die"].enabled);
		Assert.EndsWith(" 100", Text("GameManager/SaveMe/Price"));
		float z = P.z;
		g.Do("key S", "wait 0.5");
		if (coins > 0)
		{
			Assert.True(GameManager.p.GMode == GameMode.playing && P.z > z + 5);
			// Coins are stored negated: 600 is held as -600, and after paying 100 it holds -500,
			// which is 100 - 600.
			Assert.Equal(100 - coins, StaticsVars.MyCoins.Get());
		}
		else
		{
			// With no coins NoCash shows, and the score window only appears after about 2 s.
			Assert.True(Shown("GameManager/NoCash") && !Shown("GUI/Shop/Score"));
			g.Do("wait 2");
			Assert.True(Shown("GUI/Shop/Score"));
		}
	}

	[Fact]
	public void J12_EndOfTheRoadEndsTheRun()
	{
		var g = Play();
		// With the next waypoint index set to 1000 the run ends at once, and the score window
		// follows about a second later.
		g.Do("set RoadManager Waypoint.nextNode 1000", "wait 0.1");
		Assert.True(GameManager.p.GMode == GameMode.finished && !M.Running);
		g.Do("wait 1.1");
		Assert.True(Shown("GUI/Shop/Score"));
	}

	[Fact]
	public void J13_ScoreWindowCountsRunCoinsIntoTheTotalAndSavesTheBest()
	{
		var g = Play(false, 50);
		// RightArrow after 3 s steers into a crash, and the score window is awaited up to 10 s.
		g.Do("wait 3", "key RightArrow");
		for (int i = 0; i < 100 && !Shown("GUI/Shop/Score"); i++) g.Do("wait 0.1");
		int score = -GameManager.p.Score, coins = -GameManager.p.Coins.Get();
		Assert.True(coins > 6);
		Assert.Equal(new[] { score, coins, 50 }, new[] { "Score", "RunCoins", "Total" }.Select(t => int.Parse(Text("GUI/Shop/Score/" + t))));
		var totals = new System.Collections.Generic.List<int>();
		// While coins move from RunCoins to Total their sum stays 50 + coins, so no coin is lost
		// or doubled mid-count; more than two distinct totals show it takes several frames.
		for (int i = 0; i < 200 && Text("GUI/Shop/Score/RunCoins") != "0"; i++)
		{
			g.Do("wait 0.02");
			totals.Add(int.Parse(Text("GUI/Shop/Score/Total")));
			Assert.Equal(50 + coins, totals.Last() + int.Parse(Text("GUI/Shop/Score/RunCoins")));
		}
		Assert.True(totals.Distinct().Count() > 2 && totals.Last() == 50 + coins);
		// The final score is distance plus 4 per coin, e.g. 300 m with 10 coins shows 340.
		Assert.Equal((score + 4 * coins).ToString(), Text("GUI/Shop/Score/Score"));
		Assert.Equal(-(50 + coins), StaticsVars.MyCoins.Get());
		// The bests keep the parts apart: distance alone, coins, and the run's time cast down to
		// whole seconds.
		Assert.Equal(new[] { score, coins, (int)GameManager.p.time }, new[] { StaticsVars.LoadHighScore(), StaticsVars.LoadHighCoin(), StaticsVars.LoadHighTime() });
		g.Do("click GUI/Shop/Score/Home", "wait 1");
		Assert.Contains("GUI/Menu/BestScore: " + (score + 4 * coins) + " :", g.Show("GUI/Menu"));

		// A later run worth less than the best (distance + coins x 4), though longer than the best's distance, leaves the best.
		StaticsVars.SaveHighScore(10);
		StaticsVars.SaveHighCoin(100);
		g.Do("click GUI/Menu/Play", "wait 0.6", "key RightArrow");
		for (int i = 0; i < 100 && !Shown("GUI/Shop/Score"); i++) g.Do("wait 0.1");
		Assert.True(-GameManager.p.Score > 10);
		Assert.Equal(new[] { 10, 100 }, new[] { StaticsVars.LoadHighScore(), StaticsVars.LoadHighCoin() });
	}

	[Fact]
	public void J14_EscapePausesAndResumesHomeAndRestart()
	{
		var g = Play();
		g.Do("key Escape");
		float z = P.z;
		g.Do("wait 1");
		Assert.True(Shown("GUI/PauseMenu") && Time.timeScale == 0 && P.z == z);
		g.Do("key Escape", "wait 0.5");
		Assert.True(!Shown("GUI/PauseMenu") && P.z > z + 5);
		// Restart leaves autoGameStart set, so finally clears it even if an assertion fails.
		try
		{
			g.Do("key Escape", "click GUI/PauseMenu/Restart", "wait 1.5");
			Assert.True(GameManager.p.GMode == GameMode.playing && P.z > 5 && !Shown("GUI/Menu") && Time.timeScale == 1);
			g.Do("key Escape", "click GUI/PauseMenu/Home", "wait 1");
			Assert.True(GameManager.p.GMode == GameMode.ready && Shown("GUI/Menu/Play"));
		}
		finally { StaticsVars.autoGameStart = false; }
	}

	[Fact]
	public void J15_ChaserKeepsFarButNearForFiveSecondsAfterAStumble()
	{
		var g = Play();
		Transform e = GameObject.Find("Enemy").transform;
		// The chaser keeps 8 units back, closes to 2 on the stumble, is still there 4.1 s later
		// and back at 8 after 6.1 s.
		Assert.Equal(8, P.z - e.position.z, 0.5);
		g.Do("key LeftArrow", "wait 0.6");
		Assert.Equal(2, P.z - e.position.z, 0.5);
		g.Do("wait 3.5");
		Assert.Equal(2, P.z - e.position.z, 0.5);
		g.Do("wait 2");
		Assert.Equal(8, P.z - e.position.z, 0.5);
	}

	[Fact]
	public void J16_CameraAndSceneryDoTheirWorkDuringARun()
	{
		var g = Play();
		Transform sign = GameObject.Find("Sign").transform, orb = GameObject.Find("Magic/Orb0").transform, cam = Camera.main.transform;
		MyAnimator bird = GameObject.Find("Bird").GetComponent<MyAnimator>();
		Renderer[] flag = GameObject.Find("Flag").GetComponentsInChildren<Renderer>();
		float sy = sign.eulerAngles.y, r = Vector3.Distance(orb.position, orb.parent.position);
		Vector3 o = orb.position;
		g.Do("send Bird Play wave", "wait 0.1");
		Assert.True(bird.PlayingAnim.name == "wave" && bird.renderer.material.mainTexture.name.StartsWith("Wave"));
		g.Do("wait 0.3");
		Assert.Equal("idle", bird.PlayingAnim.name);
		// An event is sent once, though its frame lasts several updates.
		bird.animations[0].speed = 0.25f;
		bird.animations[0].events = new[] { new AnimEvent { frame = 2, obj = MissionManager.p.gameObject, func = "AddPickItem02" } };
		g.Do("send Bird Play idle", "wait 0.5");
		Assert.Equal(1, MissionManager.p.pickItem02Total);
		var frames = new System.Collections.Generic.HashSet<int>();
		for (int i = 0; i < 5; i++)
		{
			g.Do("wait 0.02");
			// Exactly one flag renderer is on at each step, and more than one index over five
			// steps shows the frames cycle.
			Assert.Single(flag, f => f.enabled);
			frames.Add(Array.FindIndex(flag, f => f.enabled));
		}
		Assert.True(frames.Count > 1);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(sy, sign.eulerAngles.y)) > 10);
		Assert.True(Vector3.Distance(o, orb.position) > 0.1f);
		// The orb moves yet stays at its radius from its parent, to 2 decimals.
		Assert.Equal(r, Vector3.Distance(orb.position, orb.parent.position), 2);
		Assert.Equal(P, GameObject.Find("Sky").transform.position);
		Assert.Equal(P, GameObject.Find("Light").transform.position);
		Vector3 sh = GameObject.Find("Shadow").transform.position;
		Assert.True(sh.x == P.x && sh.z == P.z && Mathf.Abs(sh.y - 1.03f) < 0.01f);
		Assert.Equal("Day", GameObject.Find("DayLight").GetComponent<DayLight>().Objects[0].Mat.name);
		Assert.Matches("label: FPS= 5[01]", g.Show());
		// The camera trails 6 units behind and 4 up, and drops below 3.5 during the F slide.
		Assert.True(Mathf.Abs(cam.position.z - (P.z - 6)) < 0.5f && Mathf.Abs(cam.position.y - 4) < 0.1f);
		g.Do("key F", "wait 0.4");
		Assert.True(cam.position.y < 3.5f);
		SuperManObjectsTrigger mv = Reach(g, "Message").GetComponent<TriggerSendMessage>().Obj.GetComponent<SuperManObjectsTrigger>();
		Assert.False(mv.moving);
		g.Do("wait 0.5");
		Assert.True(mv.moving);
		Transform turn = Reach(g, "Turn");
		// Waits until the turn is within 3.5 units before the drag on Item2 turns the player.
		for (int i = 0; i < 50 && turn.position.z - P.z > 3.5f; i++) g.Do("wait 0.02");
		g.Do("drag GUI/GameGUI/Item2 200 0");
		Assert.True(GameManager.p.Player.transform.eulerAngles.y > 1);
		g.Do("key RightArrow");
		for (int i = 0; i < 200 && GameManager.p.GMode == GameMode.playing; i++) g.Do("wait 0.02");
		var fovs = Enumerable.Range(0, 5).Select(i => { g.Do("wait 0.02"); return Camera.main.fov; }).ToList();
		Assert.True(fovs.All(f => f >= 70 && f <= 80) && fovs.Distinct().Count() > 2);
	}

	[Fact]
	public void Crash_CartTakesOneHitSaveMePriceAndOncePerRun()
	{
		var g = Play(false, 600);
		Take(g, "Cart");
		g.Do("key RightArrow");
		// Within 10 s, before the cart's 20 s are up, the cart ends yet the run goes on, in normal
		// mode with super on.
		for (int i = 0; i < 500 && M.ctrlMode == CtrlMode.kaleske; i++) g.Do("wait 0.02");
		Assert.True(GameManager.p.GMode == GameMode.playing && M.ctrlMode == CtrlMode.normal && M.isSuper);
		g.Do("key LeftArrow");
		for (int i = 0; i < 100 && -GameManager.p.Score < 1000; i++) g.Do("wait 1");
		g.Do("key RightArrow");
		for (int i = 0; i < 500 && !Shown("GameManager/SaveMe"); i++) g.Do("wait 0.02");
		// This later crash is priced 250, not the 100 seen for an early one.
		Assert.EndsWith(" 250", Text("GameManager/SaveMe/Price"));
		g.Do("key S");
		Assert.True(GameManager.p.GMode == GameMode.playing && StaticsVars.MyCoins.Get() == -350);
		for (int i = 0; i < 500 && GameManager.p.GMode == GameMode.playing; i++) g.Do("wait 0.02");
		// A second crash in the same run ends it with no SaveMe offered.
		Assert.True(GameManager.p.GMode == GameMode.finished && !Shown("GameManager/SaveMe"));
		g.Do("wait 1.1");
		Assert.True(Shown("GUI/Shop/Score"));
	}

	[Fact]
	public void Controls_EmptyItemsDoNothingAirJumpIsKeptHitsFromBelowIgnored()
	{
		var g = Play();
		// With no items bought, Q, W and E change nothing and log no download error.
		Assert.DoesNotContain("Error downloading", g.Do("key Q", "key W", "key E", "wait 0.3"));
		Assert.True(M.ctrlMode == CtrlMode.normal && !GameManager.p.HasMagnet);
		g.Do("key Space", "wait 0.2", "key Space");
		// The second Space, pressed in the air, is kept: it is counted only after landing, raising
		// the lane-0 total from 1 to 2.
		Assert.Equal(1, MissionManager.p.jumpTotal[1]);
		g.Do("wait 1");
		Assert.Equal(2, MissionManager.p.jumpTotal[1]);
		// A block raised 2.3 units ahead of the player forms a roof; jumping into it from below
		// sets CollisionFlags.Above without ending the run.
		GameObject roof = Road.Block("Mive", "B", null, 0, P.z + 20, 2, 1.2f, 14);
		roof.transform.position += Vector3.up * 2.3f;
		for (int i = 0; i < 100 && P.z < roof.transform.position.z - 5; i++) g.Do("wait 0.02");
		g.Do("key Space");
		bool above = false;
		for (int i = 0; i < 50; i++)
		{
			g.Do("wait 0.02");
			above |= (GameManager.p.Player.GetComponent<CharacterController>().collisionFlags & CollisionFlags.Above) != 0;
		}
		Assert.True(above && GameManager.p.GMode == GameMode.playing);
	}
}
