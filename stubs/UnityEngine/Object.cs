/*
 * Stand-in for UnityEngine.Object, the base of every engine object: a name, hide flags, and Unity's
 * null rule (==, != and the bool conversion treat a destroyed object as null). Instantiate clones a
 * whole hierarchy (see Engine.Clone for the copy rule). Destroy works as in Unity: the object goes at
 * the end of the current frame phase (OnDisable, OnDestroy), and is null from then on.
 */
using System;

namespace UnityEngine
{
	public enum HideFlags { None = 0, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		string _name = "";
		internal bool coreDestroyed;
		public HideFlags hideFlags;

		public virtual string name { get => _name; set => _name = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.coreDestroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && coreDestroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject g) return Engine.Instantiate(g) as T;
			if (original is Component c)
			{
				int i = c.gameObject.components.IndexOf(c);
				return Engine.Instantiate(c.gameObject).components[i] as T;
			}
			var copy = (T)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keepOnLoad = true;
		}
	}
}
