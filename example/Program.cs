// Starts the game: dotnet run --project example -- [--frames N] [--keys FILE] [--save DIR]
// [--effect SCRIPT]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 150;
		string keyFile = null;
		string save = "save";
		string effect = null;
		for (int i = 0; i < args.Length; i++)
		{
			// The option's argument, or null when the option comes last; each case that uses it
			// steps i past it.
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i])
			{
				case "--frames": frames = int.Parse(value); i++; break;
				case "--keys": keyFile = value; i++; break;
				case "--save": save = value; i++; break;
				case "--effect": effect = value; i++; break;
				// Any unknown argument prints the usage and exits with code 2 before the scene is
				// built.
				default:
					Console.Error.WriteLine("usage: Player [--frames N] [--keys FILE] [--save DIR] [--effect SCRIPT]");
					return 2;
			}
		}
		Application.persistentDataPath = save;
		KeyScript keys = KeyScript.Parse(keyFile == null ? new string[0] : File.ReadAllLines(keyFile));
		var player = new Player(Console.Out);
		player.Build();
		if (effect != null)
		{
			// Effect mode runs one keyless frame before making the effect; the key script is not
			// used.
			player.Frame();
			Effects.Run(player, effect, frames, Console.Out);
			return 0;
		}
		player.Run(frames, keys);
		// player.frame counts every frame run, so it is fewer than --frames when the game quit
		// early.
		Console.WriteLine(Application.quit ? "{0} frames run, the game quit" : "{0} frames run", player.frame);
		return 0;
	}
}
