// Stand-in for UnityEngine.AudioSource and AudioClip (the Unity engine is not on this machine).
// There is no sound: a source keeps its state (clip, volume, loop, playing) and a played clip
// counts as playing from the call (a delayed one too, as in Unity) until its delay and length
// have passed, unless it loops. The host can watch what starts and stops through
// AudioSource.played.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>Seconds; a blank placeholder clip lasts one second.</summary>
		public float length = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		bool paused;
		float startTime;
		readonly List<float> shotEnds = new List<float>();

		/// <summary>For the host: called with the source and what happened ("play", "oneshot", "stop", "pause") and the clip.</summary>
		public static System.Action<AudioSource, string, AudioClip> played;

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && clip != null && Time.time - startTime >= clip.length) playing = false;
				shotEnds.RemoveAll(end => end <= Time.time);
				return playing || shotEnds.Count > 0;
			}
		}

		public void Play() { PlayDelayed(0); }

		public void PlayDelayed(float delay)
		{
			playing = true;
			paused = false;
			startTime = Time.time + delay;
			played?.Invoke(this, "play", clip);
		}

		public void PlayOneShot(AudioClip shot)
		{
			shotEnds.Add(Time.time + shot.length);
			played?.Invoke(this, "oneshot", shot);
		}

		public void Pause()
		{
			if (!playing) return;
			playing = false;
			paused = true;
			played?.Invoke(this, "pause", clip);
		}

		public void Stop()
		{
			bool was = isPlaying || paused;
			playing = paused = false;
			shotEnds.Clear();
			if (was) played?.Invoke(this, "stop", clip);
		}
	}
}
