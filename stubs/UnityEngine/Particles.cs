// Stand-in for UnityEngine.ParticleSystem, TrailRenderer and Animation (the Unity engine is not
// on this machine). Nothing is drawn: a particle system ages by Time.deltaTime times its
// playback speed while it plays and dies after its duration; an animation records what plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public sealed class ParticleSystem : Component
	{
		/// <summary>Seconds the system lives, as the prefab sets it.</summary>
		public float duration = 1f;
		public float playbackSpeed = 1f;
		public float startSize = 1f;
		public Color startColor = new Color(1, 1, 1, 1);
		public float time { get; private set; }
		bool paused;

		/// <summary>True while this system or one under it has time left.</summary>
		public bool IsAlive()
		{
			foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>())
				if (ps.time < ps.duration) return true;
			return false;
		}

		public void Pause() { paused = true; }
		public void Play() { paused = false; }

		internal void Age(float dt)
		{
			if (!paused && time < duration) time += dt * playbackSpeed;
		}
	}

	public sealed class TrailRenderer : Component
	{
		public bool enabled = true;
		public void Clear() { }
	}

	public sealed class AnimationState
	{
		public float speed = 1f;
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>For the host: the clips playing now, the newest last.</summary>
		public readonly List<string> playing = new List<string>();

		public AnimationState this[string clip]
		{
			get
			{
				if (!states.TryGetValue(clip, out AnimationState state)) states[clip] = state = new AnimationState();
				return state;
			}
		}

		public void Play(string clip)
		{
			playing.Clear();
			playing.Add(clip);
		}

		public void CrossFade(string clip, float fadeLength) { Play(clip); }

		public void Blend(string clip, float targetWeight, float fadeLength)
		{
			playing.Remove(clip);
			playing.Add(clip);
		}

		public void Rewind(string clip) { }

		public void Stop(string clip) { playing.Remove(clip); }
	}
}
