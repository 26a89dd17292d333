// Stand-in for the Unity engine: immediate-mode GUI (OnGUI).
// Nothing is drawn: boxes and text go into the frame record, and a button is pressed when a touch ends inside it.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.white;
    }

    public class GUIStyle
    {
        internal readonly string name_;

        public GUIStyle(string styleName)
        {
            name_ = styleName;
        }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public int fontSize { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle("button");
        public GUIStyle textField { get; set; } = new GUIStyle("textfield");
        public GUIStyle window { get; set; } = new GUIStyle("window");
    }

    public sealed class GUILayoutOption { }

    public class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>
        /// A style whose fontSize is 0 or less gets this fixed size here, whereas Unity takes the
        /// default size of the style's font.
        /// </summary>
        internal const int DefaultFontSize = 32;
        static readonly Texture2D glyphs_ = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "GUI", font_ = true };
        static readonly Dictionary<string, Texture2D> boxes_ = new Dictionary<string, Texture2D>();

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            var r = GUILayout.Offset(position);
            Box(r, style);
            Text(r, text, style);
            return Pressed(r);
        }

        // 枠: スタイル名をテクスチャ名にして記録する
        internal static void Box(Rect r, GUIStyle style)
        {
            if (GL.Target == null || style == null) return;
            if (!boxes_.TryGetValue(style.name_, out var tex)) boxes_[style.name_] = tex = new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "GUI." + style.name_ };
            GL.Target.AddQuad(Corners(r), null, tex, Color.white);
        }
        // 文字: 1 文字ずつグリフとして記録する (幅は Font と同じ: ASCII は半角)
        internal static void Text(Rect r, string text, GUIStyle style)
        {
            if (GL.Target == null || string.IsNullOrEmpty(text)) return;
            int size = FontSize(style);
            float x = r.x + (style != null ? style.padding.left : 0);
            float y = r.y + (style != null ? style.padding.top : 0);
            var color = style != null ? style.normal.textColor : Color.white;
            int id = Font.NextSerial() * 4096;
            foreach (char ch in text)
            {
                int w = TextWidth(ch.ToString(), size);
                GL.Target.AddQuad(Corners(new Rect(x, y, w, size)), new List<Vector2> { new Vector2(ch, id++) }, glyphs_, color);
                x += w;
            }
        }
        internal static int FontSize(GUIStyle style)
        {
            return style != null && style.fontSize > 0 ? style.fontSize : DefaultFontSize;
        }
        internal static int TextWidth(string text, int size)
        {
            int w = 0;
            foreach (char ch in text ?? "") w += ch < 0x80 ? size / 2 : size;
            return w;
        }
        // タッチ (画面座標、左下原点) が離れた位置がこの矩形 (GUI 座標、左上原点) の中なら押された
        internal static bool Pressed(Rect r)
        {
            foreach (var t in Input.touches)
            {
                if (t.phase != TouchPhase.Ended) continue;
                if (r.Contains(ToGui(new Vector2(t.position.x, Screen.height - t.position.y)))) return true;
            }
            return false;
        }
        static Vector2 ToGui(Vector2 p)
        {
            var m = matrix;
            float a = m[0, 0], b = m[0, 1], c = m[1, 0], d = m[1, 1];
            float x = p.x - m[0, 3], y = p.y - m[1, 3], det = a * d - b * c;
            return new Vector2((d * x - b * y) / det, (a * y - c * x) / det);
        }
        // GUI 座標 → 仮想画面座標 (中心原点、y 上向き)
        static List<Vector3> Corners(Rect r)
        {
            var list = new List<Vector3>();
            foreach (var p in new[] { new Vector3(r.x, r.y, 0), new Vector3(r.x + r.width, r.y, 0), new Vector3(r.x + r.width, r.y + r.height, 0), new Vector3(r.x, r.y + r.height, 0) })
            {
                var s = matrix.MultiplyPoint3x4(p);
                list.Add(new Vector3(s.x - Screen.width * 0.5f, Screen.height * 0.5f - s.y, 0));
            }
            return list;
        }
    }

    // 項目を縦 (BeginHorizontal の中では横) に並べる。FlexibleSpace は幅を取らない
    public static class GUILayout
    {
        class Group
        {
            public float X, Y;          // 原点 (GUI 座標)
            public float CursorX, CursorY;
            public bool Horizontal;
            public float RowHeight;
        }

        static readonly Stack<Group> groups_ = new Stack<Group>();
        static int frame_ = -1;

        // 並びはフレームごとに作り直す
        static Stack<Group> Groups
        {
            get
            {
                if (frame_ != Engine.FrameCount) { frame_ = Engine.FrameCount; groups_.Clear(); }
                return groups_;
            }
        }

        internal static Rect Offset(Rect r)
        {
            if (Groups.Count == 0) return r;
            var g = Groups.Peek();
            return new Rect(g.X + r.x, g.Y + r.y, r.width, r.height);
        }

        public static void BeginArea(Rect screenRect)
        {
            BeginArea(screenRect, null);
        }
        public static void BeginArea(Rect screenRect, GUIStyle style)
        {
            var r = Offset(screenRect);
            if (style != null) GUI.Box(r, style);
            float left = style != null ? style.padding.left : 0;
            float top = style != null ? style.padding.top : 0;
            Groups.Push(new Group { X = r.x, Y = r.y, CursorX = left, CursorY = top });
        }
        public static void EndArea()
        {
            Groups.Pop();
        }
        /// <summary>
        /// The options are ignored here, as in Label, Button and TextField below, while Unity
        /// applies sizing options such as GUILayout.Width from them.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
            var g = Current();
            Groups.Push(new Group { X = g.X, Y = g.Y, CursorX = g.CursorX, CursorY = g.CursorY, Horizontal = true });
        }
        public static void EndHorizontal()
        {
            var row = Groups.Pop();
            Current().CursorY = row.CursorY + row.RowHeight;
        }
        public static void FlexibleSpace() { }
        public static void Space(float pixels)
        {
            var g = Current();
            if (g.Horizontal) g.CursorX += pixels;
            else g.CursorY += pixels;
        }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            var r = Place(text, style);
            GUI.Text(r, text, style);
        }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            var r = Place(text, style);
            GUI.Box(r, style);
            GUI.Text(r, text, style);
            return GUI.Pressed(r);
        }
        /// <summary>
        /// Returns the text it was given, unchanged, whereas Unity returns the text as edited by
        /// keyboard input while the field has focus.
        /// </summary>
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            var r = Place(text, style);
            GUI.Box(r, style);
            GUI.Text(r, text, style);
            return text;
        }
        /// <summary>
        /// Calls func at once and returns screenRect as passed, whereas Unity can return a
        /// rectangle resized to fit the window's contents.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            BeginArea(screenRect, style);
            GUI.Text(Offset(new Rect(0, style != null ? -style.padding.top : 0, screenRect.width, screenRect.height)), text, style);
            func(id);
            EndArea();
            return screenRect;
        }

        static Group Current()
        {
            if (Groups.Count == 0) Groups.Push(new Group());
            return Groups.Peek();
        }
        // 次の項目の矩形 (GUI 座標)
        static Rect Place(string text, GUIStyle style)
        {
            var g = Current();
            var pad = style != null ? style.padding : new RectOffset();
            var margin = style != null ? style.margin : new RectOffset();
            int size = GUI.FontSize(style);
            // Width comes only from the text or fixedWidth here, whereas Unity's default button
            // and text field styles stretch to fill the width of a vertical group.
            float w = style != null && style.fixedWidth > 0 ? style.fixedWidth : GUI.TextWidth(text, size) + pad.left + pad.right;
            float h = style != null && style.fixedHeight > 0 ? style.fixedHeight : size + pad.top + pad.bottom;
            var r = new Rect(g.X + g.CursorX + margin.left, g.Y + g.CursorY + margin.top, w, h);
            if (g.Horizontal)
            {
                g.CursorX += margin.left + w + margin.right;
                g.RowHeight = System.Math.Max(g.RowHeight, margin.top + h + margin.bottom);
            }
            else
            {
                g.CursorY += margin.top + h + margin.bottom;
            }
            return r;
        }
    }
}
