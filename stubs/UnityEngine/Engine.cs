/*
 * The stand-in for the Unity player loop itself: the host's handle on the engine. It loads a scene
 * from a layout file, runs frames of 1/60 s (posted actions, Start, FixedUpdate steps of 0.02 s of
 * scaled time, Update, coroutines and Invoke timers, LateUpdate, end-of-frame coroutines, pending
 * Destroys, quit), and delivers focus, pause and trigger events. Messages (Awake, Update,
 * OnTriggerEnter...) are found by name on the most derived declaration, any visibility, and go to
 * built-in components as well as scripts; an exception in one is printed with Debug.LogError and the
 * loop goes on, as in Unity. Engine.Clone holds the copy rule of Instantiate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Action> posted = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float fixedTime;
		static bool quitRequested;

		/// <summary>True once Application.Quit has ended the run.</summary>
		public static bool HasQuit { get; private set; }
		/// <summary>The scene's root objects, inactive ones included.</summary>
		public static IEnumerable<GameObject> Roots => roots.Select(t => t.gameObject).ToArray();

		/// <summary>Loads a layout file (path relative to the program folder) as the scene: objects not kept by
		/// DontDestroyOnLoad go; every object is built first, then Awake/OnEnable run for active ones in file order.</summary>
		public static void LoadScene(string layoutFile)
		{
			foreach (Transform r in roots.ToArray())
				if (!r.gameObject.keepOnLoad) DestroyNow(r.gameObject);
			List<GameObject> built = Layout.Build(Path.Combine(AppContext.BaseDirectory, layoutFile), true);
			foreach (GameObject g in built)
				if (g.activeInHierarchy) Activate(g);
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			if (HasQuit) return;
			Time.frameCount++;
			Time.unscaledDeltaTime = Time.FrameLength;
			Time.deltaTime = Time.FrameLength * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.FrameLength;

			Action[] actions = posted.ToArray();
			posted.Clear();
			foreach (Action a in actions) Guard(a);
			Phase(null);
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				Phase("FixedUpdate");
				Resume(c => c.wait is WaitForFixedUpdate);
				Time.inFixed = false;
				Flush();
			}
			Phase("Update");
			Resume(c => c.frame < Time.frameCount && (c.wait is WaitForSeconds ? Time.time >= c.until : c.wait is Coroutine w ? w.done
				: !(c.wait is WaitForEndOfFrame || c.wait is WaitForFixedUpdate)));
			foreach (var i in invokes.ToArray())
				if (i.due <= Time.time && invokes.Remove(i) && i.owner) Send(i.owner, i.method);
			Phase("LateUpdate");
			Flush();
			Resume(c => c.wait is WaitForEndOfFrame);
			Flush();
			if (quitRequested)
			{
				Broadcast("OnApplicationQuit");
				foreach (Transform r in roots.ToArray()) DestroyNow(r.gameObject);
				HasQuit = true;
			}
		}

		/// <summary>Runs frames for the given simulated time (or until the game quits).</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.FrameLength); n > 0 && !HasQuit; n--) Frame();
		}

		/// <summary>Runs the action at the start of the next frame (as UnitySendMessage does).</summary>
		public static void Post(Action a) => posted.Add(a);
		/// <summary>Ends the run at the end of the current (or next) frame: OnApplicationQuit, then every object is destroyed.</summary>
		public static void RequestQuit() => quitRequested = true;
		/// <summary>As on a phone: going to the background sends focus false then pause true; coming back, pause false then focus true.</summary>
		public static void Focus(bool focus)
		{
			if (focus) Broadcast("OnApplicationPause", false);
			Broadcast("OnApplicationFocus", focus);
			if (!focus) Broadcast("OnApplicationPause", true);
		}

		/// <summary>A scene object by its path from a root, inactive ones included.</summary>
		public static GameObject FindAny(string path)
		{
			foreach (Transform r in roots.ToArray())
				if (FindPath(r, path) is Transform t) return t.gameObject;
			return null;
		}
		internal static Transform FindPath(Transform root, string path)
		{
			int s = path.IndexOf('/');
			if (root.name != (s < 0 ? path : path.Substring(0, s))) return null;
			return s < 0 ? root : root.Find(path.Substring(s + 1));
		}

		/// <summary>OnTriggerEnter(b) to a's object's components and OnTriggerEnter(a) to b's.</summary>
		public static void TriggerEnter(Collider a, Collider b) => Trigger("OnTriggerEnter", a, b);
		public static void TriggerExit(Collider a, Collider b) => Trigger("OnTriggerExit", a, b);
		static void Trigger(string message, Collider a, Collider b)
		{
			foreach (var (to, other) in new[] { (a, b), (b, a) })
				if (to && to.gameObject.activeInHierarchy)
					foreach (Component c in to.gameObject.components.ToArray()) Send(c, message, other);
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls the named method on the component if it has one; a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Send(Component c, string name, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e, null);
			}
			catch (Exception e) { Debug.LogError(e is TargetInvocationException t ? t.InnerException : e); }
			return true;
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Debug.LogError(e); }
		}

		static List<Component> LiveComponents()
		{
			var list = new List<Component>();
			void Walk(Transform t)
			{
				if (!t.gameObject.activeFlag) return;
				list.AddRange(t.gameObject.components);
				foreach (Transform c in t.children) Walk(c);
			}
			foreach (Transform r in roots.ToArray()) Walk(r);
			return list;
		}

		static void Broadcast(string message, object arg = null)
		{
			foreach (Component c in LiveComponents())
				if (c.coreLive) Send(c, message, arg);
		}

		/// <summary>Runs Start where due, then the message (none: Start only) on every live component.</summary>
		static void Phase(string message)
		{
			foreach (Component c in LiveComponents())
			{
				if (!c.coreLive) continue;
				if (!c.coreStarted) { c.coreStarted = true; Send(c, "Start"); }
				if (message != null && c.coreLive) Send(c, message);
			}
			Flush();
		}

		// ---- activation ----

		internal static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (g.activeInHierarchy) ActivateComponent(c);
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
		}

		internal static void ActivateComponent(Component c)
		{
			if (!c.coreAwoken) { c.coreAwoken = true; Send(c, "Awake"); }
			if (!c.coreLive && !c.coreDestroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy)
			{
				c.coreLive = true;
				Send(c, "OnEnable");
			}
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.coreLive) { c.coreLive = false; Send(c, "OnDisable"); }
				StopRoutines(r => r.owner == c);
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeFlag) Deactivate(t.gameObject);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object o)
		{
			if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		static void Flush()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.coreDestroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				DestroyTree(g);
				g.transform.Siblings().Remove(g.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c.coreLive) { c.coreLive = false; Send(c, "OnDisable"); }
				if (c.coreAwoken) Send(c, "OnDestroy");
				c.coreDestroyed = true;
				c.gameObject.components.Remove(c);
				StopRoutines(r => r.owner == c);
			}
			else o.coreDestroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c.coreAwoken) Send(c, "OnDestroy");
				c.coreDestroyed = true;
				StopRoutines(r => r.owner == c);
			}
			foreach (Transform t in g.transform.children.ToArray()) DestroyTree(t.gameObject);
			g.coreDestroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				routines.Remove(c);
				if (c.parent != null && !c.parent.done) Step(c.parent);
				return;
			}
			c.frame = Time.frameCount;
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
			if (c.wait is IEnumerator e2) c.wait = StartRoutine(c.owner, e2, null);
			if (c.wait is Coroutine child && !child.done) child.parent = c;
		}

		static void Resume(Func<Coroutine, bool> due)
		{
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && due(c)) Step(c);
		}

		internal static void StopRoutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in routines.FindAll(which)) c.done = true;
			routines.RemoveAll(which);
		}

		// ---- Instantiate ----

		internal static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
			copy.name = original.name + "(Clone)";
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			roots.Add(copy.transform);
			if (copy.activeInHierarchy) Activate(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
		{
			Transform ot = g.transform;
			var copy = new GameObject(g.name, false, ot is RectTransform) { tag = g.tag, activeFlag = g.activeFlag, hideFlags = g.hideFlags, inScene = true };
			Transform t = copy.transform;
			(t.localPosition, t.localRotation, t.localScale) = (ot.localPosition, ot.localRotation, ot.localScale);
			if (ot is RectTransform r) ((RectTransform)t).sizeDelta = r.sizeDelta;
			map[g] = copy;
			map[ot] = t;
			foreach (Component c in g.components.Skip(1))
			{
				var cc = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
				map[c] = cc;
			}
			foreach (Transform child in ot.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.parentT = t;
				t.children.Add(cg.transform);
			}
			return copy;
		}

		static readonly Assembly engineAssembly = typeof(Object).Assembly;

		/// <summary>The clone rule: built-in components copy all fields, scripts their public and [SerializeField]
		/// ones; values, strings, enums, Object references (remapped into the clone), and arrays/lists of those
		/// are copied, game [Serializable] classes deep-copied; anything else keeps the clone's initial value.</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = t.Assembly == engineAssembly || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly);
					if (serialized && TryCopy(f.GetValue(from), f.FieldType, map, depth, out object v)) f.SetValue(to, v);
				}
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (type.IsValueType || type == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (value is Object o && map.TryGetValue(o, out Object m)) result = m;
				return true;
			}
			Type element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				if (!TryCopy(null, element, map, depth, out _)) return false;
				if (value == null) return true;
				var items = new List<object>();
				foreach (object x in (IEnumerable)value)
				{
					TryCopy(x, element, map, depth, out object y);
					items.Add(y);
				}
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					result = a;
				}
				else
				{
					var l = (IList)Activator.CreateInstance(type);
					foreach (object y in items) l.Add(y);
					result = l;
				}
				return true;
			}
			if (type.IsClass && depth < 7 && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.Assembly != engineAssembly && type.Assembly != typeof(object).Assembly)
			{
				if (value == null) return true;
				result = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, result, value.GetType(), map, depth + 1);
				return true;
			}
			return false;
		}
	}
}
