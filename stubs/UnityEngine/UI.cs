/*
 * Stand-in for UnityEngine.UI, the components hold their state and draw nothing: Text, Image,
 * Button (onClick), Toggle (isOn; onValueChanged fires on a change only; an optional ToggleGroup),
 * ScrollRect and GridLayoutGroup. ScrollRect moves its content (a RectTransform aligned with the
 * scroll rect) by the drag, kept inside the view, and horizontalNormalizedPosition reads and sets
 * that position as 0 at the content's left end and 1 at its right end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		string m_Text = "";
		public int fontSize = 14;
		public string text { get => m_Text; set => m_Text = value ?? ""; }
	}

	public class Image : Graphic
	{
		float m_FillAmount = 1f;
		public Sprite sprite;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

		/// <summary>Unity sizes the image to its sprite's pixels; the placeholder sprites have none, so the size stays.</summary>
		public void SetNativeSize() { }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		bool m_IsOn;

		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (group != null && group.enabled && group.gameObject.activeInHierarchy && group.toggles.Contains(this)
					&& (m_IsOn || (!group.allowSwitchOff && !group.toggles.Any(t => t.m_IsOn))))
				{
					m_IsOn = true;
					SwitchOthersOff();
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		void SwitchOthersOff()
		{
			foreach (Toggle other in group.toggles.Where(t => t != this).ToArray()) other.isOn = false;
		}

		/// <summary>As Unity's, a toggle enabled while on switches the others of its group off.</summary>
		void OnEnable()
		{
			if (group == null) return;
			group.toggles.Add(this);
			if (m_IsOn && group.enabled && group.gameObject.activeInHierarchy) SwitchOthersOff();
		}

		void OnDisable() => group?.toggles.Remove(this);
	}

	/// <summary>Of the enabled toggles whose group it is, switching one on switches the others off; unless
	/// allowSwitchOff, the last one on stays on (its onValueChanged still fires, with true), as in Unity.</summary>
	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		internal readonly HashSet<Toggle> toggles = new HashSet<Toggle>();
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		Vector2 pointerStart, contentStart;

		RectTransform view => (RectTransform)transform;

		public float horizontalNormalizedPosition
		{
			get
			{
				float hidden = content.rect.width - view.rect.width;
				return hidden <= 0f ? (content.anchoredPosition.x < hidden / 2f ? 1f : 0f) : 0.5f - content.anchoredPosition.x / hidden;
			}
			set
			{
				float hidden = content.rect.width - view.rect.width;
				content.anchoredPosition = new Vector2((0.5f - value) * hidden, content.anchoredPosition.y);
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			pointerStart = eventData.position;
			contentStart = content.anchoredPosition;
		}

		public void OnDrag(PointerEventData eventData)
		{
			Vector2 p = contentStart + (eventData.position - pointerStart);
			content.anchoredPosition = new Vector2(Keep(p.x, contentStart.x, content.rect.width, view.rect.width),
				Keep(p.y, contentStart.y, content.rect.height, view.rect.height));
		}

		public void OnEndDrag(PointerEventData eventData) { }

		/// <summary>The content's centre along one axis, kept so the content covers the view; a content no larger than the view stays.</summary>
		static float Keep(float p, float start, float size, float viewSize)
			=> size <= viewSize ? start : Mathf.Clamp(p, (viewSize - size) / 2f, (size - viewSize) / 2f);
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 spacing;
	}
}
