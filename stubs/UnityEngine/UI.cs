// Stand-in for the Unity engine: uGUI (UnityEngine.UI), UnityEvents and the event-system interfaces.
// uGUI items on active objects are listed on the screen after the IMGUI controls; buttons can be pressed,
// and objects with a pointer-up or end-drag handler tapped or swiped.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> calls_ = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls_.Add(call); }
        public void RemoveAllListeners() { calls_.Clear(); }
        public void Invoke() { foreach (var c in calls_.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Built here with no event system, whereas Unity's constructor takes one.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }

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
                        var item = c is Graphic gr ? gr.screenItem() : (c is Selectable s ? s.screenItem() : handlerItem(c));
                        if (item != null) yield return item;
                    }
                }
            }
        }

        /// <summary>An object with a pointer-up or end-drag handler: a click taps it, a swipe drags it by dx.</summary>
        private static GuiControl handlerItem(Component c)
        {
            var up = c as EventSystems.IPointerUpHandler;
            var drag = c as EventSystems.IEndDragHandler;
            if (up == null && drag == null) return null;
            return new GuiControl
            {
                Kind = "item", Text = (c.transform.parent != null ? c.transform.parent.name + "/" : "") + c.gameObject.name,
                press_ = up == null ? null : () => { if (c) up.OnPointerUp(new EventSystems.PointerEventData()); },
                drag_ = drag == null ? null : dx => { if (c) drag.OnEndDrag(new EventSystems.PointerEventData { position = new Vector2(dx, 0), delta = new Vector2(dx, 0) }); },
            };
        }
    }


    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public Font font { get; set; }
        internal override GuiControl screenItem()
        {
            return string.IsNullOrEmpty(text) ? null : new GuiControl { Kind = "text", Text = gameObject.name + ": " + text };
        }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        internal override GuiControl screenItem()
        {
            return sprite == null ? null : new GuiControl { Kind = "image", Text = gameObject.name + ": " + sprite.name };
        }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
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


}

namespace UnityEngine
{
    /// <summary>A blank font placeholder: it has the characters of the ranges it is given.</summary>
    public class Font : Object
    {
        /// <summary>
        /// Every font here has the same fixed ranges, whereas Unity answers from the font's own
        /// glyphs.
        /// </summary>
        public List<(int from, int to)> Ranges { get; } = new List<(int, int)> { (0x20, 0x7e), (0x3000, 0x30ff), (0x4e00, 0x9fff), (0xff00, 0xffef) };
        public bool HasCharacter(char c) { return Ranges.Any(r => c >= r.from && c <= r.to); }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera is found here, not filtered by tag, whereas Unity picks an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }
}
