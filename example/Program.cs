using System;
using System.IO;
using UnityEngine;

// The start: builds the first scene, then reads one command a line (see README) until quit or end of input.
public static class Program
{
	public static void Main()
	{
		// GAME_PREFS overrides the default prefs file in the user's .brickbreaker folder.
		Host.PrefsPath = Environment.GetEnvironmentVariable("GAME_PREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".brickbreaker", "playerprefs.txt");
		// Creates the folder so the first save has somewhere to write.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.PrefsPath)));
		Commands commands = new Commands(Console.Out);
		commands.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!commands.Execute(line))
					break;
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException)
			{
				Console.WriteLine(e.Message);
			}
		}
	}
}
