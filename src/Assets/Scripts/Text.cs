/*
 * Draws strings as textured quads through immediate-mode GL calls, reusing pooled objects every
 * frame. Each Disp overload builds or takes a transform and takes the next DrawText from a linked
 * pool. Its Set lays out one quad per glyph into pooled CharInfo nodes, applying colour escapes,
 * alignment, pivot and the transform, and Draw emits outline, gradient, per-glyph or flat-colour
 * vertices. Init must run before any Disp. Update rewinds both pools at the start of a frame so
 * nodes are overwritten rather than reallocated, and UpdateAfter refreshes glyph UVs when the font
 * texture was rebuilt during the frame.
 */
using UnityEngine;

namespace Garrimex
{
    public class Text
    {
        /// <summary>
        /// Settings used by every overload that takes no Environment; also supplies the fallback
        /// font and its FontRate when an Environment has no font of its own.
        /// </summary>
        public static Environment Default;
        /// <summary>
        /// DrawText pool as a singly linked list: nodes from draw_top_ up to, but not including,
        /// draw_use_ are in use this frame, and draw_use_ is the next free node.
        /// </summary>
        private static DrawText draw_top_ = null;
        private static DrawText draw_use_ = null;
        /// <summary>
        /// Shared scratch transform filled by SetMatrix; only the 2x2 rotation-scale block and the
        /// x/y translation are written, so the z row stays identity and output z stays 0.
        /// </summary>
        private static Matrix4x4 mat_ = Matrix4x4.identity;
        /// <summary>
        /// Set by the font rebuild callback, read by UpdateAfter and cleared each Update.
        /// </summary>
        private static bool rebuilt_call_ = false;

        public class Environment
        {
            public bool EscapeSequence = true;
            public int FontSize;
            public TextAlignment Alignment;
            public float PivotX;
            public float PivotY;
            /// <summary>
            /// Offsets in output units at which extra copies of each glyph are drawn in EdgeCol
            /// beneath the text; null disables the outline.
            /// </summary>
            public Vector2[] EdgeTable;
            public ColorEx EdgeCol;

            public bool ApplyGradient;
            public ColorEx GradientTop;
            public ColorEx GradientBottom;

            public float SpacingY;
            /// <summary>
            /// Share of the font's imported size that lies below its ascent; Set multiplies it by
            /// FontSize to lift glyphs. A font imported at 64 with ascent 56 gives (64 - 56) / 64 =
            /// 0.125, so at FontSize 32 glyphs rise by 4. Stays 0 until Font is assigned.
            /// </summary>
            public float FontRate;

            private Font font_;

            /// <summary>
            /// Init resets EscapeSequence to true, so the argument is applied after it. Font stays
            /// null here, so Set falls back to Text.Default's font.
            /// </summary>
            public Environment(int font_size = 64, TextAlignment alignment = TextAlignment.Center, float pivot_x = 0, float pivot_y = 0, bool escape_sequence = true)
            {
                Init(font_size, alignment, pivot_x, pivot_y);
                EscapeSequence = escape_sequence;
            }
            /// <summary>
            /// Takes a caller-built offset table with a black outline; escapes stay enabled.
            /// </summary>
            public Environment(int font_size, TextAlignment alignment, float pivot_x, float pivot_y, Vector2[] edge_table)
            {
                Init(font_size, alignment, pivot_x, pivot_y);

                EdgeTable = edge_table;
                EdgeCol = ColorEx.Black;
            }
            /// <summary>
            /// Builds an eight-direction black outline of radius edge_value.
            /// </summary>
            public Environment(int font_size, TextAlignment alignment, float pivot_x, float pivot_y, float edge_value)
            {
                Init(font_size, alignment, pivot_x, pivot_y);
                SetEdge(edge_value, ColorEx.Black);
            }

