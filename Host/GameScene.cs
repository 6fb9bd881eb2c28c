// Scene 1, the game: the managers, the runner and its chaser, cameras, road and scenery, as the scripts find them.
using UnityEngine;
using static Kit;

public static partial class GameScene
{
	/// <summary>
	/// Shared by the builder steps. Build creates these components, and Managers, World and Dailies
	/// then fill them in or read them, so the steps only work in the order Build calls them.
	/// </summary>
	static GameManager gm;
	static ShopManager shop;
	static MissionManager mm;
	static FirstMenuManager fmm;
	static Daily daily;
	static DailyChalange dc;
	/// <summary>
	/// player is set by Player() and read by World through its "CamTarget" child and its transform,
	/// so Player() has to run before World().
	/// </summary>
	static GameObject gmO, shopO, fmmO, player;
	/// <summary>
	/// The five characters, the five voice sets and gm.babayiName all index this array. The loops
	/// over characters and voices use a literal 5, so it needs at least five entries.
	/// </summary>
	public static readonly string[] Names = { "بابایی", "سارا", "رضا", "مریم", "پهلوان" };
	/// <summary>
	/// Splitting on single spaces gives one entry per letter. Each entry becomes a CharModel whose
	/// textures are named "Letter-" plus the letter plus "-on" or "-off".
	/// </summary>
	static readonly string[] Letters = "ا ب پ ت ث ج چ ح خ د ذ ر ز ژ س ش ص ض ط ظ ع غ ف ق ک گ ل م ن و ه ی".Split(' ');

	public static void Build()
	{
		// The GUI root sits at x 1000, far from the road near the origin. The shop and the focus
		// marker are laid out in its local space.
		GameObject gui = Obj("GUI", null, 1000, 0, 0); // first camera: the mouse meets the GUI before the world
		Camera gc = gui.AddComponent<Camera>();
		// Depth 1 draws this camera after the main camera built in World, which keeps Unity's
		// default depth 0. The GUI therefore appears over the world.
		gc.depth = 1;
		gui.AddComponent<TouchManager>().ExtraCameras = new[] { gc };
		gui.AddComponent<KeyBoard>().FocusObj = Model("Focus", gui, -4.9f, 0, 5).transform;

		gmO = Obj("GameManager", null, 1000, 0, 2);
		gm = gmO.AddComponent<GameManager>();
		gmO.AddComponent<AudioSource>().clip = Sound("Music", 60);
		// The shop is a child of the GUI at local z 3. That puts it 3 units along +z, the
		// direction the unrotated GUI camera looks.
		shopO = Obj("Shop", gui, 0, 0, 3);
		shop = shopO.AddComponent<ShopManager>();
		mm = Obj("MissionManager", null).AddComponent<MissionManager>();
		fmmO = Obj("FirstMenuManager", null);
		fmm = fmmO.AddComponent<FirstMenuManager>();
		Obj("IntenetCheck", null).AddComponent<IntenetCheck>().UpdateUrl = Url("update");
		Voices();
		player = Player();
		Managers();
		Road();
		World();
		Gui(gui);
	}

