/*
 * Stands in for the Java class com.AlsaVex.SDK.AdsManager (the ad SDK reached through
 * AndroidJavaClass): banner, interstitial and rewarded video. Each call prints one line "[Ads] ...".
 * A closed interstitial answers "Block|"; a rewarded video answers "Video|True" when watched to the
 * end, else "Video|False". Settings: ADS_VIDEO_LOADED (default 1) whether a video is loaded,
 * ADS_VIDEO_WATCHED (default 1) whether it is watched to the end.
 */
using System;

namespace com.AlsaVex.SDK
{
	public static class AdsManager
	{
		public static void showBanner(string info)
		{
			Console.WriteLine("[Ads] banner shown");
		}

		public static void hideBanner(string info)
		{
			Console.WriteLine("[Ads] banner hidden");
		}

		public static void showBlock(string info)
		{
			Console.WriteLine("[Ads] interstitial shown and closed");
			AndroidSettings.SendMessage("Block", string.Empty);
		}

		public static bool getVideo_State(string info)
		{
			return AndroidSettings.Flag("ADS_VIDEO_LOADED", true);
		}

		public static void showVideo(string info)
		{
			bool watched = AndroidSettings.Flag("ADS_VIDEO_WATCHED", true);
			Console.WriteLine("[Ads] rewarded video " + (watched ? "watched to the end" : "closed early"));
			AndroidSettings.SendMessage("Video", watched ? "True" : "False");
		}
	}
}
