/*
 * Stands in for I2 Localization's Localize component: it shows its Term's text in the current
 * language on the Text of its object, when enabled and at once on SetTerm. Every enabled Localize is
 * re-applied when the language changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		static readonly List<Localize> live = new List<Localize>();

		public string Term;

		void OnEnable()
		{
			live.Add(this);
			Apply();
		}

		void OnDisable()
		{
			live.Remove(this);
		}

		public void SetTerm(string primary)
		{
			Term = primary;
			Apply();
		}

		public void SetTerm(string primary, string secondary)
		{
			SetTerm(primary);
		}

		void Apply()
		{
			Text text = GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(Term))
			{
				text.text = ScriptLocalization.Get(Term);
			}
		}

		internal static void LocalizeAll()
		{
			foreach (Localize localize in live.ToArray())
			{
				localize.Apply();
			}
		}
	}
}
