/*
 * Stand-in for Unity's Transform and RectTransform: local position, rotation and scale under a real
 * parent, with world values composed through the parents, ordered children, relative-path Find
 * (inactive children too) and SetParent that keeps the world pose when asked. A RectTransform here
 * keeps its anchors at the parent's centre, so anchoredPosition3D is localPosition; rect is centred
 * on the pivot with the size sizeDelta.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get => parentT; set => SetParent(value); }
		internal Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// This enumerates a copy of the child list taken when the loop starts, so children that
		/// are added, removed or moved during a foreach do not change what it visits. Unity's
		/// enumerator reads the live children by index instead.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		Vector3 lossy => parentT == null ? localScale : Vector3.Scale(parentT.lossy, localScale);

		Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			return Vector3.Scale(Inv(localScale), Quaternion.Inverse(localRotation) * (p - localPosition));
		}
		static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (newParent == parentT) return;
			GameObject g = gameObject;
			bool was = g.activeInHierarchy;
			Vector3 pos = position, scale = lossy;
			Quaternion rot = rotation;
			Siblings().Remove(this);
			parentT = newParent;
			if (newParent != null || g.inScene) Siblings().Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = newParent == null ? scale : Vector3.Scale(scale, Inv(newParent.lossy));
			}
			if (!was && g.activeInHierarchy) Engine.Activate(g);
			else if (was && !g.activeInHierarchy) Engine.Deactivate(g);
		}
		internal List<Transform> Siblings() => parentT != null ? parentT.children : gameObject.inScene ? Engine.roots : new List<Transform>();

		public void SetSiblingIndex(int index)
		{
			var list = Siblings();
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		/// <summary>Finds a descendant by a relative slash path, inactive ones included.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		internal RectTransform() { }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 size => new Vector2(width, height);
	}
}
