// Stand-in for the Unity engine: uGUI (UnityEngine.UI), UnityEvents and the event-system interfaces.
// uGUI items on active objects are listed on the screen after the IMGUI controls; buttons can be pressed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls_ = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls_.Add(call); }
        public void RemoveListener(UnityAction call) { calls_.Remove(call); }
        public void RemoveAllListeners() { calls_.Clear(); }
        public int GetPersistentEventCount() { return 0; }
        public void Invoke() { foreach (var c in calls_.ToArray()) c(); }
    }
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls_ = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls_.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls_.Remove(call); }
        public void RemoveAllListeners() { calls_.Clear(); }
        public void Invoke(T0 arg) { foreach (var c in calls_.ToArray()) c(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerPress { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
    public class UIBehaviour : MonoBehaviour { }
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        internal virtual GuiControl screenItem() { return null; }

        /// <summary>The uGUI items on active objects, in hierarchy order.</summary>
        internal static IEnumerable<GuiControl> listScreen()
        {
            foreach (var go in GameObject.all_.Where(g => g.transform.parent == null).ToList())
            {
                foreach (var g in go.transform.selfAndDescendants())
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (var c in g.components_)
                    {
                        if (c.destroyed_ || !(c is Behaviour b) || !b.enabled) continue;
                        var item = c is Graphic gr ? gr.screenItem() : (c is Selectable s ? s.screenItem() : null);
                        if (item != null) yield return item;
                    }
                }
            }
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        internal override GuiControl screenItem()
        {
            return string.IsNullOrEmpty(text) ? null : new GuiControl { Kind = "text", Text = gameObject.name + ": " + text };
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get; set; } = 1f;
        internal override GuiControl screenItem()
        {
            return sprite == null ? null : new GuiControl { Kind = "image", Text = gameObject.name + ": " + sprite.name };
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        internal virtual GuiControl screenItem() { return null; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        internal override GuiControl screenItem()
        {
            var label = GetComponentInChildren<Text>();
            return new GuiControl
            {
                Kind = "ui-button",
                Text = gameObject.name + (label != null && label.text != "" ? " (" + label.text + ")" : ""),
                press_ = () => { if (this && interactable && isActiveAndEnabled) onClick.Invoke(); },
            };
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        private bool isOn_;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get { return isOn_; } set { if (isOn_ == value) return; isOn_ = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        private float value_;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value { get { return value_; } set { value_ = Mathf.Clamp(value, minValue, maxValue); onValueChanged.Invoke(value_); } }
    }

    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 normalizedPosition { get; set; }
    }
}

namespace UnityEngine
{
    /// <summary>A blank font placeholder: it has the characters of the ranges it is given.</summary>
    public class Font : Object
    {
        public List<(int from, int to)> Ranges { get; } = new List<(int, int)> { (0x20, 0x7e), (0x3000, 0x30ff), (0x4e00, 0x9fff), (0xff00, 0xffef) };
        public bool HasCharacter(char c) { return Ranges.Any(r => c >= r.from && c <= r.to); }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToViewportPoint(Vector3 p) { return p; }
    }
}
