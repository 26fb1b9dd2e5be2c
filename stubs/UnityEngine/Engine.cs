// Stand-in for the Unity engine's player loop (the engine is not on this machine): what Unity does
// for the scene between frames. The host calls Frame() once a frame: Start once for each new
// enabled MonoBehaviour, then Update on every live, enabled one, then the particle systems age,
// then LateUpdate, then the objects destroyed during the frame go. Time moves on by one frame
// first.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Seconds a frame lasts: 1/30 s.</summary>
		public static float frameTime = 1f / 30f;

		/// <summary>The live objects of the scene, roots and children.</summary>
		public static IReadOnlyList<GameObject> objects { get { return scene; } }

		/// <summary>Empties the scene and sets Time and Input back to the start, for a new run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) go.DestroyNow();
			scene.Clear();
			pendingDestroy.Clear();
			Time.time = Time.realtimeSinceStartup = 0;
			Time.deltaTime = 0;
			Input.SetKeys();
		}

		internal static void Awake(MonoBehaviour mb) { Send(mb, "Awake"); }

		public static void Frame()
		{
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			Time.realtimeSinceStartup += frameTime;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live)
			{
				if (mb.started || !mb.enabled || mb.destroyed) continue;
				mb.started = true;
				Send(mb, "Start");
			}
			foreach (MonoBehaviour mb in live)
				if (mb.started && mb.enabled && !mb.destroyed) Send(mb, "Update");
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components)
					if (c is ParticleSystem ps) ps.Age(frameTime);
			foreach (MonoBehaviour mb in live)
				if (mb.started && mb.enabled && !mb.destroyed) Send(mb, "LateUpdate");
			foreach (Object o in pendingDestroy.ToArray()) o.DestroyNow();
			pendingDestroy.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void Send(MonoBehaviour mb, string message)
		{
			Type type = mb.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, message)] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