	static void Managers()
	{
		// The enemy model built in World starts at z -8. That is the EnemyFar distance behind the
		// runner, which starts at z 0.
		gm.EnemyNear = 2;
		gm.EnemyFar = 8;
		// Sounds("Coin", 1) yields one clip, named "Coin0".
		gm.CoinSounds = Sounds("Coin", 1);
		gm.DieSound = Sound("Die");
		gm.MagicSound = Sound("Magic");
		gm.babayiName = Names[0];
		gm.ExitTexts = new[] { "خداحافظ", "به امید دیدار", "زود برگرد" };

		shop.MyItems = new Item[4];
		// Makes four items, "Item00" to "Item03", each priced 500.
		for (int i = 0; i < 4; i++) shop.MyItems[i] = new Item { name = "Item0" + i, price = 500 };
		shop.Characters = new Character[5];
		// Every character is free except index 4 at 3000, and only index 0 starts unlocked. Each
		// pref is made from its own Character(i) tree, with mesh material "Character" plus i.
		for (int i = 0; i < 5; i++)
			shop.Characters[i] = new Character { name = Names[i], Desc = "دونده " + Names[i], price = i == 4 ? 3000 : 0, Unlocked = i == 0, pref = Engine.Prefab(Character(i)) };
		shop.Carpets = new Carpet[3];
		// Price 2000 * i gives 0, 2000 and 4000. Only the free first carpet starts unlocked.
		for (int i = 0; i < 3; i++) shop.Carpets[i] = new Carpet { name = "Carpet" + i, price = 2000 * i, Unlocked = i == 0, tex = Tex("Carpet" + i) };
		shop.CarpetObjectMaterial = Mat("Carpet");
		shop.Texts = new[] { " امتیاز", " سکه", " ثانیه", "آخرین به روز رسانی", "انتخاب", "انتخاب شده", "خرید", "به زودی", " عدد" };
		shop.WaitingText = "لطفا صبر کنید";
		shop.RegisterText = "در حال ثبت امتیاز";
		shop.f1 = "_";
		shop.e1 = " ";
		// The UserManager lives on a child of the shop object. The shop is handed that GameObject,
		// not the component, and the four addresses are GAME_SERVER plus their routes.
		GameObject um = Obj("_userManager", shopO);
		var u = um.AddComponent<UserManager>();
		u.LoginUrl = Url("login"); u.ScoreUrl = Url("score"); u.UseUrl = Url("use"); u.BuyUrl = Url("buy");
		shop._userManager = um;

		// Missions: the first three by hand, the rest over a round of events with growing counts.
		MissionEvent[] e1 = { MissionEvent.jump, MissionEvent.crowl, MissionEvent.jumpLeft, MissionEvent.crowlRight, MissionEvent.jumpRight };
		// coin appears twice in this round, at positions 0 and 2. Those two steps of the loop
		// therefore get the coin count formula.
		MissionEvent[] e2 = { MissionEvent.coin, MissionEvent.tripMid, MissionEvent.coin, MissionEvent.use01, MissionEvent.pick00 };
		MissionEvent[] e3 = { MissionEvent.trip, MissionEvent.spendCoin, MissionEvent.use00, MissionEvent.tripLeft, MissionEvent.pick01 };
		mm.Missions = new Mission[20];
		mm.Missions[0] = new Mission { event1 = MissionEvent.jump, count1 = 3, event2 = MissionEvent.coin, count2 = 5, event3 = MissionEvent.trip, count3 = 100 };
		mm.Missions[1] = new Mission { event1 = MissionEvent.crowl, count1 = 3, event2 = MissionEvent.coin, count2 = 20, event3 = MissionEvent.spendCoin, count3 = 500 };
		mm.Missions[2] = new Mission { event1 = MissionEvent.jumpLeft, count1 = 3, event2 = MissionEvent.use01, count2 = 1, event3 = MissionEvent.trip, count3 = 1000 };
		// Missions 3 to 19 cycle through the three arrays by k % 5. For k = 3: crowlRight 6, use01
		// 3/3 = 1, tripLeft 1500. For k = 5: jump 10, coin 100, trip 2500. For k = 4: pick01 gets
		// 4/3 = 1. Integer division keeps the k / 3 counts between 1 and 6.
		for (int k = 3; k < 20; k++)
			mm.Missions[k] = new Mission { event1 = e1[k % 5], count1 = 2 * k, event2 = e2[k % 5], count2 = e2[k % 5] == MissionEvent.coin ? 20 * k : k / 3, event3 = e3[k % 5], count3 = e3[k % 5] == MissionEvent.use00 || e3[k % 5] == MissionEvent.pick01 ? k / 3 : 500 * k };
		string[] helps = { "پرش", "پرش در چپ", "پرش در وسط", "پرش در راست", "سرخوردن", "سرخوردن در چپ", "سرخوردن در وسط", "سرخوردن در راست",
			"متر دویدن", "متر در چپ", "متر در وسط", "متر در راست", "برخورد", "برخورد در چپ", "برخورد در وسط", "برخورد در راست",
			"قالیچه بخر", "پرواز کن", "آهنربا بخر", "آهنربا بگیر", "سکه جمع کن", "سکه خرج کن" };
		mm.mTextsHelper = new MissionTextHelper[helps.Length];
		// The cast pairs helps[i] with the MissionEvent whose value is i. The 22 texts must stay
		// in the enum's value order, or an event shows another event's text.
		for (int i = 0; i < helps.Length; i++) mm.mTextsHelper[i] = new MissionTextHelper { @event = (MissionEvent)i, text = helps[i] };
		// All of these are sized 3, as is Texts, matching the three event and count pairs that
		// each Mission holds.
		mm.jumpThis = new int[3]; mm.jumpTotal = new int[3]; mm.crowlThis = new int[3]; mm.crowlTotal = new int[3];
		mm.tripThis = new float[3]; mm.tripTotal = new float[3];
		mm.Texts = new string[3];
		mm.NothingText = "انجام شد";
		mm.OneText = "یکی مونده";

		fmm.UpdateUrl = Url("code");
		fmm.WaitText = new[] { "در حال دریافت امتیازها" };
		fmm.reciveText = "سکه دریافت شد";
	}