            public Font Font
            {
                get { return font_; }
                set
                {
                    if (value == null)
                    {
                        // A null assignment falls back to the built-in Arial font, so font_ is not
                        // left null by the setter and FontRate can always be computed.
                        font_ = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
                    }
                    else
                    {
                        font_ = value;
                    }

                    //フォントの高さを取得
                    FontRate = (float)(font_.fontSize - font_.ascent) / font_.fontSize;
                }

            }
            /// <summary>
            /// Fills eight offsets running clockwise from straight up: even slots are the axis
            /// directions, odd slots the diagonals between them.
            /// </summary>
            public void SetEdge(float edge_value, ColorEx col)
            {
                //エッジ用テーブル作成
                EdgeTable = new Vector2[8];
                // Diagonal components are scaled by √2/2 so diagonal offsets lie at the same
                // distance as the axis ones; edge_value 2 gives about (1.414, 1.414).
                float x = edge_value * 0.70710677f; // √2/2
                //normalized
                EdgeTable[1].x = x;
                EdgeTable[1].y = x;
                EdgeTable[3].x = x;
                EdgeTable[3].y = -x;

                EdgeTable[5].x = -x;
                EdgeTable[5].y = -x;
                EdgeTable[7].x = -x;
                EdgeTable[7].y = x;

                EdgeTable[0].x = 0;
                EdgeTable[0].y = edge_value;
                EdgeTable[2].x = edge_value;
                EdgeTable[2].y = 0;
                EdgeTable[4].x = 0;
                EdgeTable[4].y = -edge_value;
                EdgeTable[6].x = -edge_value;
                EdgeTable[6].y = 0;

                EdgeCol = col;
            }

            private void Init(int font_size, TextAlignment alignment, float pivot_x, float pivot_y)
            {
                FontSize = font_size;
                Alignment = alignment;
                PivotX = pivot_x;
                PivotY = pivot_y;
                // Clears outline, gradient and extra spacing so each constructor starts from a
                // plain style.
                EdgeTable = null;
                ApplyGradient = false;
                SpacingY = 0;
                EscapeSequence = true;
            }
        };

        /// <summary>
        /// One laid-out string: Set fills a contiguous run [start_, end_) of the shared CharInfo
        /// pool with final vertex positions and UVs, and Draw streams that run to GL. Instances are
        /// reused across frames through the Text pool.
        /// </summary>
        private class DrawText : DrawObject
        {
            /// <summary>
            /// Pool node for one glyph quad; Link chains both the pool and each DrawText's run.
            /// </summary>
            private class CharInfo
            {
                public Vector3 BottomLeft;
                public Vector3 BottomRight;
                public Vector3 TopRight;
                public Vector3 TopLeft;
                public Vector2 UvBottomLeft;
                public Vector2 UvBottomRight;
                public Vector2 UvTopRight;
                public Vector2 UvTopLeft;
                public ColorEx Col;
                /// <summary>
                /// Index into line_data_ that gives this glyph its alignment shift.
                /// </summary>
                public int Line;
                public CharInfo Link;
                public char Ch;
            };

            public DrawText Link;
            public string Str;

            /// <summary>
            /// Shared glyph pool: top_ is the head and use_ the next free node. Every DrawText's
            /// run is a slice of this one list, so runs set in the same frame do not overlap.
            /// </summary>
            private static CharInfo top_;
            private static CharInfo use_;

            private ColorEx col_;
            private Environment environment_;

            private CharInfo start_;
            private CharInfo end_;
            /// <summary>
            /// Set when a colour escape is read; Draw then uses each glyph's own colour.
            /// </summary>
            bool change_color_;
            int pass_;
            /// <summary>
            /// Font used by the last Set; Update nulls it on each object that was in use.
            /// </summary>
            Font font_;

            /// <summary>
            /// Creates the head plus 32 nodes in advance, then rewinds use_ so the first Set starts
            /// at the head.
            /// </summary>
            public static void Init()
            {
                //メモリ確保
                top_ = use_ = new CharInfo();
                //初期は32個確保しておく
                for (int i = 0; i < 32; ++i)
                {
                    GetCharInfoObject();
                }
                use_ = top_;
            }

            /// <summary>
            /// Walks the range used in the previous frame, so it must run before Text.Update
            /// rewinds draw_use_. Rewinding use_ makes this frame's glyphs overwrite old nodes.
            /// </summary>
            public static void Update()
            {
                rebuilt_call_ = false;

                //Font情報だけクリアすることで、今回描画対象なのかを判断する
                for (var i = draw_top_; i != draw_use_; i = i.Link)
                {
                    i.font_ = null;
                }

                //CharInfo
                use_ = top_;
            }

