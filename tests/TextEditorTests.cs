/*
 * Checks the game through scripted commands passed to Game.Do (click, type, wait, gui, set, field,
 * show). It covers text-field editing, Persian text shaping through Patch, and the level editor's
 * save, load and play cycle. Editor() opens the editor level and generates the grid. Each editor
 * test must start from Editor() before clicking cells, because the cells exist only after
 * Generate.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityPersianPatcher.PersianCharacterPatcher;

public class TextEditorTests
{
	// The level editor as the editor opens it, with its files in the test's data folder.
	static Game Editor()
	{
		var g = new Game(start: false);
		Application.LoadLevel("EditorTest");
		// The waits give the level a frame to load and the generated cells time to appear before
		// Kind looks them up.
		g.Do("wait 0.1", "gui Generate", "wait 0.1");
		return g;
	}

	/// <summary>
	/// Finds an editor cell by its "Cell{a},{b}" name and returns the kind stored on its KGItem.
	/// </summary>
	static int Kind(string cell) { return GameObject.Find("KGEditor/Cells/" + cell).GetComponent<KGItem>().kind; }

	[Fact]
	public void J30_FieldsTakeTypingAndPersianIsShownJoinedRightToLeft()
	{
		var g = new Game();
		g.Do("click GUI/Menu/HelpMenu/Close", "wait 0.5", "click GUI/Menu/Settings", "wait 0.5");
		Assert.Contains("SettingsMenu/Persian: " + Patch("کتاب ملی"), g.Show("GUI/Menu/SettingsMenu"));
		// Two backspaces turn "Alix" into "Al", then "i" makes "Ali". The assertions below expect
		// typing after Enter to be ignored, the password to be masked, and the 13-digit phone
		// number to leave the field empty.
		string s = g.Do("click GUI/Menu/SettingsMenu/Name", "type Alix\\b\\bi\\n", "type zz", "click GUI/Menu/SettingsMenu/Password", "type abc\\n",
			"click GUI/Menu/SettingsMenu/Phone", "type 0912345678901\\n", "click GUI/Menu/SettingsMenu/Persian", "type سلام\\n", "show GUI/Menu/SettingsMenu");
		Assert.Contains("SettingsMenu/Name: Ali\n", s);
		Assert.Contains("SettingsMenu/Password: ***\n", s);
		Assert.Contains("SettingsMenu/Phone: \n", s);
		Assert.Contains("SettingsMenu/Persian: " + Patch("سلام") + "\n", s);
		s = g.Do("click GUI/Menu/SettingsMenu/Back", "wait 0.5", "click GUI/Menu/Info", "wait 0.5", "show GUI/Menu/InfoMenu");
		// The show output escapes line breaks inside the text as a literal backslash-n, so each
		// wrapped line is patched separately.
		Assert.Contains("Lister/00: " + Patch("این بازی را با دوستانت") + "\\n" + Patch(" بازی کن و بهترین امتیاز") + "\\n" + Patch(" را بگیر") + "\\n\n", s);
		Assert.Contains("Lister/Date: 13920501\\n", s);
	}

	[Fact]
	public void J31_EditorCellsSaveLoadPlayAndEditorToolsRun()
	{
		var g = Editor();
		// One click sets the cell to kind 1. Generate after Save resets it to 0, and Load must
		// bring back the saved 1.
		g.Do("click KGEditor/Cells/Cell1,3", "gui Save", "gui Generate", "wait 0.1");
		Assert.Equal(0, Kind("Cell1,3"));
		g.Do("gui Load", "wait 0.1");
		Assert.Equal(1, Kind("Cell1,3"));
		Assert.StartsWith("MultiLineTestText: L 0\\nL 1\\n", g.Show("MultiLineTestText"));
		foreach (string t in new[] { "ColorChanger", "MdlReplace", "MultiLineTestText" }) g.Do("set " + t + " " + t + ".CanWork true");
		// Saves seven files, 555.lv through 561.lv, into the test's prefs folder before the editor
		// tools run.
		for (int i = 555; i <= 561; i++) g.Do("set KGEditor KGEditor.FileUrl " + g.Prefs + "/" + i + ".lv", "gui Save");
		g.Do("set KGEditor KGEditor.CanWork true", "wait 0.1");
		Assert.Contains(GameObject.Find("House0").renderer.sharedMaterial.name, new[] { "Red", "Blue" });
		Assert.Equal(2, GameObject.Find("Street").GetComponentsInChildren<Transform>().Count(t => t.name == "Leaves"));
		Assert.Equal("L 75", GameObject.Find("MultiLineTestText").GetComponent<MultiLineTestText>().Text[76]);
		Assert.Contains("Pattern3/_Mavane/B(Clone)/Mive: B", g.Show("Pattern3"));
		g.Do("gui Play", "wait 0.5");
		Assert.NotNull(GameObject.Find("Level/_Mavane/B(Clone)"));
		Assert.Contains("GUI button: Generate", g.Do("gui Edit", "wait 0.1", "show"));
		// Load before the level has a file, and Save before the grid is generated, leave no file.
		g.Do("set KGEditor KGEditor.url " + g.Prefs + "/new", "gui Load", "gui Save");
		Assert.False(File.Exists(g.Prefs + "/new0.lv"));
	}

	[Fact]
	public void KGEditor_FileHoldsColRowAndCodesByColumnAndPlayPlacesLaneByLane()
	{
		var g = Editor();
		// Clicking the same cell twice moves it to kind 2, so cells 2,2 and 5,4 end as 2 and the
		// others as 1.
		foreach (string c in new[] { "0,0", "2,2", "2,2", "4,1", "5,4", "5,4" }) g.Do("click KGEditor/Cells/Cell" + c);
		g.Do("gui Save", "field 1 4", "gui Generate", "wait 0.1", "gui Load", "wait 0.1");
		Assert.Equal(3, GameObject.Find("KGEditor").GetComponent<KGEditor>().col);
		Assert.Equal(2, Kind("Cell5,4"));
		// The file is a string, then two ints (3 and 5), then 30 codes at index a*5+b. For
		// example, Cell5,4 goes to 5*5+4 = 29.
		using (var r = new BinaryReader(File.OpenRead(Path.Combine(g.Prefs, "0.lv"))))
		{
			r.ReadString();
			Assert.Equal(3, r.ReadInt32());
			Assert.Equal(5, r.ReadInt32());
			int[] codes = Enumerable.Range(0, 30).Select(_ => r.ReadInt32()).ToArray();
			int[] expected = new int[30];
			expected[0 * 5 + 0] = 1; expected[2 * 5 + 2] = 2; expected[4 * 5 + 1] = 1; expected[5 * 5 + 4] = 2;
			Assert.Equal(expected, codes);
			// Nothing may follow the 30 codes.
			Assert.Equal(r.BaseStream.Length, r.BaseStream.Position);
		}
		g.Do("gui Play", "wait 0.5");
		Vector3 b = GameObject.Find("Level/_Mavane/B(Clone)").transform.position, a = GameObject.Find("Level/_Mavane/A(Clone)").transform.position;
		Vector3 c1 = GameObject.Find("Level/_Coins/Coin(Clone)").transform.position, c2 = GameObject.Find("Level/_Coins/Coins(Clone)").transform.position;
		// Play places each item at an x of -3, 0 or 3 and orders them along z.
		Assert.Equal(new[] { -3f, 3f, 0f, 3f }, new[] { b.x, a.x, c1.x, c2.x });
		Assert.True(b.z < c1.z && c1.z < a.z && a.z < c2.z);
		Assert.Equal(0f, b.y);
	}

	[Fact]
	public void Persian_WordTakesJoinedPresentationFormsInReverseOrder()
	{
		// The expected strings are exact code points, so any change to shaping or reversal fails
		// here.
		Assert.Equal("\uFE8F\uFE8E\uFE98\uFB90", Patch("کتاب"));
		Assert.Equal("\uFEE1\uFEFC\uFEB3", Patch("سلام"));
		Assert.Equal("\uFE96\uFEB3\uFEED\uFEA9", Patch("دوست"));
	}
}