	// A voice set per character (clip names start with the character's index), the first one also as SoundManager's own.
	static void Voices()
	{
		GameObject o = Obj("SoundManager", null);
		o.AddComponent<AudioSource>();
		var s = o.AddComponent<SoundManager>();
		s.CharSounds = new CharacterSound[5];
		for (int i = 0; i < 5; i++)
		{
			// With the index appended by Sounds, clip names come out as "C0-salam0", "C0-salam1"
			// and so on. The kalseke field loads clips spelled "kaleske".
			string n = "C" + i + "-";
			var c = new CharacterSound { name = Names[i], salam = Sounds(n + "salam", 2), StartPlaying = Sounds(n + "start", 2), akh = Sounds(n + "akh", 1),
				yoohoo = Sounds(n + "yoohoo", 1), fly = Sounds(n + "fly", 1), kalseke = Sounds(n + "kaleske", 1), die = Sounds(n + "die", 2),
				Pick = Sounds(n + "pick", 2), BeforeExit = Sounds(n + "beforeExit", 3), Exit = Sounds(n + "exit", 3), others = Sounds(n + "other", 8) };
			// Exit clips are set to 1.5 seconds. Every other clip keeps Sound's default length of
			// 1.
			foreach (AudioClip a in c.Exit) a.length = 1.5f;
			s.CharSounds[i] = c;
		}
		// Character 0's set also fills SoundManager's own fields. These are array references, so
		// both places hold the same clip arrays.
		CharacterSound f = s.CharSounds[0];
		s.salam = f.salam; s.StartPlaying = f.StartPlaying; s.akh = f.akh; s.yoohoo = f.yoohoo; s.fly = f.fly; s.kalseke = f.kalseke;
		s.die = f.die; s.Pick = f.Pick; s.BeforeExit = f.BeforeExit; s.Exit = f.Exit; s.others = f.others;
	}

