/*
 * Stands in for the Java class com.AlsaVex.QiuQiu.BuildConfig (the Android build's flags read through
 * AndroidJavaClass.GetStatic). Settings: SDK_USER_ADJUST and SDK_CHANGE_ACCOUNT, default 1 (on).
 */
using com.AlsaVex.SDK;

namespace com.AlsaVex.QiuQiu
{
	public static class BuildConfig
	{
		public static bool USER_ADJUST
		{
			get { return AndroidSettings.Flag("SDK_USER_ADJUST", true); }
		}

		public static bool SDK_CHANGE_ACCOUNT
		{
			get { return AndroidSettings.Flag("SDK_CHANGE_ACCOUNT", true); }
		}
	}
}