            /// <summary>
            /// After a font texture rebuild, UVs fetched earlier may no longer match the atlas, so
            /// every string drawn this frame is requested again and each object re-reads its UVs.
            /// </summary>
            public static void UpdateAfter()
            {
                //リビルド
                if (rebuilt_call_)
                {
                    // Concatenating all strings lets one request per font and size cover every
                    // character in use.
                    string t = string.Empty;
                    for (var i = draw_top_; i != draw_use_; i = i.Link)
                    {
                        t += i.Str;
                    }

                    Font f = null;
                    int size = 0;
                    for (var i = draw_top_; i != draw_use_; i = i.Link)
                    {
                        // Requests again only when the font or size differs from the previous
                        // object, so three 64-size objects in a row cause a single request.
                        if (i.font_ != f || i.environment_.FontSize != size)
                        {
                            f = i.font_;
                            size = i.environment_.FontSize;
                            i.font_.RequestCharactersInTexture(t, i.environment_.FontSize);
                        }
                        i.SetUv();
                    }
                }
            }

            /// <summary>
            /// Handler for Font.textureRebuilt. The font argument is not checked, so a rebuild of
            /// any font raises the flag, but only while at least two objects are in use.
            /// </summary>
            public static void Rebuilt(Font font)
            {
                //描画対象が存在しない場合処理
                if (draw_top_ == draw_use_)
                {
                    return;
                }
                // Exactly one object in use also returns without raising the flag.
                if (draw_top_.Link == draw_use_)
                {
                    return;
                }
                rebuilt_call_ = true;
            }

            /// <summary>
            /// Per-line scratch shared by all instances: Set first stores each line's width here,
            /// then replaces it with that line's horizontal shift. It is doubled whenever a string
            /// has more lines than it holds.
            /// </summary>
            private static float[] line_data_ = new float[50];

            /// <summary>
            /// Returns the current free node and advances use_, creating the following node when
            /// the list ends. The returned node's Link is therefore never null, which Set relies on
            /// for its end_ marker.
            /// </summary>
            private static CharInfo GetCharInfoObject()
            {
                CharInfo use = use_;
                if (use_.Link == null)
                {
                    use_.Link = new CharInfo();
                }
                use_ = use_.Link;
                return use;
            }

            //リビルド時のUV更新
            public void SetUv()
            {
                // Only the UVs of this run are refreshed; the positions computed by Set are kept.
                for (var i = start_; i != end_; i = i.Link)
                {
                    //UV情報を取得
                    CharacterInfo char_info;
                    font_.GetCharacterInfo(i.Ch, out char_info, environment_.FontSize);
                    i.UvBottomLeft = char_info.uvBottomLeft;
                    i.UvBottomRight = char_info.uvBottomRight;
                    i.UvTopRight = char_info.uvTopRight;
                    i.UvTopLeft = char_info.uvTopLeft;
                }
            }

