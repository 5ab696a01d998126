/*
 * Stand-in for Unity's Input, fed by the host through Engine.SetAxis and Engine.SetMouse: the values
 * hold until the host changes them. Only the left button (0) exists.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool down;

		public static Vector3 mousePosition { get; internal set; }
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
	}

	public static partial class Engine
	{
		/// <summary>Sets an input axis (e.g. "Mouse X") until changed.</summary>
		public static void SetAxis(string name, float v) => Input.axes[name] = v;

		/// <summary>Sets the mouse state until changed: button held, pressed this frame, pointer position.</summary>
		public static void SetMouse(bool held, bool downThisFrame, Vector3 pos)
		{
			Input.down = downThisFrame;
			Input.mousePosition = pos;
		}
	}
}
