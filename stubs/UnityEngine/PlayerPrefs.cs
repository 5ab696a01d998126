/*
 * Stand-in for Unity's PlayerPrefs: typed values (int, float, string) by key, kept in a plain text
 * file (one "type<TAB>key<TAB>value" a line, with \t \n \r \\ escaped) named by the setting
 * UNITY_PREFS, default "PlayerPrefs.prefs" in the current directory. Read on first use and written
 * through on every change, so a second start goes on with the first's progress.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string file;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				string env = Environment.GetEnvironmentVariable("UNITY_PREFS");
				file = Path.GetFullPath(string.IsNullOrEmpty(env) ? "PlayerPrefs.prefs" : env);
				prefs = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Unescape(p[2]);
						prefs[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return prefs;
			}
		}

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static void DeleteKey(string key)
		{
			if (Prefs.Remove(key)) Save();
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			Save();
		}

		/// <summary>Writes every value to the file (Set and DeleteKey already do).</summary>
		public static void Save()
		{
			if (prefs == null) return;
			File.WriteAllLines(file, prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key)
				+ "\t" + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))), new UTF8Encoding(false));
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
