/*
 * Stands in for the Java class com.AlsaVex.SDK.UnityConnect (the SDK bridge reached through
 * AndroidJavaClass): toasts, vibration, login, exit, account change, role report, pay and analytics
 * events. Each call prints one line "[SDK] ..."; login, exit, account change and pay answer the game
 * with "Login|", "Exit|", "ChangeAccount|" and "Pay|<PayAnswer>".
 */
using System;

namespace com.AlsaVex.SDK
{
	public static class UnityConnect
	{
		/// <summary>The billing answer: always unpaid ("False") unless a test sets it.</summary>
		public static string PayAnswer = "False";

		public static void showToast(string text)
		{
			Console.WriteLine("[SDK] toast: " + text);
		}

		public static void vibrate(string time)
		{
			Console.WriteLine("[SDK] vibrate " + time);
		}

		public static void closeVibrate(string info)
		{
			Console.WriteLine("[SDK] vibrate off");
		}

		public static void callSDKLogin(string info)
		{
			Console.WriteLine("[SDK] login");
			AndroidSettings.SendMessage("Login", string.Empty);
		}

		public static void callSDKExit(string info)
		{
			Console.WriteLine("[SDK] exit");
			AndroidSettings.SendMessage("Exit", string.Empty);
		}

		public static void callSDKChangeAccount(string info)
		{
			Console.WriteLine("[SDK] change account");
			AndroidSettings.SendMessage("ChangeAccount", string.Empty);
		}

		public static void callSDKReportRoleInfo(string info)
		{
			Console.WriteLine("[SDK] report role info " + info);
		}

		public static void callSDKPay(string payInfo)
		{
			Console.WriteLine("[SDK] pay " + payInfo + ": " + PayAnswer);
			AndroidSettings.SendMessage("Pay", PayAnswer);
		}

		public static void postEvent(string info)
		{
			Console.WriteLine("[SDK] event " + info);
		}
	}
}
