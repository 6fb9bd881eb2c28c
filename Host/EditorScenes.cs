// The level editor's scenes: EditorTest (KGEditor in editor mode and the editor-time tools) and backup (the game with level 0 placed).
using UnityEngine;
using static Kit;

public static class EditorScenes
{
	// Level files (0.lv, 555.lv..561.lv) live in the writable data folder.
	static KGEditor Editor(bool isEditor)
	{
		KGEditor k = Obj("KGEditor", null).AddComponent<KGEditor>();
		k.IsEditor = isEditor;
		k.url = Application.persistentDataPath + "/";
		k.FileUrl = k.url + "0.lv";
		return k;
	}

	// A prefab with an empty root at the road's surface, so KGEditor's placing (one unit under the way) stands it on the road.
	static Transform Put(string name, System.Action<GameObject> fill)
	{
		GameObject r = Obj(name, null);
		fill(r);
		return Engine.Prefab(r).transform;
	}

	public static void BuildEditorTest()
	{
		GameObject cam = Obj("Camera", null, 35, 50, -10);
		cam.tag = "MainCamera";
		Camera c = cam.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = 55;

		GameObject cell = Model("Cell", null);
		Box(cell, 1, 1, 1);
		cell.AddComponent<KGItem>().Textures = Arr(Tex("Empty"), Tex("Obstacle"), Tex("Coin"));
		cell.AddComponent<CellName>();

		KGEditor k = Editor(true);
		k.p = Engine.Prefab(cell);
		k.me = Obj("Cells", k.gameObject).transform;
		k.Pattern = new Transform[7];
		for (int i = 0; i < 7; i++)
		{
			k.Pattern[i] = Road.Pattern("Pattern" + i, "", false, 100).transform;
			k.Pattern[i].position = new Vector3(100 + 20 * i, 0, 0);
		}
		// Labelled stand-ins, so `show PatternN` lists what the batch placed.
		k.obj = Arr(null, Put("B", r => Text("Mive", r, 0, 0.6f, "B")), Put("A", r => Text("Wall", r, 0, 1.5f, "A")));
		k.Coin = Arr(null, Put("Coin", r => Text("Coin", r, 0, 1, "coin")), Put("Coins", r => Text("Coins", r, 0, 1, "coins")));

		var cc = Obj("ColorChanger", null).AddComponent<ColorChanger>();
		cc.Models = Arr(Model("House0", null, -10), Model("House1", null, -20));
		cc.Textures = Arr(Mat("Red"), Mat("Blue"));

		var mr = Obj("MdlReplace", null).AddComponent<MdlReplace>();
		GameObject tree = Model("Tree", null);
		Model("Leaves", tree, 0, 2);
		GameObject street = Obj("Street", null, 0, 0, -50);
		Model("Tree", street, -5);
		Model("Lamp", street);
		Model("Tree", street, 5);
		mr.Sources = Arr(Engine.Prefab(tree));
		mr.Targets = Arr(street);

		GameObject text = Text("MultiLineTestText", null, 0, -20).gameObject;
		var mt = text.AddComponent<MultiLineTestText>();
		mt.s1 = "_";
		mt.e1 = " ";
		mt.Text = new string[77];
		for (int i = 0; i < 77; i++) mt.Text[i] = "L_" + i;
	}

	// The game scene whose first pattern is a long empty road; KGEditor's Awake places level 0 along it.
	public static void BuildBackup()
	{
		GameScene.Build();
		GameObject start = GameObject.Find("Start");
		if (start) Object.DestroyImmediate(start);
		GameObject level = Road.Pattern("Level", "", true, 100);
		GameObject.Find("RoadManager").GetComponent<RoadManager>().CreateTransform.position = level.transform.Find("CT").position;
		KGEditor k = Editor(false);
		k.Pattern = Arr(level.transform);
		k.obj = Arr(null, Put("B", r => Road.Block("Mive", "B", r, 0, 0, 2, 1.2f, 2)), Put("A", r => Road.Block("Wall", "A", r, 0, 0, 2, 3, 10)));
		k.Coin = Arr(null, Put("Coin", r => Road.Coin(r, 0, 1, 0)), Put("Coins", r => { for (int z = -3; z <= 3; z += 3) Road.Coin(r, 0, 1, z); }));
	}
}

// Names each copy of the editor's cell by its place in KGEditor.cel ("Cell4,2"), so the console can click it by path.
public class CellName : MonoBehaviour
{
	void Awake()
	{
		KGEditor k = GameObject.Find("KGEditor").GetComponent<KGEditor>();
		Vector3 p = transform.position;
		float w = 30f / k.col;
		int x = p.x < 35 ? (int)(p.x / w) : k.col + (int)((p.x - 40) / w);
		name = "Cell" + x + "," + (int)(p.y / (100f / k.row));
	}
}