	// The runner's model as ShopManager's prefabs hold it and Motor finds it: Model, kaleske/kaleske, Ghali, KaleskePos, shoes.
	static GameObject Character(int i)
	{
		// The root is named "Player". Player() relies on that name when it finds this tree as a
		// child.
		GameObject c = Obj("Player", null);
		GameObject model = Obj("Model", c);
		Mesh(model, "Character" + i);
		// All thirteen clips get length 1. "look", added first, becomes the default clip because
		// Anim sets playAutomatically to false and AddClip only fills an empty clip. "Hello" is
		// added after them at 2 seconds.
		Animation a = Anim(model, "look", "Run", "Jump", "Tiger", "Right", "Left", "GhaliIdle", "GhaliLeft", "GhaliRight", "KalaskeIdle", "KalaskeLeft", "KalaskeRight", "Die");
		AddClip(a, Clip("Hello", 2));
		// A model inside an object of the same name, which gives the path kaleske/kaleske.
		Anim(Model("kaleske", Obj("kaleske", c)), "KalaskeIdle", "KalaskeLeft", "KalaskeRight");
		Anim(Model("Ghali", c), "Idle", "Left", "Right");
		Obj("KaleskePos", c, 0, 0.4f, -0.3f);
		// The shoes sit 0.2 to each side and 0.9 below the root, tagged "Shoe".
		Model("ShoeL", c, -0.2f, -0.9f).tag = "Shoe";
		Model("ShoeR", c, 0.2f, -0.9f).tag = "Shoe";
		return c;
	}

	static GameObject Player()
	{
		// The controller is 2 high with radius 0.5, centred on a root at y 1, so its bottom rests
		// at y 0.
		GameObject p = Obj("Player", null, 0, 1, 0);
		p.tag = "Player";
		var cc = p.AddComponent<CharacterController>();
		cc.radius = 0.5f;
		cc.height = 2;
		var m = p.AddComponent<Motor>();
		m.Running = false;
		m.JumpSound = Sound("Jump");
		// Runs from 1 at time 0, through 0 at 0.5, to -1 at time 1.
		m.ExtraJumpCurve = AnimationCurve.Linear(0, 1, 1, -1);
		m.temp = Obj("NavTarget", null).transform;
		p.AddComponent<ColliderManager>().DestroyAnim = Clip("DestroyAnim");
		p.AddComponent<AudioSource>();
		Obj("Particle", p).AddComponent<ParticleEmitter>();
		Obj("SuperParticle", p).AddComponent<ParticleEmitter>();
		// At local y 1 under a player at y 1, the camera target sits at world y 2.
		Anim(Obj("CamTarget", p, 0, 1, 0), "CamTarget");
		Anim(Model("CoinStar", p, 0, 2.2f, 0), "CoinStar");
		// Reparenting keeps the model's world position (0,0,0), leaving it at local (0,-1,0). The
		// next line resets it so the model sits at the player's origin.
		Character(0).transform.parent = p.transform;
		p.transform.Find("Player").localPosition = Vector3.zero;
		return p;
	}

