// The start: loads the splash scene, then runs the typed commands of GameConsole, one a line.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("Splash");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			GameConsole.Execute(line);
		}
	}
}
