// Starts the game as its built player would: scene 0 first (or the scene named on the command line, as the editor opens it), then the console drives it.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Scenes.Register();
		Engine.RunConsole(Console.In, Console.Out, args.Length > 0 ? args[0] : null);
	}
}