	// RoadManager and Waypoint with the first pattern (adds itself on start), easy groups and fly patterns.
	static void Road()
	{
		GameObject o = Obj("RoadManager", null);
		var r = o.AddComponent<RoadManager>();
		o.AddComponent<Waypoint>();
		// The create point is at z Road.Length, 40, the same distance at which each pattern puts
		// its own CT.
		r.CreateTransform = Obj("CT", o, 0, 0, global::Road.Length).transform;
		r.@object = o;
		// Only this pattern skips Road.Prefab and stays in the scene with addOnStart set. Lane
		// numbers are multiplied by Road.Lane: "A -1 18 12" is a wall 12 long at x -3, and "B 1
		// 32" is a block at x 3.
		global::Road.Pattern("Start", "coin 0 10,coin 0 14,coin 0 18,coin 0 22,coin 0 26,A -1 18 12,B 1 32", true);
		// Six lane-0 coins, every 5 units from z 5 to z 30, shared as the start of most patterns.
		string c = "coin 0 5,coin 0 10,coin 0 15,coin 0 20,coin 0 25,coin 0 30";
		GameObject coins = global::Road.Prefab("Coins", c + ",coin 0 35,B 1 20,A -1 15 10,daily 0 38");
		// The "Coins" prefab appears in both groups. In "Moving", the move has minDis 0, so it
		// only slides when the msg trigger at z 8 sends it Move; in "Super" it starts sliding
		// within 30 units.
		r.EasyPatternsGroups = new[] {
			new PatternGroup { name = "easy", maxSelect = 5, Patterns = new[] { coins,
				global::Road.Prefab("Magnet", c + ",magnet -1 20,B 1 10,bread 1 30,daily 0 2"),
				global::Road.Prefab("Carpet", c + ",fly -1 20,B 1 20,daily 0 38"),
				global::Road.Prefab("Shoes", c + ",shoes -1 20,B 1 30,daily 0 2") } },
			new PatternGroup { name = "power", maxSelect = 5, Patterns = new[] { coins,
				global::Road.Prefab("Cart", c + ",cart -1 20,B 1 15,daily 0 38"),
				global::Road.Prefab("Super", c + ",super -1 20,move 1 35 30,daily 0 2"),
				global::Road.Prefab("Moving", c + ",move 1 38 0,msg 0 8,A -1 25 10,daily 0 2"),
				global::Road.Prefab("Turn", c + ",turn 0 18,B 1 25,daily 0 38") } } };
		// The fourth number is the coin height. These coins float at y 13 and zigzag across x -3,
		// 0, 3, 0 and -3 from z 10 to z 30. Fly1 adds one more at x 3, z 35.
		string f = "coin -1 10 13,coin 0 15 13,coin 1 20 13,coin 0 25 13,coin -1 30 13";
		r.FlyPatterns = new[] { global::Road.Prefab("Fly0", f), global::Road.Prefab("Fly1", f + ",coin 1 35 13") };
	}

	static void World()
	{
		GameObject cam = Obj("Main Camera", null, 0, 4, -6);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var sf = cam.AddComponent<SmoothFollow>();
		// Find only succeeds because Player() has already created its "CamTarget" child.
		sf.target = player.transform.Find("CamTarget");
		sf.distance = 6;
		sf.height = 3;
		// Anim with no names just adds the Animation component. The 2-second "CamIntro" then
		// becomes its default clip.
		AddClip(Anim(cam), Clip("CamIntro", 2));
		cam.AddComponent<FPS>();

		GameObject enemy = Model("Enemy", null, 0, 1, -8);
		enemy.tag = "Enemy";
		enemy.AddComponent<Enemy>();
		Anim(enemy, "Run");

		var sh = Model("Shadow", null).AddComponent<Shadow>();
		sh.target = player.transform;
		sh.PlayerShadow = Tex("PlayerShadow");
		sh.KaleskeShadow = Tex("KaleskeShadow");
		var sh1 = Model("EnemyShadow", null).AddComponent<Shadow1>();
		sh1.target = enemy.transform;
		GameObject sky = Model("Sky", null, 0, 0, 50);
		var ft = sky.AddComponent<FollowTransform>();
		ft.targetTransform = player.transform;
		ft.faceForward = true;
		GameObject light = Obj("Light", null, 0, 8, 0);
		light.AddComponent<Light>();
		light.AddComponent<FallowObject>().target = player.transform;
		Model("Sign", null, -7, 2, 12).AddComponent<Rotate>().RotationVector = new Vector3(0, 90, 0);
		var dl = Obj("DayLight", null).AddComponent<DayLight>();
		dl.lerp = 0.5f;
		dl.mm = Mat("SkyBlend");
		// sky.renderer.material is the "Sky" material that Model gave the sky's MeshRenderer.
		dl.Objects = new[] { new DaylightObject { o = sky, Mat = sky.renderer.material, DayMat = Mat("Day"), NightMat = Mat("Night") } };
		GameObject flag = Obj("Flag", null, 7, 0, 12);
		var mv = flag.AddComponent<MeshVertexAnimator>();
		mv.speed = 1;
		mv.Frames = new GameObject[4];
		// Four child frames get meshes "Flag0" to "Flag3". Only F0's renderer starts enabled.
		for (int i = 0; i < 4; i++) Mesh(mv.Frames[i] = Obj("F" + i, flag), "Flag" + i, i == 0);
		GameObject bird = Model("Bird", null, -7, 6, 20);
		var an = bird.AddComponent<MyAnimator>();
		an.animations = new[] {
			new Anim { name = "idle", isLoop = true, length = 0.5f, frames = new[] { Tex("Bird0"), Tex("Bird1"), Tex("Bird2") }, events = new AnimEvent[0] },
			new Anim { name = "wave", length = 0.3f, frames = new[] { Tex("Wave0"), Tex("Wave1"), Tex("Wave2"), Tex("Wave3") }, events = new[] { new AnimEvent { frame = 8, func = "PlayIdle" } } } };
		GameObject magic = Obj("Magic", null, 0, 2, 30);
		var mp = magic.AddComponent<MagicParticle>();
		mp.s = 90;
		mp.Objs = new MagicParticles[3];
		for (int i = 0; i < 3; i++)
		{
			// i - 1 places the three orbs at local x -1, 0 and 1, one unit above the magic object
			// at (0, 2, 30).
			GameObject orb = Model("Orb" + i, magic, i - 1, 1, 0);
			orb.AddComponent<TrailRenderer>();
			mp.Objs[i] = new MagicParticles { Obj = orb, Vec = Vector3.up, wantedVec = Vector3.right };
		}
		Obj("Glow", magic).AddComponent<Light>();
		Obj("Sparks", magic).AddComponent<ParticleEmitter>();
		Obj("ScreenShot", null).AddComponent<ScreenShot>();
		Obj("text_gui", null).AddComponent<text_gui>().pivot1 = magic.transform;
		Obj("Eclipse", null).AddComponent<Eclipse>();
		Dailies();
	}