            /// <summary>
            /// Lays out str into pooled glyph nodes: it measures lines, applies escapes, computes
            /// alignment and pivot shifts, then writes final corner positions through either the
            /// full matrix or translation only.
            /// </summary>
            public void Set(string str, ref Matrix4x4 mat, bool rot_scale, ColorEx col, Environment environment)
            {
                Str = str;
                col_ = col;
                // Captures the pass now; Draw hands it to SetMaterial.
                pass_ = Graphic.AddPass;
                environment_ = environment;

                float font_yoffset;
                // With no font on the environment, both the font and its FontRate come from
                // Text.Default, scaled by this environment's FontSize.
                if (environment_.Font != null)
                {
                    font_ = environment_.Font;
                    font_yoffset = environment_.FontRate * environment_.FontSize;
                }
                else
                {
                    font_ = Text.Default.Font;
                    font_yoffset = Text.Default.FontRate * environment_.FontSize;
                }

                CharacterInfo char_info;
                CharInfo end = null;
                // The run starts at the pool's next free node, and each glyph below takes one
                // more.
                start_ = use_;
                float draw_x = 0;
                float draw_y = 0;
                int line = 0;
                float max_x = 0;
                // Ensures every glyph of the string is in the font texture at this size before
                // GetCharacterInfo reads it.
                font_.RequestCharactersInTexture(str, environment_.FontSize);
                // Vertical step between lines, for example 64 + 8 = 72.
                float line_feed_size = environment_.FontSize + environment_.SpacingY;

                //色コード追加用数値
                int color_flag = 0;

                // CRLF is collapsed into one break first; a lone CR or LF still counts as a break
                // below.
                foreach (char i in str.Replace("\r\n", "\n"))
                {
                    //改行コードチェック
                    if ((i == '\n') || (i == '\r'))
                    {
                        // Stores the finished line's width and tracks the widest line for
                        // alignment and pivot.
                        line_data_[line] = draw_x;
                        if (line_data_[line] > max_x)
                            max_x = line_data_[line];
                        //改行
                        draw_x = 0;
                        draw_y -= line_feed_size;
                        if (line + 1 == line_data_.Length) System.Array.Resize(ref line_data_, line_data_.Length * 2);
                        line_data_[++line] = 0;
                        continue;
                    }
                    else if (color_flag > 0)
                    {
                        //色取得
                        if (i == 'r')
                        {
                            // An 'r' anywhere inside an escape restores the colour passed to Set
                            // and ends the escape, so "#rAB" draws AB in the base colour.
                            color_flag = 0;
                            col = col_;
                        }
                        else
                        {
                            // Each hex digit is shifted in 4 bits at a time. Any other character
                            // still shifts but adds nothing, so it acts as 0. Six digits plus the
                            // final 8-bit shift move 32 bits, pushing the earlier colour out
                            // entirely.
                            col.v <<= 4;
                            if (i >= '0' && i <= '9') col.v += (uint)(i - '0');
                            else if (i >= 'A' && i <= 'F') col.v += (uint)(10 + i - 'A');
                            else if (i >= 'a' && i <= 'f') col.v += (uint)(10 + i - 'a');
                            --color_flag;
                            if (color_flag == 0)
                            {
                                // The low byte takes the base colour's alpha, so "#FF8000" yields
                                // 0xFF800000 + col_.a.
                                col.v = (col.v << 8) + col_.a;
                            }
                        }
                        // Escape characters produce no glyph and do not advance the pen.
                        continue;
                    }
                    else if (environment_.EscapeSequence && i == '#')
                    {
                        // Starts a six-digit escape. Any '#' is consumed this way, so a literal
                        // '#' is not drawn while EscapeSequence is on. Breaks are checked first,
                        // so a line break inside an escape still breaks the line and the escape
                        // carries on afterwards.
                        color_flag = 6;
                        change_color_ = true;
                        continue;
                    }

                    //文字座標計算
                    font_.GetCharacterInfo(i, out char_info, environment_.FontSize);

                    //文字情報代入
                    end = GetCharInfoObject();
                    // Only the left and right x and the bottom and top y are set here, in
                    // text-local space; the transform step completes the other corners. Glyphs
                    // rise by font_yoffset and drop by draw_y for each line.
                    end.Ch = i;
                    end.BottomLeft.x = draw_x + char_info.minX;
                    end.BottomRight.x = end.BottomLeft.x + char_info.glyphWidth;
                    end.BottomLeft.y = draw_y + char_info.minY + font_yoffset;
                    end.TopLeft.y = end.BottomLeft.y + char_info.glyphHeight;
                    end.Line = line;
                    end.UvBottomLeft = char_info.uvBottomLeft;
                    end.UvBottomRight = char_info.uvBottomRight;
                    end.UvTopRight = char_info.uvTopRight;
                    end.UvTopLeft = char_info.uvTopLeft;
                    end.Col = col;

                    // The pen moves by the glyph's advance, not its drawn width.
                    draw_x += char_info.advance;
                }
                //最大値計算
                line_data_[line] = draw_x;
                if (line_data_[line] > max_x)
                    max_x = line_data_[line];

                //空文字対応
                if (end == null)
                {
                    // With no glyphs (an empty string, or only breaks and escapes) the run is
                    // empty and there is nothing to align or transform.
                    end_ = start_;
                    return;
                }

                // end.Link is the exclusive end of this run and also the pool's next free node.
                end_ = end.Link;
                // Turns the last line index into the line count.
                ++line;

                //横方向整列
                switch (environment.Alignment)
                {
                    case TextAlignment.Left:

                        for (int i = 0; i < line; ++i)
                        {
                            line_data_[i] = 0;
                        }
                        break;
                    // Each shift is taken from the widest line: widths 100 and 60 give Center
                    // shifts 0 and 20, and Right shifts 0 and 40.
                    case TextAlignment.Center:
                        for (int i = 0; i < line; ++i)
                        {
                            line_data_[i] = (max_x - line_data_[i]) * 0.5f;
                        }
                        break;
                    case TextAlignment.Right:
                        for (int i = 0; i < line; ++i)
                        {
                            line_data_[i] = max_x - line_data_[i];
                        }
                        break;
                }

                //縦方向
                float offset_x = max_x * ((environment.PivotX + 1) * -0.5f);
                // offset_x maps PivotX -1, 0 and 1 to shifts 0, -max_x/2 and -max_x. offset_y
                // takes the block height (line * line_feed_size - SpacingY), multiplies it by 0,
                // 0.5 or 1 for PivotY 1, 0 or -1, then subtracts FontSize. Two lines at FontSize
                // 64 with SpacingY 8 are 136 high, so PivotY 0 gives 68 - 64 = 4.
                float offset_y = (line * line_feed_size - environment.SpacingY) * ((environment.PivotY - 1) * -0.5f) - environment.FontSize;


                //回転or拡大リロード
                float tmp;
                // The full path applies the matrix's x and y columns plus translation to each
                // corner; the plain path only adds translation.
                if (rot_scale)
                {
                    //回転行列を使って再度計算
                    float bl_x0;
                    float br_x0;
                    float bl_y0;
                    float tl_y0;
                    // Local z is 0, so each output coordinate is a matrix row dotted with (x, y,
                    // 0, 1).
                    float m03z = mat[2, 3];

                    float m00bl;
                    float m01bl;
                    float m02bl;
                    float m00br;
                    float m01br;
                    float m02br;
                    float m10bl;
                    float m11bl;
                    float m12bl;
                    float m10tl;
                    float m11tl;
                    float m12tl;

                    // The local quad is axis-aligned, so the two x values (left, right) and two y
                    // values (bottom, top) are each multiplied once, and the products are combined
                    // for all four corners.
                    for (var i = start_; i != end_; i = i.Link)
                    {
                        tmp = offset_x + line_data_[i.Line];
                        bl_x0 = i.BottomLeft.x + tmp;
                        m00bl = bl_x0 * mat[0, 0];
                        m01bl = bl_x0 * mat[1, 0];
                        m02bl = bl_x0 * mat[2, 0];
                        br_x0 = i.BottomRight.x + tmp;
                        m00br = br_x0 * mat[0, 0];
                        m01br = br_x0 * mat[1, 0];
                        m02br = br_x0 * mat[2, 0];
                        bl_y0 = i.BottomLeft.y + offset_y;
                        m10bl = bl_y0 * mat[0, 1];
                        m11bl = bl_y0 * mat[1, 1];
                        m12bl = bl_y0 * mat[2, 1];
                        tl_y0 = i.TopLeft.y + offset_y;
                        m10tl = tl_y0 * mat[0, 1];
                        m11tl = tl_y0 * mat[1, 1];
                        m12tl = tl_y0 * mat[2, 1];

                        // Here x' = x·M00 + y·M01 + M03. BottomRight reuses the bottom y products,
                        // and TopLeft reuses the left x products.
                        i.BottomLeft.x = m00bl + m10bl + mat[0, 3];
                        i.BottomLeft.y = m01bl + m11bl + mat[1, 3];
                        i.BottomLeft.z = m02bl + m12bl + m03z;

                        i.BottomRight.x = m00br + m10bl + mat[0, 3];
                        i.BottomRight.y = m01br + m11bl + mat[1, 3];
                        i.BottomRight.z = m02br + m12bl + m03z;

                        i.TopLeft.x = m00bl + m10tl + mat[0, 3];
                        i.TopLeft.y = m01bl + m11tl + mat[1, 3];
                        i.TopLeft.z = m02bl + m12tl + m03z;
                        i.TopRight.x = m00br + m10tl + mat[0, 3];
                        i.TopRight.y = m01br + m11tl + mat[1, 3];
                        i.TopRight.z = m02br + m12tl + m03z;
                    }
                }
                else
                {
                    //四隅の場所を単純加算で計算
                    for (var i = start_; i != end_; i = i.Link)
                    {
                        // Alignment and pivot shifts are added in place to the local values.
                        tmp = offset_x + line_data_[i.Line];
                        i.BottomLeft.x += tmp;
                        i.BottomRight.x += tmp;
                        i.BottomLeft.y += offset_y;
                        i.TopLeft.y += offset_y;

                        // Chained assignments fill the corners Set left empty: TopLeft shares
                        // BottomLeft's x, TopRight shares BottomRight's x, and the y pairs are
                        // shared likewise.
                        i.TopLeft.x = i.BottomLeft.x += mat[0, 3];
                        i.TopRight.x = i.BottomRight.x += mat[0, 3];
                        i.BottomRight.y = i.BottomLeft.y += mat[1, 3];
                        i.TopRight.y = i.TopLeft.y += mat[1, 3];

                        // The plain path always lies in the z = 0 plane.
                        i.BottomLeft.z = i.BottomRight.z = i.TopRight.z = i.TopLeft.z = 0;
                    }
                }
            }

