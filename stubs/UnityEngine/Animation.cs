/*
 * Stand-in for Unity's legacy Animation: named clips (from the layout files: a length and animation
 * events) that play on a clock and move nothing. Play() plays the first clip, Play(name) a named one
 * (stopping the others, not rewinding it); a clip plays from its state's time at its speed (negative:
 * backwards toward 0) and stops at the end, time reset to 0. Each event fires when the play passes its
 * time (the point it starts from included), by SendMessage to the object; an active key sets the
 * active flag of a child (by path) at its time, as a Unity clip's curve of m_IsActive does. With
 * playAutomatically the first clip plays when the object is enabled; disabling stops every clip.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	/// <summary>A key of a clip's curve on a child's active flag: at time the object at path is set active or not.</summary>
	public class AnimationActiveKey
	{
		public string path;
		public bool active;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		public List<AnimationActiveKey> activeKeys = new List<AnimationActiveKey>();
	}

	public sealed class AnimationState
	{
		internal readonly AnimationClip clip;
		internal bool playing;
		public float time;
		public float speed = 1f;

		internal AnimationState(AnimationClip clip) { this.clip = clip; }
		public float length => clip.length;
		public float normalizedTime { get => length == 0f ? 0f : time / length; set => time = value * length; }
	}

	public class Animation : Behaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		public bool playAutomatically = true;
		Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
			=> states ??= clips.GroupBy(c => c.name).ToDictionary(g => g.Key, g => new AnimationState(g.First()));

		public AnimationState this[string name] => States.TryGetValue(name, out AnimationState s) ? s : null;
		public bool isPlaying => States.Values.Any(s => s.playing);

		public bool Play() => clips.Count > 0 && Play(clips[0].name);

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			if (!enabled || !gameObject.activeInHierarchy) return false;
			foreach (AnimationState s in States.Values)
				if (s != state) Rewind(s);
			state.playing = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values) Rewind(s);
		}

		static void Rewind(AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}

		void OnEnable()
		{
			if (playAutomatically) Play();
		}

		void OnDisable() => Stop();

		void Update()
		{
			foreach (AnimationState s in States.Values.ToArray())
				if (s.playing && s.speed != 0f) Advance(s, Time.deltaTime);
		}

		void Advance(AnimationState s, float dt)
		{
			bool forward = s.speed > 0f;
			float from = s.time, to = from + dt * s.speed;
			bool end = forward ? to >= s.length : to <= 0f;
			if (end) to = forward ? s.length : 0f;
			s.time = to;
			bool Passed(float t) => forward ? t >= from && t <= to && (t < to || end) : t <= from && t >= to && (t > to || end);
			foreach (AnimationActiveKey k in s.clip.activeKeys)
				if (Passed(k.time) && transform.Find(k.path) is Transform child) child.gameObject.SetActive(k.active);
			foreach (AnimationEvent e in s.clip.events.ToArray())
				if (Passed(e.time)) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
			if (end && s.playing) Rewind(s);
		}
	}
}
