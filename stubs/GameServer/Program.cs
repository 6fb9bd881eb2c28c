// Starts the game server stand-in: GameServer <port> [--latest X] [--link URL]
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8080;
			Server s = new Server();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--latest" && i + 1 < args.Length) s.Latest = args[++i];
				else if (args[i] == "--link" && i + 1 < args.Length) s.Link = args[++i];
				else port = int.Parse(args[i]);
			}
			s.Start(port);
			Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
			// Runs until killed or stdin closes; a background start (stdin is /dev/null) runs until killed.
			if (new FileInfo("/proc/self/fd/0").LinkTarget == "/dev/null") Thread.Sleep(Timeout.Infinite);
			Console.In.ReadToEnd();
			s.Stop();
		}
	}
}
