/*
 * Part of the stand-in for the game's Android side (the Java classes under com.AlsaVex): reads its
 * settings from the environment and sends answers back to the game as UnitySendMessage does, to
 * the "NativeConnect" object's InvokeEvent("Key|value"), queued to the next frame.
 */
using System;
using UnityEngine;

namespace com.AlsaVex.SDK
{
	internal static class AndroidSettings
	{
		/// <summary>An environment flag: unset or empty is the default, "0" or "false" is off.</summary>
		internal static bool Flag(string name, bool defaultValue)
		{
			string value = Environment.GetEnvironmentVariable(name);
			if (string.IsNullOrEmpty(value))
			{
				return defaultValue;
			}
			value = value.Trim();
			return !(value == "0" || value.Equals("false", StringComparison.OrdinalIgnoreCase));
		}

		internal static void SendMessage(string key, string value)
		{
			string message = key + "|" + value;
			Engine.Post(() =>
			{
				GameObject nativeConnect = GameObject.Find("NativeConnect");
				if (nativeConnect != null)
				{
					nativeConnect.SendMessage("InvokeEvent", message);
				}
			});
		}
	}
}
