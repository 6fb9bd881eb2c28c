/*
 * Walks the shop through its windows: buying items, upgrades and skips, choosing and buying
 * characters and carpets, coin packs paid after a confirmed id, sponsor and SMS rewards, and the
 * scrolling lists. Stored coins are kept negated, so Coins negates them to give the amount shown.
 * Seen tests an object's world x scale, On asks whether a child of GUI is active in the hierarchy,
 * found by Transform.Find so an inactive one is still reached, and Lit whether its renderer is
 * enabled.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string L = "GUI/Shop/Items/Lister/";

	static int Coins() { return -StaticsVars.MyCoins.Get(); }
	static string Fa(string s) { return Kit.Fa(s); }
	static string Clip() { return GameObject.Find("SoundManager").audio.clip.name; }
	static bool Seen(string path) { return GameObject.Find(path).transform.lossyScale.x > 0; }
	static bool On(string path) { return GameObject.Find("GUI").transform.Find(path).gameObject.activeInHierarchy; }
	static bool Lit(string path) { return GameObject.Find(path).renderer.enabled; }

	[Fact]
	public void J17_ShopWindowsSoundsCoinsCountsAwardsAndWaitText()
	{
		var g = new Game(start: false);
		// Fields are split on #; an underscore turns into a space and each of the first three
		// ranks gets its own suffix, so 12_3 shows as 12 3 with the first suffix, then 45 and 67
		// with theirs.
		PlayerPrefs.SetString("AwardsText", "12_3#45#67#جایزه_اول");
		Application.LoadLevel(0);
		g.Do("wait 4", "click GUI/Menu/HelpMenu/Close", "wait 0.5", "click GUI/Menu/Awards", "wait 0.5");
		string s = g.Show("GUI/Menu/AwardsMenu");
		Assert.Contains("Ranks: 12 3" + Fa(" امتیاز") + "\\n45" + Fa(" سکه") + "\\n67" + Fa(" ثانیه"), s);
		Assert.Contains("Awards: " + Fa("جایزه اول"), s);
		StaticsVars.Earn(1200);
		g.Do("click GUI/Menu/AwardsMenu/Back", "wait 0.5", "click GUI/Menu/Shop", "wait 0.5");
		// The shop plays one of several clips, so any of the set is accepted.
		Assert.Contains(Clip(), new[] { "C0-other1", "C0-other2", "C0-other3", "C0-other4" });
		Assert.Contains("GUI/Shop/Frame/Coins: 1200", g.Show("GUI/Shop/Frame"));
		g.Do("click " + L + "Item01", "wait 0.3", "click GUI/Shop/Frame/Tabs/Coins", "wait 0.5");
		Assert.Contains(Clip(), new[] { "C0-other5", "C0-other6", "C0-other7" });
		Assert.True(On("Shop/Coins") && !On("Shop/Items"));
		Assert.Contains("GUI/Shop/Frame/Coins: 700", g.Show("GUI/Shop/Frame"));
		g.Do("click GUI/Shop/Frame/Tabs/HighScore", "wait 0.5", "click GUI/Shop/HighScore/GetScores", "wait 0.5");
		Assert.False(On("Shop/Frame/Tabs"));
		Assert.Contains("LastUpdate: " + Fa("در حال دریافت امتیازها"), g.Show("GUI/Shop/HighScore"));
		g.Do("click GUI/Shop/Frame/Close", "wait 0.3");
		Assert.False(On("Shop/Frame"));
		g.Do("click GUI/Menu/Earn", "wait 0.3");
		Assert.True(On("Shop/Earn"));
		g.Do("click GUI/Shop/Frame/Close", "wait 0.3", "click GUI/Menu/Play", "wait 1");
		s = g.Show("GUI/GameGUI");
		Assert.Contains("Item1/Count: 1", s);
		Assert.Contains("Item0/Count: 0", s);
	}

	[Fact]
	public void J18_BuyItemUpgradeSkipWhileOpenAndNoCash()
	{
		var g = new Game(start: false);
		StaticsVars.SaveMissions(0, 3);
		Application.LoadLevel(0);
		g.Do("wait 4", "click GUI/Menu/HelpMenu/Close", "wait 0.5");
		StaticsVars.Earn(6100);
		g.Do("click GUI/Menu/Shop", "wait 0.5", "click " + L + "Item01", "wait 0.3");
		Assert.Contains("Item01/Count: 1" + Fa(" عدد"), g.Show(L + "Item01"));
		// 6100 - 500 for Item01 = 5600; Skip1 then costs 1300, leaving 4300.
		Assert.Equal(5600, Coins());
		Assert.Contains("Skip1/price: 1300", g.Show(L + "Skip1"));
		g.Do("click " + L + "Skip1", "wait 0.5");
		Assert.Equal(4300, Coins());
		Assert.True(Lit(L + "Skip1/ItemDis"));
		Assert.False(Lit(L + "Skip2/ItemDis"));
		// Clicking the used Skip1 again spends nothing; Upgrade01 costs 3000, leaving 1300, and
		// its next level at 6000 is beyond that.
		g.Do("click " + L + "Skip1", "wait 0.5", "click " + L + "Upgrade01", "wait 0.3");
		Assert.Equal(1300, Coins());
		Assert.True(Lit(L + "Upgrade01/L1"));
		Assert.Contains("Upgrade01/price: 6000", g.Show(L + "Upgrade01"));
		Assert.False(Seen("GUI/Shop/NoCash"));
		g.Do("click " + L + "Upgrade01", "wait 0.5");
		// Without enough coins NoCash shows and nothing changes: coins stay 1300 and L2 stays
		// dark.
		Assert.True(Seen("GUI/Shop/NoCash"));
		Assert.Equal(1300, Coins());
		Assert.False(Lit(L + "Upgrade01/L2"));
	}

	[Fact]
	public void ShopRules_CarpetLimitUpgradeLadderAndExactCash()
	{
		var g = Game.Menu(coins: 5000 + 3000 + 6000 + 10000 + 15000 + 20000);
		g.Do("click GUI/Menu/Shop", "wait 0.5");
		// Six clicks buy only five carpets at 1000 each: the count stops at 5, stored -5, and the
		// Ghali window shows.
		for (int i = 0; i < 6; i++) g.Do("click " + L + "Item00", "wait 0.3");
		Assert.Equal(-5, ShopManager.p.MyItems[0].count.Get());
		Assert.True(Seen("GUI/Shop/Ghali"));
		g.Do("click GUI/Shop/Ghali/Close", "wait 0.3");
		Assert.False(Seen("GUI/Shop/Ghali"));
		int[] prices = { 3000, 6000, 10000, 15000, 20000 };
		foreach (int p in prices)
		{
			int before = Coins();
			g.Do("click " + L + "Upgrade02", "wait 0.3");
			// Each level costs the next price on the ladder, so five levels spend 54000 and leave
			// exactly 0, which raises no NoCash; at level 5 a further click buys nothing.
			Assert.Equal(p, before - Coins());
		}
		Assert.Equal(5, ShopManager.p.MyItems[2].Level);
		Assert.Equal(0, Coins());
		Assert.False(Seen("GUI/Shop/NoCash"));
		StaticsVars.Earn(20000);
		g.Do("click " + L + "Upgrade02", "wait 0.3");
		Assert.Equal(20000, Coins());
		Assert.Equal(5, ShopManager.p.MyItems[2].Level);
		// Buy leaves 299, too little for Item03, so its count stays 0 and NoCash shows.
		StaticsVars.Buy(20000 - 299);
		g.Do("click " + L + "Item03", "wait 0.5");
		Assert.Equal(299, Coins());
		Assert.Equal(0, ShopManager.p.MyItems[3].count.Get());
		Assert.True(Seen("GUI/Shop/NoCash"));
	}

	[Fact]
	public void J19_CarouselChoosesBuysAndSelectsACharacter()
	{
		var g = Game.Menu();
		// One drag of -205 moves the carousel one place, onto a character whose state text shows
		// it cannot be taken, so Select leaves the choice at 0.
		g.Do("click GUI/Menu/Characters", "wait 0.5", "drag GUI/Shop/Character/Carousel -205 0", "wait 0.5", "click GUI/Shop/Character/Select", "wait 0.5");
		string s = g.Show("GUI/Shop/Character");
		Assert.Contains("State: " + Fa("به زودی"), s);
		Assert.Contains("Name: " + Fa("سارا"), s);
		Assert.Equal(0, ShopManager.p.SelectedCharacter);
		// 410 moves two places the other way, to a character priced 3000 that the empty purse
		// cannot pay.
		g.Do("drag GUI/Shop/Character/Carousel 410 0", "wait 0.5", "click GUI/Shop/Character/Select", "wait 0.5");
		s = g.Show("GUI/Shop/Character");
		Assert.Contains("Name: " + Fa("پهلوان"), s);
		Assert.Contains("Price: 3000", s);
		Assert.Contains("NoCash: ", g.Show("GUI/Shop/Frame"));
		StaticsVars.Earn(3000);
		// With 3000 earned Select buys and selects it, spending all coins and changing the
		// player's material and greeting clip.
		g.Do("click GUI/Shop/Character/Select", "wait 1.5");
		Assert.Contains("State: " + Fa("انتخاب شده"), g.Show("GUI/Shop/Character"));
		Assert.Equal(0, Coins());
		Assert.Equal("Character4", GameObject.Find("Player/Player/Model").renderer.sharedMaterial.name);
		Assert.Equal("C4-salam0", SoundManager.p.salam[0].name);
	}

	[Fact]
	public void J20_CarpetShownBoughtSelectedAndKept()
	{
		var g = Game.Menu(coins: 2000);
		g.Do("click GUI/Menu/Shop", "wait 0.5", "click GUI/Shop/Items/Carpet1", "wait 0.3");
		string s = g.Show("GUI/Shop/Items");
		Assert.Contains("CarpetPrice: 2000", s);
		Assert.Contains("CarpetState: " + Fa("خرید"), s);
		Assert.Equal("Carpet1", ShopManager.p.CarpetObjectMaterial.mainTexture.name);
		// The 2000 carpet takes all coins and becomes selected; Carpet2 then shows NoCash.
		g.Do("click GUI/Shop/Items/CarpetBuy", "wait 0.3");
		Assert.Contains("CarpetState: " + Fa("انتخاب شده"), g.Show("GUI/Shop/Items"));
		Assert.Equal(0, Coins());
		g.Do("click GUI/Shop/Items/Carpet2", "wait 0.3", "click GUI/Shop/Items/CarpetBuy", "wait 0.3");
		Assert.True(On("Shop/Frame/NoCash") && Lit("GUI/Shop/Frame/NoCash"));
		g.Do("click GUI/Shop/Items/Carpet0", "wait 0.3");
		// Carpet0 is only selectable, not selected; the newline rules out the longer state text
		// that starts the same way.
		Assert.Contains("CarpetState: " + Fa("انتخاب") + "\n", g.Show("GUI/Shop/Items"));
		g = g.Restart();
		g.Do("click GUI/Menu/Shop", "wait 0.5");
		s = g.Show("GUI/Shop/Items");
		Assert.Contains("CarpetPrice: 2000", s);
		Assert.Contains("CarpetState: " + Fa("انتخاب شده"), s);
	}

	[Fact]
	public void J21_PackWaitsThenPaysOncePerConfirmedId()
	{
		using var g = Game.Menu(server: true);
		g.Do("click GUI/Menu/Coins", "wait 0.5", "click GUI/Shop/Coins/Lister/Pack010", "wait 0.5");
		// With the server unpaid the pack waits, then shows the server's Unpaid text and pays
		// nothing.
		Assert.Contains("Waiting/Text: " + Fa("لطفا صبر کنید"), g.Show("GUI/Shop/Waiting"));
		g.Do("wait 2");
		Assert.Contains("Text/Text: " + Fa(GameServer.Server.Unpaid), g.Show("GameManager/Text"));
		Assert.Equal(0, Coins());
		string id = StaticsVars.LoadBuyAdd().Trim();
		Assert.EndsWith("010", id);
		// Confirming the pending id twice pays 5000 only once.
		g.Do("send GameManager ConfirmBuyUssd ussd#" + id, "wait 0.5", "send GameManager ConfirmBuyUssd ussd#" + id);
		Assert.Equal(5000, Coins());
		Assert.Contains("Earn/Item02: 5000", g.Show("GameManager/Earn"));
		g.Server.Paid = true;
		g.Do("click GUI/Shop/Frame/Tabs/Coins", "wait 0.5", "click GUI/Shop/Coins/Lister/Pack100", "wait 3");
		// Once the server reports paid, Pack100 pays 80000 at once: 5000 + 80000 = 85000, and
		// Pack020 adds 12000 for 97000.
		Assert.Equal(85000, Coins());
		Assert.Contains("Earn/Item02: 80000", g.Show("GameManager/Earn"));
		g.Do("click GUI/Shop/Coins/Lister/Pack020", "wait 0.5");
		Assert.Contains("Waiting/Text: " + Fa("لطفا صبر کنید"), g.Show("GUI/Shop/Waiting"));
		g.Do("wait 3");
		Assert.Equal(97000, Coins());
		Assert.Contains("Earn/Item02: 12000", g.Show("GameManager/Earn"));
	}

	[Fact]
	public void ReceivedConfirm_PaysEachPendingIdOnce()
	{
		var g = Game.Menu();
		foreach (string id in new[] { "1010", "2020", "3050", "4100", "5030", "16010" }) StaticsVars.AddBuyID(id);
		// Ids ending 010, 020, 050 and 100 pay 5000, 12000, 35000 and 80000, each once however
		// often it is confirmed.
		int[] want = { 5000, 12000, 35000, 80000 };
		string[] ids = { "1010", "2020", "3050", "4100" };
		for (int i = 0; i < 4; i++)
		{
			int before = Coins();
			StaticsVars.ReceivedConfirm(ids[i]);
			StaticsVars.ReceivedConfirm(ids[i]);
			Assert.Equal(want[i], Coins() - before);
		}
		StaticsVars.ReceivedConfirm("5030");
		StaticsVars.ReceivedConfirm("6010");
		StaticsVars.ReceivedConfirm("9020");
		// 5030 is pending yet adds nothing, and 6010 and 9020 were never added, so the total stays
		// 132000; only 16010 is left pending, which 6010 did not match.
		Assert.Equal(132000, Coins());
		Assert.Equal("16010", StaticsVars.LoadBuyAdd().Trim());
	}

	[Fact]
	public void J22_EarnLinksAndSmsPayOnceAndHide()
	{
		var g = Game.Menu();
		g.Do("click GUI/Menu/Earn", "wait 0.5");
		string log = g.Do("click GUI/Shop/Earn/Lister/Lister/Sponsor1", "wait 1");
		Assert.Contains("OpenURL http://sponsor-one.example", log);
		// Sponsor1 pays 600 once and hides; clicking it again, then Sponsor2 and Sms, brings the
		// total to 1800.
		Assert.Equal(600, Coins());
		Assert.False(Seen("GUI/Shop/Earn/Lister/Lister/Sponsor1"));
		log = g.Do("click GUI/Shop/Earn/Lister/Lister/Sponsor1", "click GUI/Shop/Earn/Lister/Lister/Sponsor2", "wait 1", "click GUI/Shop/Earn/Lister/Lister/Sms", "wait 1");
		Assert.Contains("OpenURL http://sponsor-two.example", log);
		Assert.Equal(1800, Coins());
		Assert.False(Seen("GUI/Shop/Earn/Lister/Lister/Sms"));
		Assert.DoesNotContain("OpenURL", g.Do("drag GUI/Shop/Earn/Site 60 0"));
		Assert.Contains("OpenURL http://site.example/", g.Do("click GUI/Shop/Earn/Site"));
		g = g.Restart();
		g.Do("click GUI/Menu/Earn", "wait 0.5", "click GUI/Shop/Earn/Lister/Lister/Sponsor2", "wait 1");
		// After a restart Sponsor2 stays hidden and pays no more.
		Assert.False(Seen("GUI/Shop/Earn/Lister/Lister/Sponsor2"));
		Assert.Equal(1800, Coins());
	}

	[Fact]
	public void J23_ListsScrollByTouchButtonsAndCalls()
	{
		var g = Game.Menu();
		const string P = "GUI/Menu/InfoMenu/Lister";
		Transform l = GameObject.Find(P + "/Lister").transform;
		g.Do("click GUI/Menu/Info", "wait 0.5");
		for (int i = 0; i < 30; i++) Assert.Equal(-1.4f * i, GameObject.Find(P + "/Lister/BTN" + i).transform.localPosition.y, 3);
		g.Do("click GUI/Menu/InfoMenu/Down", "wait 1");
		Assert.Equal(3, l.localPosition.y, 0);
		g.Do("click " + P + "/Lister/BTN3", "wait 1");
		// Down scrolls 3, clicking BTN3 scrolls 3 more, and Up scrolls 3 back.
		Assert.Equal(6, l.localPosition.y, 0);
		g.Do("click GUI/Menu/InfoMenu/Up", "wait 1");
		Assert.Equal(3, l.localPosition.y, 0);
		g.Do("send " + P + " GoFirst", "wait 1");
		// GoFirst returns to the top, after which the list settles between 0.3 and 1 within 4 s.
		Assert.Equal(0, l.localPosition.y, 1);
		g.Do("wait 4");
		Assert.InRange(l.localPosition.y, 0.3f, 1);
		g.Do("drag " + P + " 0 300");
		float y = l.localPosition.y;
		// A drag of 300 moves the list 2..6 at once, and it glides more than 5 further in 1.5 s.
		Assert.InRange(y, 2, 6);
		g.Do("wait 1.5");
		Assert.True(l.localPosition.y > y + 5);
		g.Do("send GUI/Menu/HelpMenu/Lister Remove 1");
		Assert.Null(GameObject.Find("GUI/Menu/HelpMenu/Lister/Lister/01"));
		Assert.NotNull(GameObject.Find("GUI/Menu/HelpMenu/Lister/Lister/02"));
	}
}
