// Starts the game as Host/ does (its scenes, scene 0 first) in a PlayerPrefs folder of its own, and drives it by console commands.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class Game : IDisposable
{
	public readonly string Prefs;
	public readonly GameServer.Server Server;
	public string Log = "";

	// The tests' process gets a name of its own, as the built game has (Host): CheckLaunched would take the other dotnet processes for a running copy and quit.
	static Game() { File.WriteAllText("/proc/self/comm", "GameTests"); }

	public Game(bool server = false, string prefs = null, bool start = true)
	{
		Prefs = prefs ?? Directory.CreateTempSubdirectory("tehrun").FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Prefs);
		int port = FreePort();
		if (server)
		{
			Server = new GameServer.Server();
			Server.Start(port);
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port + "/");
		Engine.Reset();
		StaticsVars.autoGameStart = false; // a new process starts with its statics fresh
		StaticsVars.CanExit = true;
		Scenes.Register();
		if (start)
		{
			Application.LoadLevel(0);
			Do("wait 4");
		}
	}

	// A new game at its menu, the first start's help closed, with coins given.
	public static Game Menu(bool server = false, int coins = 0)
	{
		var g = new Game(server);
		g.Do("click GUI/Menu/HelpMenu/Close", "wait 0.5");
		if (coins > 0) StaticsVars.Earn(coins);
		return g;
	}

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Runs console commands; returns what they printed (also kept in Log).
	public string Do(params string[] commands)
	{
		string s = "";
		foreach (string c in commands) s += Engine.Command(c) + "\n";
		Log += s;
		return s;
	}

	public string Show(string path = "") { return Do("show " + path); }

	public T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	// Quits and starts the game again on the same saved data.
	public Game Restart()
	{
		Do("quit");
		Server?.Stop();
		return new Game(Server != null, Prefs);
	}

	public void Dispose() { Server?.Stop(); }
}
