// The road as RoadManager, Waypoint and Pattern use it: pattern prefabs with way dots, create point, coins, obstacles and pickups.
using System.Globalization;
using UnityEngine;
using static Kit;

public static class Road
{
	public const float Length = 40, Lane = 3;

	// A pattern along +z: Way (a dot every 5 units at runner height), CT at its end, _Coins, _Mavane, ground, and
	// its Pattern trigger from 4 units before it. items: "kind lane z [arg]" separated by ',', kinds:
	// coin (arg: height), B (Mive), bread (Bread_01), A (side wall, arg: length), magnet, fly, shoes, cart, super,
	// move (obstacle sliding toward the runner), msg (trigger that starts the last move), daily, turn.
	public static GameObject Pattern(string name, string items, bool addOnStart = false, float length = Length)
	{
		GameObject p = Obj(name, null);
		GameObject way = Obj("Way", p);
		way.AddComponent<WayPointsDots>();
		for (int i = 1; i * 5 <= length; i++) Obj("Dot" + i, way, 0, 1, i * 5);
		Obj("CT", p, 0, 0, length);
		GameObject coins = Obj("_Coins", p), mavane = Obj("_Mavane", p);
		GameObject ground = Model("ground", p);
		Box(ground, 12, 1, length + 2, false, -0.5f, length / 2);
		GameObject t = Obj("Pattern", p);
		Box(t, 16, 30, length - 2, true, 14, length / 2 - 5);
		var pt = t.AddComponent<global::Pattern>();
		pt.Dots = way.transform;
		pt.AddOnStart = addOnStart;
		pt.line = new bool[3];
		SuperManObjectsTrigger last = null;
		foreach (string item in items.Split(','))
		{
			string[] w = item.Trim().Split(' ');
			if (w.Length < 3) continue;
			float x = F(w[1]) * Lane, z = F(w[2]), a = w.Length > 3 ? F(w[3]) : 0;
			switch (w[0])
			{
				case "coin": Coin(coins, x, a > 0 ? a : 1, z); break;
				case "B": Block("Mive", "B", mavane, x, z, 2, 1.2f, 2); break;
				case "bread": Block("Bread_01", "B", mavane, x, z, 2, 1, 1); break;
				case "A": Block("Wall", "A", mavane, x, z, 2, 3, a > 0 ? a : 10); break;
				case "magnet": Pickup("Magnet", mavane, x, z).AddComponent<MagnetTrigger>(); break;
				case "fly": Jet("Carpet", mavane, x, z, CtrlMode.fly); break;
				case "shoes": Jet("Shoes", mavane, x, z, CtrlMode.extraJump); break;
				case "cart": Jet("Cart", mavane, x, z, CtrlMode.kaleske); break;
				case "super": Jet("Super", mavane, x, z, CtrlMode.superMan); break;
				case "move": last = Moving(mavane, x, z, a); break;
				case "msg": Message(mavane, z, last ? last.gameObject : null, "Move"); break;
				case "daily": Box(Model("Daily", mavane, x, 1.5f, z), 1.5f, 2, 1.5f, true).gameObject.AddComponent<DailyObjectTrigger>(); break;
				case "turn": Turn(mavane, x, z); break;
			}
		}
		return p;
	}

	public static GameObject Prefab(string name, string items) { return Engine.Prefab(Pattern(name, items)); }

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// A coin: CoinTrigger with a Cylinder child whose clip CoinTrigger plays near the runner.
	public static GameObject Coin(GameObject parent, float x, float y, float z)
	{
		GameObject c = Obj("Coin", parent, x, y, z);
		Box(c, 1, 1, 1, true);
		c.AddComponent<CoinTrigger>();
		GameObject cy = Model("Cylinder", c);
		Anim(cy, "CoinTurn");
		cy.AddComponent<Rotate>().RotationVector = new Vector3(0, 180, 0);
		return c;
	}

	// A solid obstacle standing on the road: tag B ends the run, tag A sends the runner back to its lane.
	public static GameObject Block(string name, string tag, GameObject parent, float x, float z, float w, float h, float d)
	{
		GameObject b = Model(name, parent, x, h / 2, z);
		b.tag = tag;
		Box(b, w, h, d);
		return b;
	}

	public static GameObject Pickup(string name, GameObject parent, float x, float z)
	{
		GameObject g = Model(name, parent, x, 1, z);
		Box(g, 1.5f, 2, 1.5f, true);
		return g;
	}

	public static GameObject Jet(string name, GameObject parent, float x, float z, CtrlMode mode)
	{
		GameObject g = Pickup(name, parent, x, z);
		g.AddComponent<JetTrigger>().mode = mode;
		return g;
	}

	// A Mive on a moving base: slides toward the runner once it is within minDis (0: only when sent Move);
	// in super mode or flying the runner breaks through it.
	public static SuperManObjectsTrigger Moving(GameObject parent, float x, float z, float minDis)
	{
		GameObject m = Obj("Moving", parent, x, 0, z);
		Box(m, 2.6f, 3, 2.6f, true, 1.5f);
		var rb = m.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		Anim(m, "DestroyAnim");
		var s = m.AddComponent<SuperManObjectsTrigger>();
		s.minDisToMove = minDis;
		s.speed = 4;
		Block("Mive", "B", m, 0, 0, 2, 1.2f, 2);
		return s;
	}

	// A trigger across the road that sends func to obj when the runner passes.
	public static GameObject Message(GameObject parent, float z, GameObject obj, string func, string param = "")
	{
		GameObject g = Obj("Message", parent, 0, 1, z);
		Box(g, 10, 4, 1, true);
		var s = g.AddComponent<TriggerSendMessage>();
		s.Obj = obj; s.Func = func; s.Param = param;
		return g;
	}

	// A turn trigger facing +x: the runner takes its heading when the mouse moves right inside it.
	public static GameObject Turn(GameObject parent, float x, float z)
	{
		GameObject g = Obj("Turn", parent, x, 1, z);
		g.transform.eulerAngles = new Vector3(0, 90, 0);
		Box(g, 4, 3, 4, true);
		g.AddComponent<TriggerTurn>();
		return g;
	}

	// The pattern groups of scene w<i>: two harder patterns each.
	public static PatternGroup Group(int i)
	{
		string c = "coin 0 5,coin 0 10,coin 0 15,coin 0 25,coin 0 30";
		return new PatternGroup
		{
			name = "w" + i, maxSelect = 3,
			Patterns = new[] {
				Prefab("W" + i + "a", c + ",B 1 12,bread 1 30,A -1 20 12,daily 0 37"),
				Prefab("W" + i + "b", c + ",move 1 38 25,B 1 10,super -1 30,daily 0 2"),
			}
		};
	}
}