            public override void Draw()
            {
                //マテリアルを取得
                SetMaterial(Graphic.MatText, font_.material.mainTexture, pass_);

                //描画
                if (environment_.EdgeTable != null)
                {
                    // Outline copies are emitted before the glyphs so the glyphs cover them. They
                    // keep the text's alpha, so half-transparent text gets a half-transparent
                    // outline.
                    ColorEx col = environment_.EdgeCol;
                    col.a = col_.a;
                    GL.Color(col);
                    for (var c = start_; c != end_; c = c.Link)
                    {
                        // Each table entry draws one offset copy of every glyph, so an eight-entry
                        // table adds eight quads per glyph. Offsets are added to positions that
                        // are already transformed, and their z is 0.
                        foreach (var i in environment_.EdgeTable)
                        {
                            GL.TexCoord2(c.UvBottomLeft.x, c.UvBottomLeft.y);
                            GL.Vertex3(c.BottomLeft.x + i.x, c.BottomLeft.y + i.y, 0);
                            GL.TexCoord2(c.UvBottomRight.x, c.UvBottomRight.y);
                            GL.Vertex3(c.BottomRight.x + i.x, c.BottomRight.y + i.y, 0);
                            GL.TexCoord2(c.UvTopRight.x, c.UvTopRight.y);
                            GL.Vertex3(c.TopRight.x + i.x, c.TopRight.y + i.y, 0);
                            GL.TexCoord2(c.UvTopLeft.x, c.UvTopLeft.y);
                            GL.Vertex3(c.TopLeft.x + i.x, c.TopLeft.y + i.y, 0);
                        }
                    }
                }

                //通常描画に比べて動作は一緒だが頂点カラーに対応させる
                if (environment_.ApplyGradient)
                {
                    // Each end colour is the text colour times that end's gradient colour. Bottom
                    // vertices take one and top vertices the other, and this path ignores
                    // per-glyph escape colours.
                    ColorEx col_top = col_ * environment_.GradientTop;
                    ColorEx col_bottom = col_ * environment_.GradientBottom;

                    for (var i = start_; i != end_; i = i.Link)
                    {
                        GL.Color(col_bottom);
                        GL.TexCoord2(i.UvBottomLeft.x, i.UvBottomLeft.y);
                        GL.Vertex3(i.BottomLeft.x, i.BottomLeft.y, i.BottomLeft.z);
                        GL.TexCoord2(i.UvBottomRight.x, i.UvBottomRight.y);
                        GL.Vertex3(i.BottomRight.x, i.BottomRight.y, i.BottomRight.z);
                        GL.Color(col_top);
                        GL.TexCoord2(i.UvTopRight.x, i.UvTopRight.y);
                        GL.Vertex3(i.TopRight.x, i.TopRight.y, i.TopRight.z);
                        GL.TexCoord2(i.UvTopLeft.x, i.UvTopLeft.y);
                        GL.Vertex3(i.TopLeft.x, i.TopLeft.y, i.TopLeft.z);
                    }
                }
                else if (change_color_)
                {
                    // Each glyph uses the colour its escape set.
                    for (CharInfo i = start_; i != end_; i = i.Link)
                    {
                        GL.Color(i.Col);
                        GL.TexCoord2(i.UvBottomLeft.x, i.UvBottomLeft.y);
                        GL.Vertex3(i.BottomLeft.x, i.BottomLeft.y, i.BottomLeft.z);
                        GL.TexCoord2(i.UvBottomRight.x, i.UvBottomRight.y);
                        GL.Vertex3(i.BottomRight.x, i.BottomRight.y, i.BottomRight.z);
                        GL.TexCoord2(i.UvTopRight.x, i.UvTopRight.y);
                        GL.Vertex3(i.TopRight.x, i.TopRight.y, i.TopRight.z);
                        GL.TexCoord2(i.UvTopLeft.x, i.UvTopLeft.y);
                        GL.Vertex3(i.TopLeft.x, i.TopLeft.y, i.TopLeft.z);
                    }
                }
                else
                {
                    // A single colour is set once for the whole run.
                    GL.Color(col_);
                    for (var i = start_; i != end_; i = i.Link)
                    {
                        GL.TexCoord2(i.UvBottomLeft.x, i.UvBottomLeft.y);
                        GL.Vertex3(i.BottomLeft.x, i.BottomLeft.y, i.BottomLeft.z);
                        GL.TexCoord2(i.UvBottomRight.x, i.UvBottomRight.y);
                        GL.Vertex3(i.BottomRight.x, i.BottomRight.y, i.BottomRight.z);
                        GL.TexCoord2(i.UvTopRight.x, i.UvTopRight.y);
                        GL.Vertex3(i.TopRight.x, i.TopRight.y, i.TopRight.z);
                        GL.TexCoord2(i.UvTopLeft.x, i.UvTopLeft.y);
                        GL.Vertex3(i.TopLeft.x, i.TopLeft.y, i.TopLeft.z);
                    }
                }
            }
        }

