/*
 * Stands in for I2 Localization's SetLanguage component: ApplyLanguage makes _Language the current
 * language, which re-applies every live Localize.
 */
using UnityEngine;

namespace I2.Loc
{
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		public void ApplyLanguage()
		{
			LocalizationManager.CurrentLanguage = _Language;
		}
	}
}
