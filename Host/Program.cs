// Starts the game as its built player would: scene 0 first, then the console drives it.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Scenes.Register();
		Engine.RunConsole(Console.In, Console.Out);
	}
}