        /// <summary>
        /// Pools DrawText objects the same way GetCharInfoObject pools glyph nodes.
        /// </summary>
        private static DrawText GetDrawObject()
        {
            DrawText tmp = draw_use_;
            if (draw_use_.Link == null)
            {
                draw_use_.Link = new DrawText();
            }
            draw_use_ = draw_use_.Link;
            return tmp;
        }

        /// <summary>
        /// The returned flag chooses between Set's full matrix path and its translation-only path.
        /// </summary>
        private static bool SetMatrix(float x, float y, float scale_x, float scale_y, short rot)
        {
            bool rot_scale = (rot != 0 || scale_x != 1 || scale_y != 1);
            if (rot_scale)
            {
                // Cosine is read a quarter turn (0x4000 of the 0x10000 index range) ahead of sine.
                // Masking wraps negative and overflowing angles, so rot -1 reads index 0xFFFF for
                // sine and 0x3FFF for cosine.
                float sin = Math.SinTbl[rot & 0xffff];
                float cos = Math.SinTbl[(rot + 0x4000) & 0xffff];

                // Set then computes x' = cos·sx·x + sin·sy·y + tx and y' = -sin·sx·x + cos·sy·y +
                // ty.
                mat_[0, 0] = cos * scale_x;
                mat_[1, 0] = -sin * scale_x;
                mat_[0, 1] = sin * scale_y;
                mat_[1, 1] = cos * scale_y;
            }
            else
            {
                mat_[0, 0] = 1;
                mat_[1, 0] = 0;
                mat_[0, 1] = 0;
                mat_[1, 1] = 1;
            }
            mat_[0, 3] = x;
            mat_[1, 3] = y;

            return rot_scale;
        }

