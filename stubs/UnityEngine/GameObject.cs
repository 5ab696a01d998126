/*
 * Stand-in for Unity's GameObject: a named, tagged holder of components whose first component is its
 * Transform. A GameObject made with `new` is in the scene at once; the layout reader makes asset ones
 * (prefabs), which get no messages and are not found by Find. SetActive and AddComponent run
 * Awake/OnEnable/OnDisable at once, as Unity does (see Engine).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, inScene, keepOnLoad;
		/// <summary>
		/// In this stub the tag is a plain field, so any string can be set and CompareTag only
		/// compares strings. In Unity, setting a tag that is not defined in the Tag Manager throws,
		/// and comparing against one reports an error.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true, false) { }
		internal GameObject(string name, bool scene, bool rect)
		{
			this.name = name;
			Attach(rect ? new RectTransform() : new Transform());
			inScene = scene;
			if (scene) Engine.roots.Add(transform);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => !coreDestroyed && activeFlag && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
			else if (was && !activeInHierarchy) Engine.Deactivate(this);
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			var c = Attach((Component)Activator.CreateInstance(type, true));
			if (activeInHierarchy) Engine.ActivateComponent(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			void Walk(Transform t)
			{
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.components.OfType<T>());
				foreach (Transform c in t.children) Walk(c);
			}
			Walk(transform);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				received |= Engine.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>Finds an active scene object: a plain name anywhere, or a slash path from a root.</summary>
		public static GameObject Find(string name)
		{
			bool path = name.Contains('/');
			foreach (Transform root in Engine.roots.ToArray())
			{
				Transform t = path ? Engine.FindPath(root, name.TrimStart('/')) : FindNamed(root, name);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		static Transform FindNamed(Transform t, string name)
		{
			if (!t.gameObject.activeInHierarchy) return null;
			if (t.name == name) return t;
			foreach (Transform c in t.children)
				if (FindNamed(c, name) is Transform f) return f;
			return null;
		}
	}
}
