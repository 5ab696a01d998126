/*
 * Stand-in for Unity's Resources folder, read from the Resources folder beside the program:
 * Load<GameObject>(p) reads "p.layout" into a prefab asset (outside the scene), Load<TextAsset>(p)
 * the first other file "p.*", and any other type (Material, Sprite, AudioClip...) gives a blank
 * placeholder named after the last path segment, as the game's art is not here. Results are cached;
 * a missing file gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (cache.TryGetValue((path, systemTypeInstance), out Object o)) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (systemTypeInstance == typeof(GameObject))
				o = File.Exists(file + ".layout") ? Layout.Build(file + ".layout", false)[0] : null;
			else if (systemTypeInstance == typeof(TextAsset))
			{
				string dir = Path.GetDirectoryName(file);
				string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").OrderBy(f => f)
					.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(file) && !f.EndsWith(".layout")) : null;
				o = found == null ? null : new TextAsset(File.ReadAllText(found)) { name = Path.GetFileName(path) };
			}
			else
			{
				o = (Object)Activator.CreateInstance(systemTypeInstance, true);
				o.name = Path.GetFileName(path);
			}
			return cache[(path, systemTypeInstance)] = o;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}
}
