/*
 * Stands in for I2 Localization's LocalizationManager: the current language and the term table.
 * Terms come from the TextAsset "Localization/Terms" (tab-separated, header Key CN EN ...). An empty
 * cell falls back to the EN text, an unknown term reads as the term itself, and "\n" in a cell is a
 * line break. Setting CurrentLanguage re-applies every live Localize, as I2 does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static string currentLanguage = "EN";
		static string[] languages;
		static Dictionary<string, string[]> terms;

		public static string CurrentLanguage
		{
			get { return currentLanguage; }
			set
			{
				currentLanguage = value;
				Localize.LocalizeAll();
			}
		}

		internal static string GetTranslation(string term)
		{
			if (terms == null)
			{
				LoadTerms();
			}
			string[] row;
			if (term == null || !terms.TryGetValue(term, out row))
			{
				return term;
			}
			string text = Cell(row, currentLanguage);
			if (string.IsNullOrEmpty(text))
			{
				text = Cell(row, "EN");
			}
			return string.IsNullOrEmpty(text) ? term : text;
		}

		static string Cell(string[] row, string language)
		{
			int column = Array.IndexOf(languages, language);
			return column > 0 && column < row.Length ? row[column] : null;
		}

		static void LoadTerms()
		{
			languages = new string[0];
			terms = new Dictionary<string, string[]>();
			TextAsset asset = Resources.Load<TextAsset>("Localization/Terms");
			if (asset == null)
			{
				return;
			}
			string[] lines = asset.text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd('\r');
				if (line.Length == 0)
				{
					continue;
				}
				string[] cells = line.Split('\t');
				if (i == 0)
				{
					languages = cells;
					continue;
				}
				for (int c = 1; c < cells.Length; c++)
				{
					cells[c] = cells[c].Replace("\\n", "\n");
				}
				terms[cells[0]] = cells;
			}
		}
	}
}