        /// <summary>
        /// Position, scale and angle overloads go through SetMatrix, and each call takes a fresh
        /// pooled DrawText.
        /// </summary>
        public static void Disp(string str, float x, float y, float scale_x = 1, float scale_y = 1, short rot = 0)
        {
            bool rot_scale = SetMatrix(x, y, scale_x, scale_y, rot);

            DrawText text = GetDrawObject();
            text.Set(str, ref mat_, rot_scale, ColorEx.White, Default);
            text.Disp();
        }
        public static void Disp(string str, float x, float y, ColorEx col, float scale_x = 1, float scale_y = 1, short rot = 0)
        {
            bool rot_scale = SetMatrix(x, y, scale_x, scale_y, rot);

            DrawText text = GetDrawObject();
            text.Set(str, ref mat_, rot_scale, col, Default);
            text.Disp();
        }
        public static void Disp(string str, float x, float y, Environment environment, float scale_x = 1, float scale_y = 1, short rot = 0)
        {
            bool rot_scale = SetMatrix(x, y, scale_x, scale_y, rot);

            DrawText text = GetDrawObject();
            text.Set(str, ref mat_, rot_scale, ColorEx.White, environment);
            text.Disp();
        }
        public static void Disp(string str, float x, float y, ColorEx col, Environment environment, float scale_x = 1, float scale_y = 1, short rot = 0)
        {
            bool rot_scale = SetMatrix(x, y, scale_x, scale_y, rot);

            DrawText text = GetDrawObject();
            text.Set(str, ref mat_, rot_scale, col, environment);
            text.Disp();
        }

