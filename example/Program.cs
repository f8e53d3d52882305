using System;
using UnityEngine;

/// <summary>
/// The host's part of the game: builds the scenes and passes on the player's typed commands.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.RegisterAll();
		Host.LoadScene("MainMenu");
		Commands commands = new Commands();
		string line;
		while (!Host.quitRequested && (line = System.Console.ReadLine()) != null)
		{
			System.Console.Write(commands.Run(line));
			if (commands.quit)
			{
				break;
			}
		}
		System.Console.WriteLine("quit");
	}
}