	// Daily (item challenges, pickups, the sun) and DailyChalange (letter models and textures, letter and day boxes, rewards).
	static void Dailies()
	{
		// The same component is held both in the field and in the local d.
		var d = daily = Obj("Daily", null).AddComponent<Daily>();
		string[] items = { "Anar", "Sib", "Gol", "Setare" }, names = { "انار", "سیب", "گل", "ستاره" };
		d.Items = new GameObject[4];
		d.Challenge = new DailyItem[4];
		for (int i = 0; i < 4; i++)
		{
			d.Items[i] = Engine.Prefab(Model(items[i], null));
			// TotalCount 3 + 2 * i gives 3, 5, 7 and 9 for the four items.
			d.Challenge[i] = new DailyItem { Name = names[i], MDL = d.Items[i], tex = Tex(items[i]), TotalCount = 3 + 2 * i };
		}
		d.AllowedIndex = 4;
		d.PickSound = Sound("DailyPick");
		// The sun prefab holds a "Sun" model whose Animation has the single clip "ItemSunDestroy".
		GameObject sun = Obj("SunLight", null);
		Anim(Model("Sun", sun), "ItemSunDestroy");
		d.SunMDL = Engine.Prefab(sun);
		d.ChangeParticle = Obj("Change", d.gameObject).AddComponent<ParticleEmitter>();

		dc = Obj("DailyChalange", null).AddComponent<DailyChalange>();
		dc.GetWordUrl = Url("word");
		GameObject letter = Obj("Letter", null);
		dc.MDL = Model("Model", letter);
		Engine.Prefab(letter);
		dc.charsModel = new CharModel[Letters.Length];
		// Every CharModel's MDL array holds the same letter object, so letters differ only by
		// their two textures.
		for (int i = 0; i < Letters.Length; i++)
			dc.charsModel[i] = new CharModel { character = Letters[i], MDL = new[] { letter }, activeTex = Tex("Letter-" + Letters[i] + "-on"), inactiveTex = Tex("Letter-" + Letters[i] + "-off") };
		dc.activeDay = Tex("DayOn");
		dc.inActiveDay = Tex("DayOff");
		dc.DayScores = new[] { 500, 1000, 1500, 2000, 3000 };
	}
}
