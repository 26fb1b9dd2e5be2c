// The host's part, that Unity plays in the game: it builds the scene the game expects, runs the
// frame loop at 30 frames a second, feeds the keys of a key script, and prints what each frame
// drew and which sounds started or stopped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public sealed class Player
{
	readonly TextWriter output;
	public int frame;
	public gameSystem game;

	public Player(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>The scene of the game: BaseCamera with the SE source "SEObject", MainCamera with the BGM source, and GameSystem.</summary>
	public gameSystem Build()
	{
		AudioSource.played = (source, what, clip) =>
			Print("sound {0} {1} {2} vol {3:0.00}{4}", what, source.gameObject.name, clip == null ? "-" : clip.name, source.volume, source.loop && what == "play" ? " loop" : "");
		var baseCamera = new GameObject("BaseCamera");
		var se = new GameObject("SEObject");
		se.transform.parent = baseCamera.transform;
		se.AddComponent<AudioSource>();
		new GameObject("MainCamera").AddComponent<AudioSource>();
		game = new GameObject("GameSystem").AddComponent<gameSystem>();
		game.draw_out = req => Print("draw {0}", req);
		return game;
	}

	/// <summary>Runs one frame with these keys held.</summary>
	public void Frame(params KeyCode[] held)
	{
		frame++;
		Input.SetKeys(held);
		Engine.Frame();
	}

	/// <summary>Runs one frame with a click at (x,y) on the 960x640 screen, from its top left.</summary>
	public void Click(int x, int y)
	{
		frame++;
		Input.SetKeys();
		Input.SetMouse(x, 640 - y);
		Engine.Frame();
	}

	/// <summary>Runs frames frames with the mouse button held, moving from (x1,y1) to (x2,y2); it is let go on the frame after.</summary>
	public void Drag(int x1, int y1, int x2, int y2, int frames)
	{
		Run(frames, KeyScript.Parse(new[] { string.Join(" ", frame + 1, "drag", x1, y1, x2, y2, frames) }));
	}

	/// <summary>Runs frames with the keys of the script, or until the game quits.</summary>
	public void Run(int frames, KeyScript keys)
	{
		for (int i = 0; i < frames && !Application.quit; i++)
		{
			int[] click = keys.Click(frame + 1);
			if (click != null)
				Click(click[0], click[1]);
			else
				Frame(keys.Held(frame + 1));
		}
	}

	void Print(string format, params object[] args)
	{
		output.WriteLine(frame.ToString(CultureInfo.InvariantCulture) + ": " + string.Format(CultureInfo.InvariantCulture, format, args));
	}
}

/// <summary>
/// Keys per frame, one line each: "frame key[,key...]" holds the keys during that frame, and
/// "first-last key[,key...]" during those frames; "frame click x y" clicks at (x,y) on the
/// 960x640 screen, and "frame drag x1 y1 x2 y2 n" holds the mouse button from that frame for n
/// frames, moving from (x1,y1) to (x2,y2). Key names are Unity's KeyCode names; "#" starts a
/// comment.
/// </summary>
public sealed class KeyScript
{
	readonly Dictionary<int, List<KeyCode>> keys = new Dictionary<int, List<KeyCode>>();
	readonly Dictionary<int, int[]> clicks = new Dictionary<int, int[]>();

	public static KeyScript Parse(IEnumerable<string> lines)
	{
		var script = new KeyScript();
		foreach (string raw in lines)
		{
			string line = raw.Split('#')[0].Trim();
			if (line.Length == 0) continue;
			string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 4 && parts[1] == "click")
			{
				script.clicks[int.Parse(parts[0], CultureInfo.InvariantCulture)] = new[] { int.Parse(parts[2], CultureInfo.InvariantCulture), int.Parse(parts[3], CultureInfo.InvariantCulture) };
				continue;
			}
			if (parts.Length == 7 && parts[1] == "drag")
			{
				int[] v = Array.ConvertAll(parts, p => p == "drag" ? 0 : int.Parse(p, CultureInfo.InvariantCulture));
				int n = Math.Max(1, v[6] - 1);
				for (int i = 0; i < v[6]; i++)
					script.clicks[v[0] + i] = new[] { v[2] + (v[4] - v[2]) * i / n, v[3] + (v[5] - v[3]) * i / n };
				continue;
			}
			if (parts.Length != 2) throw new FormatException("key script: " + raw);
			string[] range = parts[0].Split('-');
			int first = int.Parse(range[0], CultureInfo.InvariantCulture);
			int last = range.Length > 1 ? int.Parse(range[1], CultureInfo.InvariantCulture) : first;
			foreach (string name in parts[1].Split(','))
			{
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
				for (int f = first; f <= last; f++)
				{
					if (!script.keys.TryGetValue(f, out List<KeyCode> list)) script.keys[f] = list = new List<KeyCode>();
					list.Add(key);
				}
			}
		}
		return script;
	}

	public int[] Click(int frame)
	{
		return clicks.TryGetValue(frame, out int[] at) ? at : null;
	}

	public KeyCode[] Held(int frame)
	{
		return keys.TryGetValue(frame, out List<KeyCode> list) ? list.ToArray() : new KeyCode[0];
	}
}
