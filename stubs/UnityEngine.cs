// A plain stand-in for Unity's engine, so the mod can be built and run without the game. It holds
// only what the mod calls, written from those calls: objects and components in memory, a small
// immediate-mode GUI that records what it draws, and StandInPlayer, a driver that runs frames,
// gives input and prints the last frame for the example host and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool Destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value ?? "";
        }

        /// <summary>Takes effect at the end of the current frame, or at once outside a frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (StandInPlayer.InFrame) StandInPlayer.PendingDestroy.Add(obj);
            else StandInPlayer.DestroyNow(obj);
        }

        /// <summary>
        /// The body is empty in this stub, so nothing is kept or moved; in Unity this keeps the
        /// object's root alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        // A destroyed object compares equal to null, as in the engine.
        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform and switches to a RectTransform only
            // when UI components need one; here every object starts with a RectTransform.
            transform = new RectTransform();
            Attach(transform);
            StandInPlayer.GameObjects.Add(this);
        }

        /// <summary>Every GameObject carries a RectTransform, so UI code finds one.</summary>
        public Transform transform { get; }
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This stub only stores the flag; Unity also calls OnEnable or OnDisable on the object's
        /// enabled behaviours when the active state changes.
        /// </summary>
        public void SetActive(bool value) => _active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// This stub calls only Awake on the new component; Unity also calls OnEnable at once and
        /// Start before the first Update. Start is never called anywhere in this stub.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(transform)) return transform;
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            StandInPlayer.Call(component, "Awake");
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
            StandInPlayer.AllComponents.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        /// <summary>Adds what this component shows at the end of a frame to the recorded frame.</summary>
        internal virtual void Record(List<Drawn> into)
        {
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this only stores the flag; in Unity, changing it on an active object calls
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        /// <summary>
        /// worldPositionStays is ignored here, since this stub keeps no positions; in Unity it
        /// decides whether the child keeps its world position or its local one.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            _parent?.Children.Remove(this);
            _parent = parent;
            parent?.Children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>
    /// renderMode and sortingOrder are only stored, and nothing in this stub reads them; in Unity
    /// they decide how and in what order the canvas is drawn.
    /// </summary>
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class ExitGUIException : Exception
    {
    }

    // -------------------------------------------------------------------------------------
    // Time, input, screen
    // -------------------------------------------------------------------------------------

    public static class Time
    {
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a fixed 1920 by 1080 unless the driver sets it; Unity reports the
        /// real window or display size.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        internal static readonly HashSet<int> ButtonsDown = new HashSet<int>();
        internal static Vector2 Pointer;  // top-left origin, as the driver gives it

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetMouseButtonDown(int button) => ButtonsDown.Contains(button);
        public static Vector3 mousePosition => new Vector3(Pointer.x, Screen.height - Pointer.y, 0f);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    // -------------------------------------------------------------------------------------
    // Maths and values
    // -------------------------------------------------------------------------------------

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        private static byte ToByte(float f) => (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMax => x + width;
        public Vector2 size => new Vector2(width, height);
        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);

        public bool Contains(Vector2 point) => point.x >= x && point.x < xMax && point.y >= y && point.y < y + height;
        public override string ToString() => $"(x:{x:F1}, y:{y:F1}, width:{width:F1}, height:{height:F1})";
    }

    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    /// <summary>Only scale and translation are kept, which is what the GUI uses.</summary>
    public struct Matrix4x4
    {
        public float m00, m11, m22, m33, m03, m13, m23;

        public static Matrix4x4 identity => Scale(new Vector3(1f, 1f, 1f));

        public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { m00 = v.x, m11 = v.y, m22 = v.z, m33 = 1f };

        internal Rect Map(Rect r)
        {
            return new Rect(r.x * m00 + m03, r.y * m11 + m13, r.width * m00, r.height * m11);
        }

        internal Vector2 Unmap(Vector2 p) => new Vector2((p.x - m03) / m00, (p.y - m13) / m11);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextClipping { Overflow, Clip }

    // -------------------------------------------------------------------------------------
    // Immediate-mode GUI
    // -------------------------------------------------------------------------------------

    public class GUIStyleState
    {
        public Color textColor = Color.black;

        internal GUIStyleState Copy() => new GUIStyleState { textColor = textColor };
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public bool richText = true;
        public bool wordWrap;
        public TextClipping clipping;
        public RectOffset padding = new RectOffset();
        public RectOffset margin = new RectOffset();
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(),
            focused = new GUIStyleState(), onNormal = new GUIStyleState(), onHover = new GUIStyleState(),
            onActive = new GUIStyleState(), onFocused = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            alignment = other.alignment;
            richText = other.richText;
            wordWrap = other.wordWrap;
            clipping = other.clipping;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            normal = other.normal.Copy();
            hover = other.hover.Copy();
            active = other.active.Copy();
            focused = other.focused.Copy();
            onNormal = other.onNormal.Copy();
            onHover = other.onHover.Copy();
            onActive = other.onActive.Copy();
            onFocused = other.onFocused.Copy();
        }

        public static GUIStyle none { get; } = new GUIStyle();

        /// <summary>
        /// Unity measures text with the style's font and uses the image's own size; this stub
        /// estimates from character counts and adds a square as wide as the text is tall for any
        /// image.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            var size = TextSize(content?.text, fontSize, richText);
            if (content?.image != null) size.x += size.y;
            return new Vector2(size.x + padding.horizontal, size.y + padding.vertical);
        }

        /// <summary>A rough size for text: the widest line and the number of lines.</summary>
        internal static Vector2 TextSize(string text, float fontSize, bool richText)
        {
            var size = fontSize > 0f ? fontSize : 14f;
            var lines = (richText ? StandInPlayer.StripTags(text) : text ?? "").Split('\n');
            return new Vector2(lines.Max(l => l.Length) * size * 0.55f, lines.Length * size * 1.3f);
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle { wordWrap = true, padding = new RectOffset(2, 2, 2, 2) };
        public GUIStyle button = new GUIStyle { alignment = TextAnchor.MiddleCenter, padding = new RectOffset(6, 6, 3, 3) };
        public GUIStyle toggle = new GUIStyle { padding = new RectOffset(15, 0, 3, 0) };
        public GUIStyle textField = new GUIStyle { clipping = TextClipping.Clip, padding = new RectOffset(3, 3, 3, 3) };
        public GUIStyle box = new GUIStyle { alignment = TextAnchor.UpperCenter, padding = new RectOffset(4, 4, 4, 4) };
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";

        public GUIContent()
        {
        }

        public GUIContent(string text, string tooltip = "") : this(text, null, tooltip)
        {
        }

        public GUIContent(Texture image, string tooltip = "") : this("", image, tooltip)
        {
        }

        public GUIContent(string text, Texture image, string tooltip)
        {
            this.text = text ?? "";
            this.image = image;
            this.tooltip = tooltip ?? "";
        }

        public static GUIContent none => new GUIContent();
    }

    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used, Ignore }

    public class Event
    {
        internal Vector2 ScreenPoint;  // top-left origin
        internal string Typed;         // text the driver types into the focused field

        public static Event current { get; set; } = new Event { type = EventType.Repaint };

        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public bool shift { get; set; }
        public int button { get; set; }

        /// <summary>The pointer in GUI coordinates: the screen point through the inverse of GUI.matrix.</summary>
        public Vector2 mousePosition => GUI.matrix.Unmap(ScreenPoint);

        public void Use() => type = EventType.Used;
    }

    public static class GUIUtility
    {
        public static int keyboardControl { get; set; }
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class GUI
    {
        internal static List<Drawn> Recording;  // set during the Repaint pass only
        internal static int LastId;
        internal static string NextName;
        internal static readonly Dictionary<int, string> Names = new Dictionary<int, string>();

        public static GUISkin skin { get; internal set; } = new GUISkin();
        public static bool enabled { get; set; } = true;
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void Label(Rect position, string text, GUIStyle style) => Label(position, new GUIContent(text), style);
        /// <summary>
        /// The style and GUI.color are ignored here, and only a record is kept; Unity draws the
        /// content with the given style and tint.
        /// </summary>
        public static void Label(Rect position, GUIContent content, GUIStyle style) => Record("Label", position, content);

        public static void Box(Rect position, string text) => Box(position, new GUIContent(text), skin.box);
        /// <summary>
        /// The style is ignored here as for Label, so a Box is only recorded; Unity draws the
        /// style's background and content.
        /// </summary>
        public static void Box(Rect position, GUIContent content, GUIStyle style) => Record("Box", position, content);

        public static bool Button(Rect position, string text) => Button(position, new GUIContent(text), skin.button);
        public static bool Button(Rect position, string text, GUIStyle style) => Button(position, new GUIContent(text), style);

        /// <summary>
        /// This stub reports a click on the MouseDown event; Unity's GUI.Button returns true only
        /// when the mouse is released over the button it was pressed on.
        /// </summary>
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            // A button in the skin's "on" look shows as picked.
            var drawn = Record("Button", position, content);
            if (drawn != null) drawn.On = style != null && style.normal == skin.button.onNormal;
            return Clicked(position);
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => Toggle(position, value, new GUIContent(text), style);

        /// <summary>
        /// As with Button, a MouseDown flips the value here, while Unity flips a toggle on mouse
        /// release over it.
        /// </summary>
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
        {
            var drawn = Record("Toggle", position, content);
            if (drawn != null) drawn.On = value;
            return Clicked(position) ? !value : value;
        }


        /// <summary>
        /// Unity edits the text one key event at a time at a caret and drops focus when the user
        /// clicks elsewhere; here a KeyDown that carries Typed text replaces the whole content, cut
        /// to maxLength, and focus changes only when another field is clicked.
        /// </summary>
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            var id = ++LastId;
            var name = NextName ?? "";
            NextName = null;
            Names[id] = name;
            text = text ?? "";
            var drawn = Record("Field", position, new GUIContent(text));
            if (drawn != null)
            {
                drawn.ControlName = name;
                drawn.Focused = GUIUtility.keyboardControl == id;
            }
            var e = Event.current;
            if (!enabled) return text;
            if (e.type == EventType.MouseDown && matrix.Map(position).Contains(e.ScreenPoint))
            {
                GUIUtility.keyboardControl = id;
                e.Use();
            }
            else if (e.type == EventType.KeyDown && e.Typed != null && GUIUtility.keyboardControl == id)
            {
                text = maxLength >= 0 && e.Typed.Length > maxLength ? e.Typed.Substring(0, maxLength) : e.Typed;
                e.Use();
            }
            return text;
        }

        public static void SetNextControlName(string name) => NextName = name;

        public static string GetNameOfFocusedControl() =>
            Names.TryGetValue(GUIUtility.keyboardControl, out var name) ? name : "";

        /// <summary>A MouseDown inside the control's screen rect, not yet taken by another control.</summary>
        private static bool Clicked(Rect position)
        {
            var e = Event.current;
            if (!enabled || e.type != EventType.MouseDown || !matrix.Map(position).Contains(e.ScreenPoint)) return false;
            e.Use();
            return true;
        }

        private static Drawn Record(string kind, Rect position, GUIContent content)
        {
            if (Recording == null) return null;
            var drawn = new Drawn
            {
                Kind = kind, Text = content?.text ?? "", Tooltip = content?.tooltip ?? "",
                ImageName = content?.image != null ? content.image.name : "", ScreenRect = matrix.Map(position), Enabled = enabled
            };
            Recording.Add(drawn);
            return drawn;
        }
    }

    /// <summary>One thing drawn in the last frame, as the driver records it.</summary>
    public class Drawn
    {
        public string Kind { get; set; }
        public string Text { get; set; }
        public string Tooltip { get; set; }
        public string ImageName { get; set; }
        public Rect ScreenRect { get; set; }
        public bool Enabled { get; set; }
        public bool On { get; set; }
        public string ControlName { get; set; }
        public bool Focused { get; set; }

        public override string ToString() => $"{Kind} \"{Text}\" {ScreenRect}";
    }

    // -------------------------------------------------------------------------------------
    // The driver
    // -------------------------------------------------------------------------------------

    /// <summary>Runs frames, gives input and shows what was drawn: the example host and tests use it.</summary>
    public static class StandInPlayer
    {
        private class FrameInput
        {
            public readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
            public readonly HashSet<int> Buttons = new HashSet<int>();
            public readonly List<Event> Events = new List<Event>();
        }

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<Component> AllComponents = new List<Component>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static bool InFrame;
        private static readonly List<FrameInput> Pending = new List<FrameInput>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<Drawn> _drawn = new List<Drawn>();

        public static IReadOnlyList<Drawn> Drawn => _drawn;

        public static void Frame(float seconds = 0.02f)
        {
            Time.unscaledTime += seconds;
            Time.frameCount++;
            var input = Pending.Count > 0 ? Pending[0] : new FrameInput();
            if (Pending.Count > 0) Pending.RemoveAt(0);
            Input.Down.UnionWith(input.Keys);
            Input.ButtonsDown.UnionWith(input.Buttons);
            InFrame = true;
            try
            {
                foreach (var b in Live()) Call(b, "Update");
                foreach (var b in Live()) Call(b, "LateUpdate");
                foreach (var e in input.Events) GuiPass(e, null);
                var drawn = new List<Drawn>();
                GuiPass(new Event { type = EventType.Repaint, ScreenPoint = Input.Pointer }, drawn);
                foreach (var c in AllComponents.ToArray())
                    if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) c.Record(drawn);
                _drawn = Sort(drawn);
            }
            finally
            {
                InFrame = false;
                Input.Down.Clear();
                Input.ButtonsDown.Clear();
                Event.current = new Event { type = EventType.Repaint, ScreenPoint = Input.Pointer };
                var doomed = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var o in doomed) DestroyNow(o);
            }
        }

        public static void Wait(float seconds, float step = 0.1f)
        {
            for (var left = seconds; left > 1e-5f; left -= step) Frame(Math.Min(step, left));
        }

        public static void PressKey(KeyCode key)
        {
            var input = Next(0);
            input.Keys.Add(key);
            input.Events.Add(new Event { type = EventType.KeyDown, keyCode = key, ScreenPoint = Input.Pointer });
        }

        /// <summary>Clicks the nth thing drawn last frame that shows the text: a control that shows
        /// it or holds it first, else anything that shows it or holds it.</summary>
        public static bool Click(string text, bool shift = false, int nth = 0)
        {
            bool Control(Drawn d) => d.Kind == "Button" || d.Kind == "Toggle" || d.Kind == "Field";
            var found = Find(d => Control(d) && (Same(d.Text, text) || Same(d.Tooltip, text)), nth)
                        ?? Find(d => Control(d) && (Holds(d.Text, text) || Holds(d.Tooltip, text)), nth)
                        ?? Find(d => Same(d.Text, text) || Same(d.Tooltip, text), nth)
                        ?? Find(d => Holds(d.Text, text) || Holds(d.Tooltip, text), nth);
            if (found == null) return false;
            ClickAt(found.ScreenRect.center, shift);
            return true;
        }

        public static void ClickAt(Vector2 screenPoint, bool shift = false)
        {
            Input.Pointer = screenPoint;
            var input = Next(0);
            input.Buttons.Add(0);
            input.Events.Add(new Event { type = EventType.MouseDown, button = 0, shift = shift, ScreenPoint = screenPoint });
        }

        public static void MoveMouse(Vector2 screenPoint)
        {
            Input.Pointer = screenPoint;
            Event.current.ScreenPoint = screenPoint;
        }

        /// <summary>Focuses the named field on the next frame and types the text into it on the one after.</summary>
        public static bool Type(string controlName, string text)
        {
            var field = _drawn.FirstOrDefault(d => d.Kind == "Field" && d.ControlName == controlName);
            if (field == null) return false;
            ClickAt(field.ScreenRect.center);
            var input = Next(1);
            foreach (var ch in text.ToUpperInvariant())
            {
                if (ch >= 'A' && ch <= 'Z') input.Keys.Add(KeyCode.A + (ch - 'A'));
                else if (ch >= '0' && ch <= '9') input.Keys.Add(KeyCode.Alpha0 + (ch - '0'));
                else if (ch == ' ') input.Keys.Add(KeyCode.Space);
            }
            input.Events.Add(new Event
            {
                type = EventType.KeyDown, Typed = text, character = text.LastOrDefault(), ScreenPoint = Input.Pointer
            });
            return true;
        }

        public static string Print()
        {
            var lines = new List<string>();
            foreach (var row in Rows(_drawn))
            {
                var parts = row.Select(Show).Where(s => s != null).ToList();
                if (parts.Count > 0) lines.Add(string.Join("  |  ", parts));
            }
            return lines.Count == 0 ? "(nothing drawn)" : string.Join(Environment.NewLine, lines);
        }

        public static void Reset()
        {
            foreach (var go in GameObjects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            GameObjects.Clear();
            AllComponents.Clear();
            PendingDestroy.Clear();
            Pending.Clear();
            Methods.Clear();
            _drawn = new List<Drawn>();
            Input.Down.Clear();
            Input.ButtonsDown.Clear();
            Input.Pointer = Vector2.zero;
            Time.unscaledTime = 0f;
            Time.frameCount = 0;
            GUIUtility.keyboardControl = 0;
            GUIUtility.systemCopyBuffer = "";
            GUI.skin = new GUISkin();
            GUI.enabled = true;
            GUI.color = Color.white;
            GUI.matrix = Matrix4x4.identity;
            GUI.Names.Clear();
            GUI.NextName = null;
            Event.current = new Event { type = EventType.Repaint };
        }

        internal static string StripTags(string text) => Regex.Replace(text ?? "", "<[^>]*>", "");

        internal static void DestroyNow(Object obj)
        {
            if (obj.Destroyed || obj is Transform) return;  // a Transform goes with its GameObject only
            if (obj is GameObject go)
            {
                foreach (var c in go.Components.ToArray()) DestroyComponent(c);
                foreach (var child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                go.transform.SetParent(null);
                GameObjects.Remove(go);
            }
            else DestroyComponent((Component)obj);
            obj.Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            Call(c, "OnDestroy");
            c.gameObject.Components.Remove(c);
            AllComponents.Remove(c);
            c.Destroyed = true;
        }

        /// <summary>Calls a message method (Awake, Update, OnGUI...) by reflection, private or public.</summary>
        internal static void Call(Component target, string method)
        {
            var key = (target.GetType(), method);
            if (!Methods.TryGetValue(key, out var info))
            {
                for (var t = key.Item1; t != null && info == null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                       null, System.Type.EmptyTypes, null);
                Methods[key] = info;
            }
            if (info != null) ((Action)Delegate.CreateDelegate(typeof(Action), target, info))();
        }

        private static IEnumerable<MonoBehaviour> Live() =>
            AllComponents.OfType<MonoBehaviour>().Where(b => b.enabled && !b.Destroyed && b.gameObject.activeInHierarchy).ToArray();

        private static void GuiPass(Event e, List<Drawn> recording)
        {
            Event.current = e;
            GUI.Recording = recording;
            GUI.LastId = 0;
            try
            {
                foreach (var b in Live())
                {
                    GUI.enabled = true;
                    GUI.matrix = Matrix4x4.identity;
                    try
                    {
                        Call(b, "OnGUI");
                    }
                    catch (ExitGUIException)
                    {
                    }
                }
            }
            finally
            {
                GUI.Recording = null;
                GUI.matrix = Matrix4x4.identity;
                GUI.enabled = true;
            }
        }

        private static FrameInput Next(int index)
        {
            while (Pending.Count <= index) Pending.Add(new FrameInput());
            return Pending[index];
        }

        private static Drawn Find(Func<Drawn, bool> match, int nth) => _drawn.Where(match).Skip(nth).FirstOrDefault();
        private static bool Same(string shown, string text) =>
            string.Equals(StripTags(shown).Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase);
        private static bool Holds(string shown, string text) =>
            StripTags(shown).IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>Entries grouped in rows whose tops lie within 8 px, each row left to right.</summary>
        private static List<List<Drawn>> Rows(IEnumerable<Drawn> entries)
        {
            var rows = new List<List<Drawn>>();
            foreach (var d in entries.OrderBy(d => d.ScreenRect.y))
            {
                if (rows.Count == 0 || d.ScreenRect.y - rows[rows.Count - 1][0].ScreenRect.y > 8f) rows.Add(new List<Drawn>());
                rows[rows.Count - 1].Add(d);
            }
            return rows.Select(r => r.OrderBy(d => d.ScreenRect.x).ToList()).ToList();
        }

        private static List<Drawn> Sort(List<Drawn> drawn) => Rows(drawn).SelectMany(r => r).ToList();

        private static string Show(Drawn d)
        {
            var text = StripTags(d.Text).Trim();
            switch (d.Kind)
            {
                case "Button":
                    var shown = text.Length > 0 ? text : d.Tooltip.Length > 0 ? d.Tooltip : d.ImageName;
                    // An invisible button, such as one laid over a name, shows nothing of its own.
                    if (string.IsNullOrEmpty(shown)) return null;
                    return "[" + shown + "]" + (d.On ? " (on)" : "") + (d.Enabled ? "" : " (off)");
                case "Toggle":
                    return (d.On ? "[x] " : "[ ] ") + text;
                case "Field":
                    return "{" + d.Text + "}" + (d.Focused ? "*" : "");
                case "Texture":
                    return null;
                default:
                    return text.Length > 0 ? text : null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The base Record is empty and this class does not override it, so an Image adds nothing to
    /// the recorded frame; in Unity it draws its sprite or colour on the canvas.
    /// </summary>
    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }
}
