/*
 * Stand-in for Unity's scene and prefab files: reads the plain-text layout files (the format is in
 * README / SPEC: one object a line, `PATH [!] [#Tag] [member=value ...] [+Component member=value ...]`)
 * into GameObjects. Every object is built first, then members are set in file order, so `@path`
 * references may point forward. Values are converted by the member's type. Besides Method@Time events,
 * a clip may hold `+Child@Time` / `-Child@Time`: that child is set active / inactive at that time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class Layout
	{
		static Dictionary<string, Type> types;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Builds the objects of a layout file and returns its roots: scene objects (not yet awake) or assets.</summary>
		internal static List<GameObject> Build(string file, bool scene)
		{
			var objects = new Dictionary<string, GameObject>();
			var roots = new List<GameObject>();
			var sets = new List<(int line, Component target, string key, string value)>();
			string[] lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].Trim();
				if (line.Length == 0 || line[0] == '#') continue;
				List<string> tokens = Tokens(line);
				string path = tokens[0];
				int slash = path.LastIndexOf('/');
				var g = new GameObject(path.Substring(slash + 1), false, tokens.Contains("+RectTransform")) { inScene = scene };
				if (slash < 0) roots.Add(g);
				else if (objects.TryGetValue(path.Substring(0, slash), out GameObject p))
				{
					g.transform.parentT = p.transform;
					p.transform.children.Add(g.transform);
				}
				else throw new FormatException(file + ":" + (n + 1) + ": parent of " + path + " not defined above");
				objects[path] = g;
				Component target = g.transform;
				foreach (string tok in tokens.Skip(1))
				{
					if (tok == "!") g.activeFlag = false;
					else if (tok[0] == '#') g.tag = tok.Substring(1);
					else if (tok[0] == '+')
					{
						Type type = tok == "+RectTransform" ? null : FindType(tok.Substring(1));
						if (tok != "+RectTransform" && type == null) Debug.LogError(file + ":" + (n + 1) + ": no component type " + tok);
						else target = type == null ? g.transform : g.Attach((Component)Activator.CreateInstance(type, true));
					}
					else
					{
						int eq = tok.IndexOf('=');
						if (eq < 0) Debug.LogError(file + ":" + (n + 1) + ": bad token " + tok);
						else sets.Add((n + 1, target, tok.Substring(0, eq), tok.Substring(eq + 1)));
					}
				}
			}
			var done = new HashSet<(Component, string)>();
			foreach (var (line, target, key, value) in sets)
			{
				try { Set(target, key, value, objects, roots[0].name, !done.Add((target, key))); }
				catch (Exception e) { Debug.LogError(file + ":" + line + ": " + key + "=" + value + ": " + e.Message); }
			}
			if (scene) Engine.roots.AddRange(roots.Select(r => r.transform));
			return roots;
		}

		static List<string> Tokens(string line)
		{
			var tokens = new List<string>();
			var sb = new StringBuilder();
			bool quoted = false, any = false;
			for (int i = 0; i < line.Length; i++)
			{
				char ch = line[i];
				if (ch == '"') { quoted = !quoted; any = true; }
				else if (quoted && ch == '\\' && i + 1 < line.Length && (line[i + 1] == '"' || line[i + 1] == 'n'))
					sb.Append(line[++i] == 'n' ? '\n' : '"');
				else if (!quoted && (ch == ' ' || ch == '\t'))
				{
					if (sb.Length > 0 || any) tokens.Add(sb.ToString());
					sb.Clear();
					any = false;
				}
				else sb.Append(ch);
			}
			if (sb.Length > 0 || any) tokens.Add(sb.ToString());
			return tokens;
		}

		static Type FindType(string name)
		{
			if (types == null)
			{
				types = new Dictionary<string, Type>();
				var assemblies = new List<Assembly> { typeof(Object).Assembly };
				try { assemblies.Add(Assembly.Load("Game")); } catch (Exception) { }
				if (Assembly.GetEntryAssembly() is Assembly entry) assemblies.Add(entry);
				string[] spaces = { null, "UnityEngine", "UnityEngine.UI", "UnityEngine.EventSystems", "I2.Loc" };
				foreach (Type t in assemblies.SelectMany(a => a.GetTypes()))
					if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && spaces.Contains(t.Namespace)) types.TryAdd(t.Name, t);
			}
			return types.GetValueOrDefault(name);
		}

		static void Set(Component target, string key, string value, Dictionary<string, GameObject> objects, string root, bool append)
		{
			if (target is Animation anim && key == "clip")
			{
				string[] parts = value.Split(':', 3);
				var clip = new AnimationClip { name = parts[0], length = Float(parts[1]) };
				clip.events ??= new List<AnimationEvent>();
				if (parts.Length > 2)
					foreach (string ev in parts[2].Split('/'))
					{
						string[] at = ev.Split('@');
						if (at[0][0] == '+' || at[0][0] == '-')
							clip.activeKeys.Add(new AnimationActiveKey { path = at[0].Substring(1), active = at[0][0] == '+', time = Float(at[1]) });
						else
							clip.events.Add(new AnimationEvent { functionName = at[0], time = Float(at[1]) });
					}
				(anim.clips ??= new List<AnimationClip>()).Add(clip);
				return;
			}
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				// Any instance field, private ones included, or else a property through its setter
				// can be set here, found by walking up the base types. Unity's scene loading
				// writes only serialized fields (public, or marked SerializeField) and never runs
				// a property setter.
				FieldInfo f = t.GetField(key, Members);
				PropertyInfo p = f == null ? t.GetProperty(key, Members) : null;
				if (f == null && p == null) continue;
				Type type = f?.FieldType ?? p.PropertyType;
				object v = Convert(value, type, objects, root);
				if (append && v is IList more && (f != null ? f.GetValue(target) : p.GetValue(target)) is IList old)
					v = Make(type, old.Cast<object>().Concat(more.Cast<object>()).ToList());
				if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
				return;
			}
			throw new MissingMemberException(target.GetType().Name + " has no member " + key);
		}

		static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		static object Convert(string v, Type type, Dictionary<string, GameObject> objects, string root)
		{
			if (type == typeof(string)) return v;
			Type element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				string[] parts = v.Length == 0 ? new string[0] : v.Split(',');
				int size = element == typeof(Vector3) ? 3 : element == typeof(Vector2) ? 2 : 1;
				var items = new List<object>();
				for (int i = 0; i + size <= parts.Length; i += size)
					items.Add(Convert(string.Join(",", parts, i, size), element, objects, root));
				return Make(type, items);
			}
			if (v.StartsWith("@"))
			{
				string path = v.Substring(1);
				if (!objects.TryGetValue(path, out GameObject g) && !objects.TryGetValue(root + "/" + path, out g))
					throw new KeyNotFoundException("no object " + path);
				return type == typeof(GameObject) || type == typeof(Object) ? g : g.GetComponent(type);
			}
			if (v.StartsWith("$")) return Resources.Load(v.Substring(1), type);
			if (type.IsEnum) return Enum.Parse(type, v, true);
			float[] f = type == typeof(Vector2) || type == typeof(Vector3) ? v.Split(',').Select(Float).ToArray() : null;
			if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
			if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
			if (type == typeof(Color))
			{
				uint x = uint.Parse(v.TrimStart('#'), NumberStyles.HexNumber);
				if (v.Length <= 7) x = x << 8 | 0xFF;
				return new Color((x >> 24) / 255f, (x >> 16 & 0xFF) / 255f, (x >> 8 & 0xFF) / 255f, (x & 0xFF) / 255f);
			}
			return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
		}

		static object Make(Type type, List<object> items)
		{
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			var list = (IList)Activator.CreateInstance(type);
			foreach (object x in items) list.Add(x);
			return list;
		}
	}
}
