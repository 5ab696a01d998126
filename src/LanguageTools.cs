/*
 * Maps the device's system language to a short code. Chinese Simplified, Unknown and every
 * language not listed here all return "CN", so the result is never empty.
 */
using UnityEngine;
using I2.Loc;

public class LanguageTools
{
	public static string GetUserLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.ChineseSimplified:
				return "CN";
			case SystemLanguage.ChineseTraditional:
				return "TW";
			case SystemLanguage.English:
				return "EN";
			case SystemLanguage.Japanese:
				return "JP";
			case SystemLanguage.Korean:
				return "KO";
			case SystemLanguage.German:
				return "DE";
			case SystemLanguage.French:
				return "FR";
			case SystemLanguage.Russian:
				return "RU";
			case SystemLanguage.Swedish:
				return "SV";
			case SystemLanguage.Portuguese:
				return "PT";
			case SystemLanguage.Spanish:
				return "ES";
			case SystemLanguage.Thai:
				return "TH";
			// For example, Italian is not listed, so it takes this branch and returns "CN".
			case SystemLanguage.Unknown:
			default:
				return "CN";
		}
	}
}
