/*
 * Stand-in for Unity's Time: a simulated clock that Engine.Frame advances by 1/60 s of real time a
 * frame (scaled by timeScale for game time). Inside FixedUpdate, deltaTime is fixedDeltaTime, as in Unity.
 */
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameLength = 1f / 60f;
		internal static bool inFixed;
		static float delta;

		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float deltaTime { get => inFixed ? fixedDeltaTime : delta; internal set => delta = value; }
	}
}
