// The engine player: registers the scenes, loads the logo, then runs one typed command a line.
using System;
using UnityHost;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			Scenes.Register();
			Engine.LoadScene(Scenes.Logo);
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string output = Commands.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			// The input ended (the player closed the program) or the game quit: the application quits.
			UnityEngine.Application.Quit();
		}
	}
}
