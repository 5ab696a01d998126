/*
 * Stand-in for Unity's AudioSource and AudioClip. Nothing is heard: Play prints "[Sound] clip" (with
 * "(loop)" for a looping source), and Stop of a playing loop, or disabling its source, prints
 * "[Sound] stop clip". The clips are blank placeholders (Resources), so a one-shot play ends at once
 * and only a loop stays playing.
 */
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float pitch = 1f;
		AudioClip playing;

		public bool isPlaying => playing != null && loop;

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			playing = clip;
			if (clip != null) Console.WriteLine("[Sound] " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying) Console.WriteLine("[Sound] stop " + playing.name);
			playing = null;
		}

		void OnDisable() => Stop();
	}
}
