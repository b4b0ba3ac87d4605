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
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyle
    {
        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; alignment = other.alignment; }
        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
    }

    public class GUIContent
    {
        public string text { get; set; }
        public Texture image { get; set; }
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public static GUIContent none { get { return new GUIContent(""); } }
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
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static GUISkin skin { get; set; } = new GUISkin();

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
        public static bool Button(Rect r, string text, GUIStyle style) { return Button(r, text); }
        public static bool Button(Rect r, GUIContent content) { return Button(r, content.text); }
        public static bool Button(Rect r, GUIContent content, GUIStyle style) { return Button(r, content.text); }
        public static bool Button(Rect r, Texture image) { return Button(r, image == null ? "" : image.name); }
        public static bool RepeatButton(Rect r, string text) { return Button(r, text); }
        public static void Label(Rect r, string text) { record("label", text, r); }
        public static void Label(Rect r, string text, GUIStyle style) { Label(r, text); }
        public static void Label(Rect r, GUIContent content) { Label(r, content.text); }
        public static void Label(Rect r, GUIContent content, GUIStyle style) { Label(r, content.text); }
        public static void Label(Rect r, Texture image) { }
        public static void Box(Rect r, string text) { if (!string.IsNullOrEmpty(text)) record("label", text, r); }
        public static void Box(Rect r, string text, GUIStyle style) { Box(r, text); }
        public static void DrawTexture(Rect r, Texture image) { }
        public static string TextField(Rect r, string text) { return typed(record("field", null, r, text), text); }
        public static string TextField(Rect r, string text, int maxLength) { return TextField(r, text); }
        public static string TextField(Rect r, string text, GUIStyle style) { return TextField(r, text); }
        public static string TextField(Rect r, string text, int maxLength, GUIStyle style) { return TextField(r, text); }
        public static string TextArea(Rect r, string text) { return TextField(r, text); }
        public static string PasswordField(Rect r, string text, char mask) { return TextField(r, text); }
        public static bool Toggle(Rect r, bool value, string text) { return pressed(record("toggle", text, r, value.ToString())) ? !value : value; }
        public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return Toggle(r, value, text); }
        public static bool Toggle(Rect r, bool value, GUIContent content) { return Toggle(r, value, content.text); }
        public static float HorizontalSlider(Rect r, float value, float left, float right) { record("label", "slider " + value, r); return value; }
        public static float VerticalSlider(Rect r, float value, float top, float bottom) { return HorizontalSlider(r, value, top, bottom); }
        public static int Toolbar(Rect r, int selected, string[] texts)
        {
            for (int i = 0; i < texts.Length; i++) if (Button(new Rect(r.x + i * r.width / texts.Length, r.y, r.width / texts.Length, r.height), texts[i])) selected = i;
            return selected;
        }
        public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount) { return Toolbar(r, selected, texts); }
        public static Rect Window(int id, Rect r, WindowFunction func, string title)
        {
            record("window", title, r);
            int groups = GUILayout.groups_;
            func(id);
            if (GUILayout.groups_ != groups) Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced.");
            GUILayout.groups_ = groups;
            return r;
        }
        public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style) { return Window(id, r, func, title); }
        public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content) { return Window(id, r, func, content.text); }
        public static Rect ModalWindow(int id, Rect r, WindowFunction func, string title) { return Window(id, r, func, title); }
        public static void DragWindow() { }
        public static void DragWindow(Rect r) { }
        public static void BringWindowToFront(int id) { }
        public static void FocusWindow(int id) { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
        public static string GetNameOfFocusedControl() { return ""; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return scroll; }
        public static void EndScrollView() { }
        public static void BeginGroup(Rect r) { }
        public static void EndGroup() { }
    }

    public static class GUILayout
    {
        private static GUILayoutOption opt(string k, float v) { return new GUILayoutOption { kind_ = k, value_ = v }; }
        public static GUILayoutOption Width(float v) { return opt("Width", v); }
        public static GUILayoutOption Height(float v) { return opt("Height", v); }
        public static GUILayoutOption MinWidth(float v) { return opt("MinWidth", v); }
        public static GUILayoutOption MinHeight(float v) { return opt("MinHeight", v); }
        public static GUILayoutOption MaxWidth(float v) { return opt("MaxWidth", v); }
        public static GUILayoutOption MaxHeight(float v) { return opt("MaxHeight", v); }
        public static GUILayoutOption ExpandWidth(bool v) { return opt("ExpandWidth", v ? 1 : 0); }
        public static GUILayoutOption ExpandHeight(bool v) { return opt("ExpandHeight", v ? 1 : 0); }

        public static void BeginArea(Rect r) { }
        public static void BeginArea(Rect r, string text) { }
        public static void BeginArea(Rect r, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] o) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        /// <summary>Scroll views begun and not yet ended in the running window.</summary>
        internal static int groups_;
        public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] o) { groups_++; return scroll; }
        public static Vector2 BeginScrollView(Vector2 scroll, GUIStyle style, params GUILayoutOption[] o) { groups_++; return scroll; }
        public static Vector2 BeginScrollView(Vector2 scroll, bool h, bool v, params GUILayoutOption[] o) { groups_++; return scroll; }
        public static void EndScrollView() { groups_--; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Button(Rect.zero, text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) { return GUI.Button(Rect.zero, text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] o) { return GUI.Button(Rect.zero, content.text); }
        public static bool Button(Texture image, params GUILayoutOption[] o) { return GUI.Button(Rect.zero, image); }
        public static bool RepeatButton(string text, params GUILayoutOption[] o) { return GUI.Button(Rect.zero, text); }
        public static void Label(string text, params GUILayoutOption[] o) { GUI.Label(Rect.zero, text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) { GUI.Label(Rect.zero, text); }
        public static void Label(GUIContent content, params GUILayoutOption[] o) { GUI.Label(Rect.zero, content.text); }
        public static void Label(Texture image, params GUILayoutOption[] o) { }
        public static void Box(string text, params GUILayoutOption[] o) { GUI.Box(Rect.zero, text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] o) { GUI.Box(Rect.zero, text); }
        public static string TextField(string text, params GUILayoutOption[] o) { return GUI.TextField(Rect.zero, text); }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] o) { return GUI.TextField(Rect.zero, text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] o) { return GUI.TextField(Rect.zero, text); }
        public static string TextArea(string text, params GUILayoutOption[] o) { return GUI.TextField(Rect.zero, text); }
        public static string PasswordField(string text, char mask, params GUILayoutOption[] o) { return GUI.TextField(Rect.zero, text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { return GUI.Toggle(Rect.zero, value, text); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] o) { return GUI.Toggle(Rect.zero, value, text); }
        public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] o) { return GUI.HorizontalSlider(Rect.zero, value, left, right); }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] o) { return GUI.Toolbar(Rect.zero, selected, texts); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] o) { return GUI.Toolbar(Rect.zero, selected, texts); }
        public static Rect Window(int id, Rect r, GUI.WindowFunction func, string title, params GUILayoutOption[] o) { return GUI.Window(id, r, func, title); }
    }
}
