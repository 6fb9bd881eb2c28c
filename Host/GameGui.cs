// Scene 1's GUI, all in front of the GUI camera: menu and panels, the run's GUI, pause, shop windows and the managers' windows.
using UnityEngine;
using static Kit;

public static partial class GameScene
{
	// A text field: clicking it gives it the keyboard (SetFocus), KeyBoard sends what is typed to its TestText.
	static TestText Field(string name, GameObject parent, float x, float y, string text = "")
	{
		// Field and Label both put a TestText on a text mesh; only Field adds the box and
		// SetFocus, so a Label shows text but cannot take the keyboard.
		TextMesh t = Text(name, parent, x, y);
		Box(t.gameObject, 3, 0.6f, 0.2f);
		t.gameObject.AddComponent<SetFocus>();
		var f = t.gameObject.AddComponent<TestText>();
		f.Text = text;
		return f;
	}

	static TestText Label(string name, GameObject parent, float x, float y, string text = "")
	{
		var f = Text(name, parent, x, y).gameObject.AddComponent<TestText>();
		f.Text = text;
		return f;
	}

	// A MultiLineTextView: Persian text broken into lines of about 20 letters.
	static void View(string name, GameObject parent, float x, float y, string text)
	{
		var v = Text(name, parent, x, y).gameObject.AddComponent<MultiLineTextView>();
		v.Text = text;
		v.WarpModeLine = 20;
	}

	/// <summary>
	/// The tick is a child text at x 0.8 on the button; callers keep the returned object in fields
	/// such as MusicC and ShowWarningCheck.
	/// </summary>
	static GameObject Check(GameObject button) { return Text("Check", button, 0.8f, 0, "✓").gameObject; }

	// A menu panel at scale zero (or, with slide, right of the screen); the menu's clips Show<key> and Hide<key> bring it in and out.
	static GameObject Panel(GameObject menu, string name, string key, bool slide = false)
	{
		GameObject p = Obj(name, menu, slide ? 30 : 0, 0, -1);
		Plate(p);
		// The clips live on the menu's Animation and address the panel by its name as a path from
		// the menu, so the panel must stay a direct child under that name; in Menu, Anim(menu)
		// runs before the first Panel call.
		Animation a = menu.animation;
		// A sliding panel starts at x 30 and its clips move localPosition.x from 30 to 0 for Show
		// and back for Hide; the other kind scales from 0 to 1 and back, both in 0.3 s.
		if (slide)
		{
			AddClip(a, Slide("Show" + key, name, 30, 0));
			AddClip(a, Slide("Hide" + key, name, 0, 30));
			return p;
		}
		p.transform.localScale = Vector3.zero;
		AddClip(a, ScaleClip("Show" + key, name, 0, 0, 0.3f, 1));
		AddClip(a, ScaleClip("Hide" + key, name, 0, 1, 0.3f, 0));
		return p;
	}

