// The scenes the scripts load, each built in code: 0 LoadGame, 1 Game, w1..w6 (pattern groups), EditorTest and backup.
using UnityEngine;
using static Kit;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene(0, "LoadGame", LoadGame);
		Engine.RegisterScene(1, "Game", GameScene.Build);
		for (int i = 1; i <= 6; i++)
		{
			int n = i;
			Engine.RegisterScene(-1, "w" + n, () => Obj("w" + n, null).AddComponent<AdditivePrefs>().patternGroups = new[] { Road.Group(n) });
		}
		Engine.RegisterScene(-1, "EditorTest", EditorScenes.BuildEditorTest);
		Engine.RegisterScene(-1, "backup", EditorScenes.BuildBackup);
	}

	// Scene 0: the loading bar (LoadGame opens scene 1) and CheckLaunched.
	static void LoadGame()
	{
		GameObject cam = Obj("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject o = Obj("LoadGame", null);
		o.AddComponent<LoadGame>().LoadingBar = Model("LoadingBar", o).transform;
		o.AddComponent<CheckLaunched>();
	}
}
