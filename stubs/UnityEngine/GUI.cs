// Stand-in for the Unity engine: immediate-mode GUI. Each OnGUI pass records its controls in order;
// the screen is that list (plus the uGUI items), and a command presses or fills one on the next pass.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>One recorded control of the last pass.</summary>
    public sealed class GuiControl
    {
        public string Kind;
        public string Text;
        public string Value;
        public Rect Rect;
        internal Action press_;
        internal Action<float> drag_;
        public override string ToString()
        {
            var text = (Text ?? "").Replace("\r", "").Replace("\n", " | ");
            switch (Kind)
            {
                case "field": return "field '" + Value + "'";
                case "toggle": return "toggle [" + (Value == "True" ? "x" : " ") + "] " + text;
                default: return Kind + ": " + text;
            }
        }
    }

    /// <summary>The screen: what the last GUI pass drew, numbered, and the input for the next pass.</summary>
    public static class GuiScreen
    {
        internal static List<GuiControl> current_ = new List<GuiControl>();
        internal static List<GuiControl> last_ = new List<GuiControl>();
        internal static int pendingClick_ = -1;
        internal static readonly Dictionary<int, string> pendingText_ = new Dictionary<int, string>();

        public static IReadOnlyList<GuiControl> Controls { get { return last_; } }
        /// <summary>Counts the passes whose screen differed from the one before.</summary>
        public static int Version { get; internal set; }

        /// <summary>Presses control N (a button, toggle or uGUI button) on the next pass.</summary>
        public static bool Click(int n)
        {
            if (n < 0 || n >= last_.Count) return false;
            var c = last_[n];
            if (c.press_ != null) { FrameRunner.Post(c.press_); return true; }
            if (c.Kind != "button" && c.Kind != "toggle") return false;
            pendingClick_ = n;
            return true;
        }
        /// <summary>Presses the first control whose text contains the given words.</summary>
        public static bool Click(string text)
        {
            var i = last_.FindIndex(c => (c.Kind == "button" || c.Kind == "toggle" || c.press_ != null) && (c.Text ?? "").Contains(text));
            return i >= 0 && Click(i);
        }
        /// <summary>Drags item N by dx on the next frame (its end-drag handler).</summary>
        public static bool Swipe(int n, float dx)
        {
            if (n < 0 || n >= last_.Count || last_[n].drag_ == null) return false;
            var drag = last_[n].drag_;
            FrameRunner.Post(() => drag(dx));
            return true;
        }
        /// <summary>Fills text field N on the next pass.</summary>
        public static bool Type(int n, string text)
        {
            if (n < 0 || n >= last_.Count || last_[n].Kind != "field") return false;
            pendingText_[n] = text;
            return true;
        }
        public static string Render()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < last_.Count; i++) sb.Append("  [").Append(i).Append("] ").Append(last_[i]).Append('\n');
            return sb.ToString();
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.white;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyle() { }
        /// <summary>
        /// Copies only name and fontSize, so the copy gets fresh normal and active states; Unity's
        /// copy constructor copies the whole style.
        /// </summary>
        public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; }
        /// <summary>
        /// Makes a new style that carries only the name; Unity instead looks the name up in the
        /// current GUI skin.
        /// </summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public sealed class GUILayoutOption
    {
        internal string kind_;
        internal float value_;
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }

        internal static void beginPass()
        {
            GuiScreen.current_ = new List<GuiControl>();
            matrix = Matrix4x4.identity;
            enabled = true;
        }
        internal static void endPass()
        {
            var list = GuiScreen.current_;
            list.AddRange(UI.Graphic.listScreen());
            if (!list.Select(c => c.ToString()).SequenceEqual(GuiScreen.last_.Select(c => c.ToString()))) GuiScreen.Version++;
            GuiScreen.last_ = list;
            GuiScreen.pendingClick_ = -1;
            GuiScreen.pendingText_.Clear();
        }
        internal static void reset()
        {
            GuiScreen.current_ = new List<GuiControl>();
            GuiScreen.last_ = new List<GuiControl>();
            GuiScreen.pendingClick_ = -1;
            GuiScreen.pendingText_.Clear();
        }

        internal static int record(string kind, string text, Rect rect, string value = null)
        {
            GuiScreen.current_.Add(new GuiControl { Kind = kind, Text = text, Rect = rect, Value = value });
            return GuiScreen.current_.Count - 1;
        }
        internal static bool pressed(int index)
        {
            if (GuiScreen.pendingClick_ != index || !enabled) return false;
            GuiScreen.pendingClick_ = -1;
            changed = true;
            return true;
        }
        internal static string typed(int index, string text)
        {
            if (!GuiScreen.pendingText_.TryGetValue(index, out var t)) return text;
            GuiScreen.pendingText_.Remove(index);
            GuiScreen.current_[index].Value = t;
            changed = true;
            return t;
        }

        public static bool Button(Rect r, string text) { return pressed(record("button", text, r)); }
        public static void Label(Rect r, string text) { record("label", text, r); }
        /// <summary>
        /// The style is ignored, as in the styled Toggle below; Unity draws the control with it.
        /// </summary>
        public static void Label(Rect r, string text, GUIStyle style) { Label(r, text); }
        public static string TextField(Rect r, string text) { return typed(record("field", null, r, text), text); }
        public static bool Toggle(Rect r, bool value, string text) { return pressed(record("toggle", text, r, value.ToString())) ? !value : value; }
        public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return Toggle(r, value, text); }
        public static Rect Window(int id, Rect r, WindowFunction func, string title)
        {
            record("window", title, r);
            int groups = GUILayout.groups_;
            func(id);
            if (GUILayout.groups_ != groups) Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced.");
            GUILayout.groups_ = groups;
            return r;
        }
    }

    public static class GUILayout
    {
        private static GUILayoutOption opt(string k, float v) { return new GUILayoutOption { kind_ = k, value_ = v }; }
        public static GUILayoutOption MinHeight(float v) { return opt("MinHeight", v); }

        /// <summary>
        /// Areas are ignored here, unlike Unity, which lays out the controls inside the given rect.
        /// </summary>
        public static void BeginArea(Rect r) { }
        public static void EndArea() { }
        /// <summary>Scroll views begun and not yet ended in the running window.</summary>
        internal static int groups_;
        /// <summary>
        /// Returns the scroll position unchanged because nothing scrolls here; Unity returns the
        /// position after the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] o) { groups_++; return scroll; }
        public static void EndScrollView() { groups_--; }
        public static void Space(float pixels) { }
        /// <summary>
        /// Layout options are ignored and each control is recorded with a zero rect; Unity computes
        /// each control's rect from the layout.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Button(Rect.zero, text); }
        public static void Label(string text, params GUILayoutOption[] o) { GUI.Label(Rect.zero, text); }
        public static string TextField(string text, params GUILayoutOption[] o) { return GUI.TextField(Rect.zero, text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { return GUI.Toggle(Rect.zero, value, text); }
    }
}
