/*
 * Stands in for the Adjust SDK's AdjustEvent: an event token with callback parameters.
 */
using System.Collections.Generic;
using System.Text;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		readonly string eventToken;
		readonly List<KeyValuePair<string, string>> callbackParameters = new List<KeyValuePair<string, string>>();

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public void addCallbackParameter(string key, string value)
		{
			callbackParameters.Add(new KeyValuePair<string, string>(key, value));
		}

		/// <summary>
		/// Stub-only text form that Adjust.trackEvent prints; the SDK's own AdjustEvent does not
		/// override ToString.
		/// </summary>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder(eventToken);
			foreach (KeyValuePair<string, string> parameter in callbackParameters)
			{
				text.Append(' ').Append(parameter.Key).Append('=').Append(parameter.Value);
			}
			return text.ToString();
		}
	}
}