	static AnimationClip Slide(string clip, string path, float from, float to)
	{
		// For example Slide("ShowInfo", "InfoMenu", 30, 0) gives a 0.3 s clip whose x curve runs
		// linearly from 30 to 0.
		AnimationClip c = Clip(clip, 0.3f);
		c.SetCurve(path, typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, from, 0.3f, to));
		return c;
	}

	// A list as Lister scrolls it: the outer object holds Lister (and a plate to drag on), the inner "Lister" the items.
	static GameObject List(GameObject parent, string name, float endClamp, bool plate = true)
	{
		// endClamp goes to the Lister component; with plate the outer object also gets a box to
		// drag on.
		GameObject o = Obj(name, parent);
		var l = o.AddComponent<Lister>();
		l.EndClamp = endClamp;
		if (plate) Box(o, 8, 6, 0.1f, false, 0, 0.2f);
		// Returns the inner object that holds the items, not the one with Lister, so callers reach
		// the component through transform.parent.
		return Obj("Lister", o);
	}

	static void Gui(GameObject gui)
	{
		Menu(gui);
		GameGui(gui);
		GameObject pause = Obj("PauseMenu", gui, 0, 0, 4);
		Plate(pause);
		Button("Resume", pause, 0, 0, fmmO, "Resume");
		Button("Home", pause, -2, -1.5f, fmmO, "GoHome");
		Button("Restart", pause, 2, -1.5f, fmmO, "Restart");
		mm.PauseTexts = new[] { Text("Goal1", pause, 0, 2.8f), Text("Goal2", pause, 0, 2.2f), Text("Goal3", pause, 0, 1.6f) };
		fmm.PauseMenu = pause;
		GameObject cb = Obj("ComeBack", gui, 0, 0, 4);
		Plate(cb);
		fmm.code = Field("Code", cb, 0, 1);
		fmm.code.isTextFieldEng = true;
		fmm.ErrorText = Label("Error", cb, 0, 0);
		Button("Send", cb, 0, -1, fmmO, "SendRequest");
		Button("Close", cb, 3, -2.5f, fmmO, "HideComeBackCoins");
		fmm.comeBackMenu = cb;
		GameObject dh = Obj("DailyHelp", gui, 0, 0, 4);
		Plate(dh);
		View("Text", dh, 0, 1, "هر روز یک کلمه: حرف هایش را در راه جمع کن و جایزه بگیر");
		Button("Close", dh, 3, -2.5f, fmmO, "HideDailyHelp");
		fmm.DailyHelpMenu = dh;
		GameObject award = Window("Award", gui, 0, 2.2f, 2, 2);
		Text("Item02", award, 0, 0);
		mm.NotifAward = award;
		Shop();
		Windows();
		// These three are built active so all their parts and references exist, then switched off
		// together with their children.
		pause.SetActiveRecursively(false);
		cb.SetActiveRecursively(false);
		dh.SetActiveRecursively(false);
	}

	static void Menu(GameObject gui)
	{
		GameObject menu = Obj("Menu", gui, 0, 0, 6);
		// Menu-Hide has an empty path, so it scales the menu object itself from 1 to 0 over 0.5 s.
		AddClip(Anim(menu), ScaleClip("Menu-Hide", "", 0, 1, 0.5f, 0));
		fmm.Menu = menu;
		Button("Play", menu, 0, -1, fmmO, "PlayGame");
		// The number strings are ShopManager window indices from Shop: 1 characters, 2 items, 3
		// coins, 4 high score, 6 earn; window 5, the score, has no menu button.
		Button("Shop", menu, -3, -2.5f, shopO, "ShowWindow", "2");
		Button("Characters", menu, -1, -2.5f, shopO, "ShowWindow", "1");
		Button("Coins", menu, 1, -2.5f, shopO, "ShowWindow", "3");
		Button("Earn", menu, 3, -2.5f, shopO, "ShowWindow", "6");
		Button("HighScore", menu, 4.4f, 0, shopO, "ShowWindow", "4");
		Button("Settings", menu, -4.4f, 3.2f, fmmO, "Settings", "Show");
		Button("Missions", menu, -2.4f, 3.2f, fmmO, "Misiions", "Show");
		Button("Info", menu, -0.4f, 3.2f, fmmO, "Info", "Show");
		Button("Awards", menu, 1.6f, 3.2f, fmmO, "Awards", "Show");
		Button("Help", menu, 3.6f, 3.2f, fmmO, "Helps", "Show");
		Button("Daily", menu, 4.4f, 1.5f, fmmO, "Daily", "Show");
		Button("ComeBack", menu, -4.4f, 1.5f, fmmO, "ComeBackCoin", "Show");
		Button("Register", menu, -4.4f, 0, fmmO, "WantRegister");
		Button("Exit", menu, -4.4f, -3.3f, fmmO, "quit");
		Box(Model("Quit", menu, 4.4f, -3.3f), 1.2f, 0.6f, 0.2f).gameObject.AddComponent<ExitApplication>();
		fmm.HighScoreText = Text("BestScore", menu, 0, 1.5f, " :" + Fa("بهترین امتیاز"));

		GameObject st = Panel(menu, "SettingsMenu", "Settings");
		fmm.MusicC = Check(Button("Music", st, -3, 2, fmmO, "ToggleMusic"));
		fmm.SoundC = Check(Button("Sound", st, -3, 1, fmmO, "ToggleSound"));
		fmm.FullScreenC = Check(Button("FullScreen", st, -3, 0, fmmO, "ToggleFullScreen"));
		// Ussd and Shetab pass the buy mode to ToggleBuyMode as text; Reset and Keep pass "1" and
		// "0" to ResetGame.
		Button("Ussd", st, -0.5f, 2, fmmO, "ToggleBuyMode", "ussd");
		Button("Shetab", st, -0.5f, 1, fmmO, "ToggleBuyMode", "shetab");
		Button("Reset", st, -0.5f, 0, fmmO, "ResetGame", "1");
		Button("Keep", st, -0.5f, -1, fmmO, "ResetGame", "0");
		// Name is marked English-only with at most 12 letters, Phone allows 11, and Password is
		// masked.
		TestText name = Field("Name", st, 3, 2);
		name.isTextFieldEng = true;
		name.MaxLen = 12;
		Field("Phone", st, 3, 1).MaxLen = 11;
		Field("Password", st, 3, 0).isPasswordMask = true;
		TestText fa = Field("Persian", st, 3, -1, "كتاب ملي");
		// Each entry has the Arabic kaf or yeh as f and its Persian form as e; the field's
		// starting text uses the Arabic letters.
		fa.Replace = new[] { new Replacements { f = "ك", e = "ک" }, new Replacements { f = "ي", e = "ی" } };
		Button("Back", st, 0, -3, fmmO, "Settings", "Hide");

		GameObject ms = Panel(menu, "MissionsMenu", "Missions");
		mm.TextBoxes = new[] { Text("Goal1", ms, 0, 1.5f), Text("Goal2", ms, 0, 0), Text("Goal3", ms, 0, -1.5f) };
		mm.MultiplyText = Text("Multiply", ms, -4, 2.8f);
		Button("Back", ms, 0, -3, fmmO, "Misiions", "Hide");

		GameObject info = Panel(menu, "InfoMenu", "Info", true);
		// The info list's end clamp is 42 and, unlike the help list, its scrolling is switched on.
		GameObject il = List(info, "Lister", 42);
		il.transform.parent.GetComponent<Lister>().ScrolEnable = true;
		View("00", il, -3, 2, "این بازی را با دوستانت بازی کن و بهترین امتیاز را بگیر");
		View("Date", il, -3, 0, "1392\\05\\01");
		// Btn is built at the root and turned into a prefab for TestInstanceObject; Send points it
		// at the info list's GoDown, the same target as the Down button.
		GameObject btn = Model("Btn", null);
		Box(btn, 1.2f, 0.6f, 0.2f);
		Send(btn, il.transform.parent.gameObject, "GoDown");
		info.AddComponent<TestInstanceObject>().BtnObject = Engine.Prefab(btn);
		Button("Up", info, 4.4f, 1, il.transform.parent.gameObject, "GoUp");
		Button("Down", info, 4.4f, -1, il.transform.parent.gameObject, "GoDown");
		Button("Back", info, 4.4f, -3, fmmO, "Info", "Hide");

		GameObject aw = Panel(menu, "AwardsMenu", "Awards");
		shop.ScoreTextMesh = Text("Ranks", aw, 0, 1.5f);
		shop.AwardsTextMesh = Text("Awards", aw, 0, -0.5f);
		Button("Back", aw, 0, -3, fmmO, "Awards", "Hide");

		GameObject hm = Panel(menu, "HelpMenu", "Help");
		GameObject hl = List(hm, "Lister", 9);
		string[] pages = { "با چپ و راست خط عوض کن", "با بالا بپر و با پایین سر بخور", "سکه ها را جمع کن و از موانع دوری کن", "با کیو پرواز کن با دبلیو آهنربا و با ای کفش" };
		// Pages sit 3 units apart (00 at 0, 03 at -9), and the list's end clamp of 9 equals that
		// last depth.
		for (int i = 0; i < pages.Length; i++) View("0" + i, hl, 0, -3 * i, pages[i]);
		Button("Prev", hm, 4.4f, 1, hl.transform.parent.gameObject, "GoUp");
		Button("Next", hm, 4.4f, -1, hl.transform.parent.gameObject, "GoDown");
		Button("ComeBack", hm, -4.4f, -3, fmmO, "ComeBackCoins");
		Button("Close", hm, 4.4f, -3, fmmO, "Helps", "Hide");

		GameObject dp = Panel(menu, "DailyMenu", "Daily");
		daily.Text = Text("Count", dp, 2, 2.5f);
		daily.DisplayPlane = Model("Item", dp, 0, 2.5f);
		GameObject lb = Obj("Letters", dp, 0, 0.5f);
		// Seven letter boxes, then four day boxes spaced 1.5 from x -3 to 1.5; the fifth day's
		// tick continues the row at x 3 with its renderer off.
		dc.GUIBoxes = new GameObject[7];
		for (int i = 0; i < 7; i++) dc.GUIBoxes[i] = Model("L" + i, lb);
		GameObject days = Obj("Days", dp, 0, -1.2f);
		dc.DayGUIBox = new GameObject[4];
		for (int i = 0; i < 4; i++) dc.DayGUIBox[i] = Model("Day" + (i + 1), days, 1.5f * i - 3, 0);
		dc.Day5GuiTick = Model("Day5", days, 3, 0);
		dc.Day5GuiTick.renderer.enabled = false;
		Button("Help", dp, -3, -3, fmmO, "ShowDailyHelp");
		Button("Back", dp, 0, -3, fmmO, "Daily", "Hide");
	}

	// The run's GUI: score, coins, mission multiplier, item buttons with counts, power bars, pause.
	static void GameGui(GameObject gui)
	{
		GameObject gg = Obj("GameGUI", gui, 0, 0, 5);
		// GUI Show scales the run's GUI from 0 to 1 in 0.5 s; the whole object is switched off at
		// the end of GameGui.
		AddClip(Anim(gg), ScaleClip("GUI Show", "", 0, 0, 0.5f, 1));
		fmm.GameGUI = gg;
		gm.ScoreText = Text("Score", gg, -3.5f, 3.3f);
		gm.CoinsText = Text("Coins", gg, 3.5f, 3.3f);
		mm.MultiplyText1 = Text("Multiply", gg, -3.5f, 2.7f);
		Button("Pause", gg, 4.4f, -3.3f, fmmO, "Pause");
		shop.ItemsGUIText = new TextMesh[3];
		for (int i = 0; i < 3; i++)
		{
			// Item buttons 0 to 2 stand at y 1, 0 and -1 and send their index as text to UseItem;
			// their Count texts fill shop.ItemsGUIText in the same order.
			GameObject it = Button("Item" + i, gg, -4.4f, 1 - i, shopO, "UseItem", i.ToString());
			Anim(it, "GuiIn", "GuiOut");
			shop.ItemsGUIText[i] = Text("Count", it, 0.8f, 0);
		}
		Transform[] bars = new Transform[4];
		string[] names = { "MagnetBar", "FlyBar", "ExtraBar", "KaleskeBar" };
		// Holders are named by power and stepped 0.4 down from y -2; gm gets each holder's Bar
		// child, not the holder, in the order of names.
		for (int i = 0; i < 4; i++) bars[i] = Model("Bar", Obj(names[i], gg, 0, -2 - 0.4f * i)).transform;
		gm.MagnetBar = bars[0]; gm.FlyBar = bars[1]; gm.ExtraBar = bars[2]; gm.KaleskeBar = bars[3];
		gg.SetActiveRecursively(false);
	}

	static GameObject ItemButton(string name, GameObject list, float x, float y, int price, int index)
	{
		GameObject b = Model(name, list, x, y);
		Box(b, 1.2f, 1, 0.2f);
		var ib = b.AddComponent<ItemBTN>();
		// price sets the item's cost; index becomes UpgradeIndex, the column shared by an item,
		// its upgrade and its skip in Shop.
		ib.myItem = new Item { name = name, price = price };
		ib.UpgradeIndex = index;
		Text("price", b, 0, -0.3f);
		Mesh(Obj("ItemDis", b, 0, 0, -0.05f), "ItemDis", false);
		// Names starting Item get a count, names starting Upgrade get five level marks L1 to L5 at
		// x -0.4 to 0.4 (0.2k - 0.6); Skip buttons get neither.
		if (name.StartsWith("Item")) Text("Count", b, 0, 0.3f);
		if (name.StartsWith("Upgrade")) for (int k = 1; k <= 5; k++) Mesh(Obj("L" + k, b, 0.2f * k - 0.6f, 0.35f), "Level", false);
		return b;
	}

	// ShopManager's windows 0..6 (frame, character, shop, coin, high score, score, earn) and its popups.
	static void Shop()
	{
		// The local w and shop.Windows are one array, so filling w fills the shop's windows.
		GameObject[] w = shop.Windows = new GameObject[7];
		w[0] = Obj("Frame", shopO, 0, 0, 0.1f);
		Plate(w[0]);
		shop.CoinsText = Text("Coins", w[0], 3.4f, 3.3f);
		Button("Close", w[0], 4.4f, 3.3f, shopO, "Exit");
		GameObject tabs = shop.BTNs = Obj("Tabs", w[0]);
		string[] tab = { "", "Characters", "Items", "Coins", "HighScore", "", "Earn" };
		// Empty labels at 0 and 5 leave the frame and score windows without tabs; tab i sits at y
		// 3 - i, so Earn is at -3.
		for (int i = 1; i < 7; i++) if (tab[i] != "") Button(tab[i], tabs, -4.4f, 3 - i, shopO, "ShowWindow", i.ToString());

		w[1] = Obj("Character", shopO);
		GameObject car = Obj("Carousel", w[1], 0, 0.5f);
		Box(car, 6, 2.6f, 0.2f);
		var rc = car.AddComponent<RotateCar>();
		// With speed 360, dragging across the whole screen width turns the ring once.
		rc.speed = 360;
		rc.Obj = Obj("Ring", car, 0, 0, 2);
		rc.Characters = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Characters stand 2 units from the ring's centre every 72 degrees, the step RotateCar
			// derives as 360 / 5; character 0 is at (0, 0, -2).
			Vector3 p = Quaternion.Euler(0, -72 * i, 0) * new Vector3(0, 0, -2);
			GameObject c = rc.Characters[i] = Model("Character" + i, rc.Obj, p.x, 0, p.z);
			Anim(c, "look", "Hello", "Tiger");
			// shop.Characters must already have at least five entries, since only their Obj is set
			// here.
			shop.Characters[i].Obj = c;
		}
		shop.CharacterTexts = new[] { Text("State", w[1], 0, -2.2f), Text("Name", w[1], 0, 2.8f), Text("Desc", w[1], 0, 2.3f), Text("Price", w[1], 3, -2.2f) };
		Button("Select", w[1], 0, -3, shopO, "SelectCharacter");
		// the no-cash notice of characters and carpets, under the frame that both their windows show
		shop.NoCashWindow2 = Text("NoCash", w[0], 0, -1.6f, Fa("سکه کافی نیست")).gameObject;
		// The notice is hidden by its renderer, not by deactivation.
		shop.NoCashWindow2.renderer.enabled = false;

		w[2] = Obj("Items", shopO);
		w[2].AddComponent<Lister>();
		GameObject il = Obj("Lister", w[2]);
		for (int i = 0; i < 4; i++)
		{
			// Columns are 1.8 apart from x -2.7; row one holds Item00 to Item03 at 1000, 500, 700
			// and 300, row two the upgrades at 3000, row three Skip1 to Skip3 at 1100.
			ItemButton("Item0" + i, il, 1.8f * i - 2.7f, 2.2f, new[] { 1000, 500, 700, 300 }[i], i);
			ItemButton("Upgrade0" + i, il, 1.8f * i - 2.7f, 0.9f, 3000, i);
			if (i < 3) ItemButton("Skip" + (i + 1), il, 1.8f * i - 2.7f, -0.4f, 1100, i);
		}
		// The three carpet buttons take the first three columns and the carpet view the fourth, at
		// x 2.7; each sends its index to ShowCarpet.
		for (int i = 0; i < 3; i++) Button("Carpet" + i, w[2], 1.8f * i - 2.7f, -1.8f, shopO, "ShowCarpet", i.ToString());
		shop.CarpetObject = Obj("CarpetView", w[2], 2.7f, -1.8f);
		// The view's material comes from shop.CarpetObjectMaterial, so that must be set before
		// Shop runs.
		shop.CarpetObject.AddComponent<MeshRenderer>().material = shop.CarpetObjectMaterial;
		Anim(shop.CarpetObject, "CarpetShow");
		shop.priceText = Text("CarpetPrice", w[2], -2.5f, -3);
		shop.BtnText = Text("CarpetState", w[2], 2.5f, -3);
		Button("CarpetBuy", w[2], 0, -3, shopO, "SelectCarpet");

		w[3] = Obj("Coins", shopO);
		w[3].AddComponent<Lister>();
		GameObject cl = Obj("Lister", w[3]);
		int[] packs = { 10, 20, 50, 100 }, amounts = { 5000, 12000, 35000, 80000 };
		for (int i = 0; i < 4; i++)
		{
			// Each pack is named and coded by its number padded to three digits (10 gives Pack010
			// and code 010), SendTimes is the pack number, and the label shows the matching
			// amount, 5000 to 80000.
			GameObject b = Model("Pack" + packs[i].ToString("000"), cl, 1.8f * i - 2.7f, 1);
			Box(b, 1.2f, 1, 0.2f);
			var cb = b.AddComponent<CoinBuy>();
			cb.CoinBuyCode = packs[i].ToString("000");
			cb.SendTimes = packs[i];
			Text("Amount", b, 0, -0.7f, amounts[i].ToString());
		}
		Text("VerifyBuy", w[3], 0, -1.5f, Fa("پرداخت با کارت بانکی"));

		w[4] = Obj("HighScore", shopO);
		shop.LastUpdateTextMesh = Text("LastUpdate", w[4], 0, 1.5f);
		Button("GetScores", w[4], 0, 0, fmmO, "WantGetScores");
		Button("Register", w[4], 0, -1.5f, fmmO, "WantRegister");

		w[5] = Obj("Score", shopO);
		var sw = w[5].AddComponent<ScoreWindow>();
		w[5].AddComponent<AudioSource>();
		sw.CoinSound = Sound("ScoreCoin");
		sw.scoreTxt = Text("Score", w[5], 0, 2);
		sw.thisCoinsTxt = Text("RunCoins", w[5], 0, 1.2f);
		sw.TcoinsTxt = Text("Total", w[5], 0, 0.4f);
		GameObject models = Obj("Models", w[5], -3.5f, 0.5f);
		sw.ModelPos = models.transform;
		sw.models = new GameObject[5];
		// The score window has its own five character models under Models, separate from the
		// carousel's.
		for (int i = 0; i < 5; i++) sw.models[i] = Model("Character" + i, models);
		Button("Register", w[5], -2, -2.5f, shopO, "WantRegisterThis");
		Button("Home", w[5], 0, -2.5f, shopO, "GoHome");
		Button("Restart", w[5], 2, -2.5f, shopO, "ResetGame");

		w[6] = Obj("Earn", shopO);
		var ec = w[6].AddComponent<EarnCoinManager>();
		// The earn list has end clamp 0 and no drag plate.
		GameObject el = List(w[6], "Lister", 0, false);
		string[] earn = { "Sponsor1", "Sponsor2", "Sms" };
		ec.Btns = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject b = ec.Btns[i] = Model(earn[i], el, -1, 0);
			Box(b, 3, 1, 0.2f);
			var eb = b.AddComponent<EarnBTN>();
			eb.EarnObj = w[6];
			// Buttons get Param 1, 2 and 3 in the order Sponsor1, Sponsor2, Sms, and each points
			// back at the earn window.
			eb.Param = (i + 1).ToString();
		}
		GameObject site = Model("Site", w[6], 3, 0);
		Box(site, 1.2f, 0.6f, 0.2f);
		var ub = site.AddComponent<UrlBTN>();
		ub.Url = "http://site.example/";
		ub.Score = 0;

		// Popup windows are children of the shop object itself, not of the seven windows, so the
		// loop at the end leaves them as Window made them.
		shop.NoCashWindow = Window("NoCash", shopO, 0, 0, -0.5f, 1.5f, "ShowWindowNoCash");
		Text("Text", shop.NoCashWindow, 0, 0, Fa("سکه کافی نیست"));
		shop.ghaliWindow = Window("Ghali", shopO, 0, 0, -0.5f, 2);
		Text("Text", shop.ghaliWindow, 0, 0.5f, Fa("بیشتر از پنج قالیچه نمی شود"));
		Button("Close", shop.ghaliWindow, 0, -1, shopO, "HideGhali");
		shop.WaitingWindow = Window("Waiting", shopO, 0, 0, -0.5f);
		Text("Text", shop.WaitingWindow, 0, 0);
		shop.WaitingWindowScore = Window("WaitingScore", shopO, 0, 2.2f, -0.5f, 3);
		Text("Text", shop.WaitingWindowScore, 0, 0);
		shop.RegisterWindow = Window("Register", shopO, 0, 0, -0.5f);
		Button("Yes", shop.RegisterWindow, -1, -1, shopO, "RegisterThisBTN");
		Button("No", shop.RegisterWindow, 1, -1, shopO, "HideRegisterWindow");
		shop.ShowWarningCheck = Check(Button("Warning", shop.RegisterWindow, 0, 0.5f, shopO, "ToggleShowWarning"));
		shop.CashModeWindow = Window("CashMode", shopO, 0, 0, -0.5f);
		Button("Ussd", shop.CashModeWindow, -1, -1, shopO, "BuyWithUssd");
		Button("Shetab", shop.CashModeWindow, 1, -1, shopO, "BuyWithShetab");
		// All seven windows are switched off with their children once wired.
		for (int i = 0; i < 7; i++) w[i].SetActiveRecursively(false);
	}

	// GameManager's windows (it sits in front of the GUI camera): exit, update, register, save me, no cash, earn, text, waiting.
	static void Windows()
	{
		GameObject ex = gm.ExitWindow = Window("Exit", gmO, 0, 0, 0);
		Text("Text", ex, 0, 0.8f);
		// The exit window's Yes and No sit under a child named Waiting.
		GameObject wt = Obj("Waiting", ex);
		Button("Yes", wt, -1, -1, gmO, "Exit");
		Button("No", wt, 1, -1, gmO, "HideExitWindow");
		GameObject up = gm.UpdateWindow = Window("Update", gmO, 0, 0, 0);
		Text("Title", up, 0, 1.4f, Fa("نسخه تازه آمده است"));
		Label("Text", up, 0, 0.6f);
		GameObject yes = Model("Yes", up, -1, -1);
		Box(yes, 1.2f, 0.6f, 0.2f);
		// The update window's Yes is a UrlBTN with Score 0 and no Url set here.
		yes.AddComponent<UrlBTN>().Score = 0;
		Button("No", up, 1, -1, gmO, "HideUpdateWindow");
		GameObject rg = gm.RegisterWindow = Window("Register", gmO, 0, 0, 0);
		Text("Text", rg, 0, 1, Fa("امتیاز با پیامک ثبت می شود"));
		Button("Yes", rg, -1, -1, gmO, "RegisterBTN");
		Button("No", rg, 1, -1, gmO, "HideRegisterWindow");
		// The same tick object is stored in both gm and fmm.
		gm.ShowWarningCheck = fmm.ShowWarningCheck = Check(Button("Warning", rg, 0, 0, gmO, "ToggleShowWarning"));
		GameObject sm = gm.saveMeWindow = Obj("SaveMe", gmO);
		Plate(sm, 6, 3.5f);
		Text("Text", sm, 0, 1, Fa("نجاتم بده"));
		Text("Price", sm, 0, 0.3f);
		Button("Yes", sm, -1, -1, gmO, "SaveMe");
		// The No button is also handed to Send with HideSaveMeWindow, alongside its DontSaveMe
		// message.
		Send(Button("No", sm, 1, -1, gmO, "DontSaveMe"), gmO, "HideSaveMeWindow");
		GameObject nc = gm.NoCashWindow = Obj("NoCash", gmO, 0, 2.8f);
		Text("Text", nc, 0, 0, Fa("سکه کافی نیست"));
		Button("Close", nc, 2.5f, 0, gmO, "HideNoCashWindow");
		gm.EarnWindow = Window("Earn", gmO, 0, 2.2f, 0, 2);
		Text("Item02", gm.EarnWindow, 0, 0);
		gm.TextWindow = Window("Text", gmO, 0, 2.2f, 0, 3);
		Text("Text", gm.TextWindow, 0, 0);
		gm.WaitingWindow = Window("Waiting", gmO, 0, 2.2f, 0, 2);
		Text("Text", gm.WaitingWindow, 0, 0, Fa("لطفا صبر کنید"));
		// Only the save-me and no-cash objects, built with Obj rather than Window, are switched
		// off here.
		sm.SetActiveRecursively(false);
		nc.SetActiveRecursively(false);
	}
}
