/*
 * Stand-in for Unity's Debug, Application, SystemLanguage, Screen and QualitySettings, and the
 * inspector attributes the game puts on fields. Debug prints one line to standard output:
 * "[Log] msg", "[Warning] msg", "[Error] msg". Application.systemLanguage comes from the setting
 * UNITY_LANGUAGE (a SystemLanguage name, default English); OpenURL prints "[URL] address"; Quit ends
 * the run at the end of the frame (Engine.RequestQuit). The screen is 1080 x 1920.
 */
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Print("[Log] ", message);
		public static void LogWarning(object message) => Print("[Warning] ", message);
		public static void LogError(object message) => Print("[Error] ", message);
		static void Print(string tag, object message) => Console.WriteLine(tag + (message ?? "Null"));
	}

	public enum SystemLanguage
	{
		Chinese, English, French, German, Japanese, Korean, Portuguese, Russian, Spanish, Swedish, Thai,
		ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;

		public static SystemLanguage systemLanguage
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("UNITY_LANGUAGE");
				if (string.IsNullOrEmpty(name)) return SystemLanguage.English;
				return Enum.TryParse(name, true, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void OpenURL(string url) => Console.WriteLine("[URL] " + url);
		public static void Quit() => Engine.RequestQuit();
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class QualitySettings
	{
		const int Levels = 6;
		static int level = 2;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, Levels - 1);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}
}
