// Starts the game as the start command does, for one test. Each test runs in a load context of its
// own (Run.Elsewhere), so every static of the game, the sound driver and the stand-ins starts as
// in a new start of the program.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Run
{
	public readonly Player player;
	public readonly StringWriter output = new StringWriter();
	public gameSystem game { get { return player.game; } }
	public gameSystem.GameLib app { get { return player.game.gameLibWork; } }

	/// <summary>
	/// The scene built as the start command builds it, with an empty save folder of its own (or
	/// the folder given), and its first two frames run (the first draws the start screen, the
	/// second reads the keys once, so that the next are taken); then the game is in phase, behind
	/// the title (1, no phase's own work: the screens a test opens run alone).
	/// </summary>
	public Run(int phase = 1, string folder = null)
	{
		// A new start: the scene of a run before it is gone.
		Engine.Reset();
		Application.persistentDataPath = folder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		player = new Player(output);
		player.Build();
		player.Frame();
		app.gamPha = phase;
		player.Frame();
	}

	public void Frames(int n, params KeyCode[] held)
	{
		for (int i = 0; i < n; i++) player.Frame(held);
	}

	/// <summary>Calls the game system's method of that name taking these arguments, private or not.</summary>
	public object Call(string name, params object[] args)
	{
		foreach (MethodInfo m in typeof(gameSystem).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (m.Name == name && m.GetParameters().Length == args.Length)
			{
				try { return m.Invoke(m.IsStatic ? null : game, args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		throw new MissingMethodException(name);
	}

	/// <summary>The game system's field of that name, private or not.</summary>
	public T Get<T>(string name)
	{
		return (T)typeof(gameSystem).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(game);
	}

	/// <summary>The lines printed since the last call.</summary>
	public string[] Lines()
	{
		string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		output.GetStringBuilder().Clear();
		return lines;
	}

	public static AudioSource Source(string name)
	{
		return GameObject.Find(name).GetComponent<AudioSource>();
	}

	/// <summary>
	/// A test starts with "if (Run.Elsewhere(this)) return;": the first call runs the same test
	/// in a new load context and returns true; there, it returns false and the test goes on.
	/// </summary>
	public static bool Elsewhere(object test, object[] args = null, [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(Run).Assembly).Name == "test") return false;
		var context = new Isolation();
		try
		{
			Type type = context.LoadFromAssemblyPath(typeof(Run).Assembly.Location).GetType(test.GetType().FullName);
			type.GetMethod(method).Invoke(Activator.CreateInstance(type), args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			context.Unload();
		}
		return true;
	}

	sealed class Isolation : AssemblyLoadContext
	{
		public Isolation() : base("test", true) { }

		protected override Assembly Load(AssemblyName name)
		{
			if (name.Name != "Game" && name.Name != "Stubs" && name.Name != "Player" && name.Name != "Game.Tests") return null;
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}
}
