// Stand-in for UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events: the widgets as plain holders
// of their values; Button.onClick and the other events really call their listeners when invoked.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void RemoveListener(UnityAction a) => listeners.Remove(a);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => listeners.Add(a);
		public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 v) { foreach (UnityAction<T0> a in listeners.ToArray()) a(v); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public int pointerId;
		public Vector2 position, delta, pressPosition;
		public GameObject pointerPress, pointerEnter;
	}
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		/// <summary>
		/// This always returns false, so no pointer ever counts as over the UI, whereas Unity
		/// checks the pointer against raycast targets.
		/// </summary>
		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int id) => false;
	}
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform => (RectTransform)transform;
		public Canvas canvas => GetComponentInParent<Canvas>();
		/// <summary>
		/// Sets the alpha of color at once and ignores duration, whereas Unity fades the renderer's
		/// alpha over time and leaves color untouched.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
		public void SetNativeSize() { }
		public void SetAllDirty() { }
	}
	public abstract class MaskableGraphic : Graphic { public bool maskable = true; }
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite, overrideSprite;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1;
		public bool fillClockwise = true, preserveAspect;
		public int fillOrigin;
	}
	public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect; }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Font : Object { }
	public class Text : MaskableGraphic
	{
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
		public int fontSize = 14;
		public Font font;
		public TextAnchor alignment;
		/// <summary>
		/// A rough estimate from character count and font size, not Unity's layout from font
		/// metrics.
		/// </summary>
		public float preferredWidth => value.Length * fontSize * 0.6f;
		public float preferredHeight => fontSize * 1.2f;
	}
	public class Selectable : UIBehaviour { public bool interactable = true; public Graphic targetGraphic; public Image image => targetGraphic as Image; }
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		/// <summary>
		/// A plain field, so setting it fires no onValueChanged, while Unity's isOn setter notifies
		/// listeners.
		/// </summary>
		public bool isOn;
	}
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue, maxValue = 1;
		float v;
		/// <summary>
		/// Clamps as Unity does but never calls onValueChanged, which Unity's setter does when the
		/// value changes.
		/// </summary>
		public float value { get { return v; } set { v = Mathf.Clamp(value, minValue, maxValue); } }
		public RectTransform fillRect, handleRect;
	}
	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		public float value, size;
		public int numberOfSteps;
	}
	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		/// <summary>
		/// A plain field, so unlike Unity's InputField.text, assigning it fires no onValueChanged.
		/// </summary>
		public string text = "";
		public int characterLimit;
		public Text textComponent;
	}
	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true;
		public Vector2 normalizedPosition, velocity;
		public float horizontalNormalizedPosition, verticalNormalizedPosition;
		public Scrollbar horizontalScrollbar, verticalScrollbar;
		public void StopMovement() { velocity = Vector2.zero; }
	}
	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution = new Vector2(640, 1136);
		public float matchWidthOrHeight;
	}
	public abstract class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
	public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth, childForceExpandHeight; }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize, spacing; }
	public class ContentSizeFitter : UIBehaviour { }
	public class LayoutElement : UIBehaviour { public float minWidth, minHeight, preferredWidth, preferredHeight; }
	public class Outline : UIBehaviour { public Color effectColor; }
	public class Shadow : UIBehaviour { public Color effectColor; }
	public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform t) { } }
}

namespace UnityEngine
{
	public class RectOffset { public int left, right, top, bottom; }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public bool overrideSorting;
		public float scaleFactor = 1;
		public string sortingLayerName = "Default";
	}
	public class CanvasGroup : Component { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// Ignores cam and always returns true, whereas Unity projects the point through the
			// camera and returns false when the ray misses the rectangle's plane.
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}
	}
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null) { if (!condition) throw new Exception(message ?? "Assertion failed"); }
		public static void IsNotNull(object value, string message = null) { if (value == null) throw new Exception(message ?? "Value was null"); }
	}
}

namespace UnityEngine.Scripting
{
	[AttributeUsage(AttributeTargets.All)] public class PreserveAttribute : Attribute { }
}
