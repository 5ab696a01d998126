/*
 * Stands in for the Adjust SDK's event tracking: Adjust.trackEvent prints the event's token and its
 * callback parameters as one line "[Adjust] event <token> <key>=<value> ...".
 */
using System;

namespace com.adjust.sdk
{
	public static class Adjust
	{
		public static void trackEvent(AdjustEvent adjustEvent)
		{
			Console.WriteLine("[Adjust] event " + adjustEvent.ToString());
		}
	}
}