        /// <summary>
        /// Matrix overloads always use the full transform path, even for an identity matrix.
        /// </summary>
        public static void Disp(string str, ref Matrix4x4 mat)
        {
            DrawText text = GetDrawObject();
            text.Set(str, ref mat, true, ColorEx.White, Default);
            text.Disp();
        }
        public static void Disp(string str, ref Matrix4x4 mat, ColorEx col)
        {
            DrawText text = GetDrawObject();
            text.Set(str, ref mat, true, col, Default);
            text.Disp();
        }
        public static void Disp(string str, ref Matrix4x4 mat, Environment environment)
        {
            DrawText text = GetDrawObject();
            text.Set(str, ref mat, true, ColorEx.White, environment);
            text.Disp();
        }
        public static void Disp(string str, ref Matrix4x4 mat, ColorEx col, Environment environment)
        {
            DrawText text = GetDrawObject();
            text.Set(str, ref mat, true, col, environment);
            text.Disp();
        }

        /// <summary>
        /// Reads and writes the default environment's font; assigning null selects Arial.
        /// </summary>
        public static Font Font
        {
            get { return Default.Font; }
            set { Default.Font = value; }
        }

        /// <summary>
        /// Must run before any Disp or Update, because Default and both pools are created here.
        /// </summary>
        public static void Init()
        {
            Default = new Environment(64, TextAlignment.Center);
            Default.Font = Resources.Load<Font>("Font/DFUDMaruGothicStdN-W4");
            // Subscribes to Unity's global font texture rebuild event.
            Font.textureRebuilt += DrawText.Rebuilt;

            draw_top_ = draw_use_ = new DrawText();
            //32個分用意しておく
            for (int i = 0; i < 32; ++i)
            {
                GetDrawObject();
            }
            // Rewinds the pool so the first Disp takes the head.
            draw_use_ = draw_top_;

            DrawText.Init();
        }
        /// <summary>
        /// Call once per frame before any Disp. DrawText.Update needs the old draw_use_, so it runs
        /// first.
        /// </summary>
        public static void Update()
        {
            DrawText.Update();
            draw_use_ = draw_top_;
        }
        /// <summary>
        /// Call after the frame's Disp calls so the UV refresh covers what was drawn.
        /// </summary>
        public static void UpdateAfter()
        {
            DrawText.UpdateAfter();
        }
    }
}
