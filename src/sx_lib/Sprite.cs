/*
 * Draws textured quads immediately from static calls. Each call takes a DrawSprite from a reusable
 * linked pool, fills in its corner positions, texture coordinates, tint, attribute and pass, and
 * then calls Disp on it. The Disp overloads differ only in how the quad is given: a centre with
 * the texture's own size, a centre with an explicit size, a Rect corner and extent, or four
 * explicit corners. Their optional UV corners and tint default to Position4.INIT and white. Init
 * must run before the first draw so the pool has a head, and Update rewinds the pool each frame so
 * the same nodes are reused.
 */
using UnityEngine;
using AtlasTexture = Garrimex.Atlas.Texture;

namespace Garrimex {
    public class Sprite {
        /// <summary>
        /// Uses the texture's pixel width and height as the quad size, centred on x and y.
        /// </summary>
        static public void Disp(Texture tex, float x, float y, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, tex.width, tex.height, ref Position4.INIT, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, float x, float y, float w, float h, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, w, h, ref Position4.INIT, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, Rect rect, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, rect, ref Position4.INIT, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, ref Position4 pos, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, ref pos, ref Position4.INIT, ColorEx.White, attr);
            p.Disp();
            return;
        }
        /// <summary>
        /// Keeps the texture's native pixel size but takes only the given uv region, so that part
        /// of the texture is stretched over the full size.
        /// </summary>
        static public void Disp(Texture tex, float x, float y, ref Position4 uv, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, tex.width, tex.height, ref uv, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, float x, float y, float w, float h, ref Position4 uv, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, w, h, ref uv, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, Rect rect, ref Position4 uv, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, rect, ref uv, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, ref Position4 pos, ref Position4 uv, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, ref pos, ref uv, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, float x, float y, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, tex.width, tex.height, ref Position4.INIT, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, float x, float y, float w, float h, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, w, h, ref Position4.INIT, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, Rect rect, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, rect, ref Position4.INIT, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, ref Position4 pos, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, ref pos, ref Position4.INIT, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, float x, float y, ref Position4 uv, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, tex.width, tex.height, ref uv, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, float x, float y, float w, float h, ref Position4 uv, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, w, h, ref uv, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, Rect rect, ref Position4 uv, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, rect, ref uv, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(Texture tex, ref Position4 pos, ref Position4 uv, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, ref pos, ref uv, col, attr);
            p.Disp();
            return;
        }
        /// <summary>
        /// For atlas textures the UVs come from the atlas entry, except in the overload that takes
        /// an explicit uv.
        /// </summary>
        static public void Disp(AtlasTexture tex, float x, float y, float w, float h, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, w, h, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(AtlasTexture tex, Rect rect, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, rect, ColorEx.White, attr);
            p.Disp();
            return;
        }
        static public void Disp(AtlasTexture tex, float x, float y, float w, float h, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, x, y, w, h, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(AtlasTexture tex, Rect rect, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, rect, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(AtlasTexture tex, ref Position4 pos, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, ref pos, col, attr);
            p.Disp();
            return;
        }
        static public void Disp(AtlasTexture tex, ref Position4 pos, ref Position4 uv, ColorEx col, Attribute attr = Attribute.NORMAL) {
            DrawSprite p = GetDrawObject();
            p.Set(tex, ref pos, ref uv, col, attr);
            p.Disp();
            return;
        }
        /// <summary>
        /// Creates the pool head, then calls GetDrawObject 32 times, each call appending a node, so
        /// 33 nodes exist before the first frame. use_ is then rewound to the head so the first
        /// draw uses the first node.
        /// </summary>
        static public void Init() {
            Sprite.top_ = Sprite.use_ = new DrawSprite();
            for (int i = 0; i < 32; ++i) {
                Sprite.GetDrawObject();
            }
            Sprite.use_ = Sprite.top_;
        }
        /// <summary>
        /// Rewinds the cursor so this frame's draws overwrite last frame's nodes. Nodes are never
        /// freed, so once a frame draws more than 32 sprites the pool grows to one more node than
        /// that count.
        /// </summary>
        static public void Update() {
            Sprite.use_ = Sprite.top_;
        }
        
        /// <summary>
        /// Pooled draw command for one quad; Link chains the pool nodes in allocation order.
        /// </summary>
        private class DrawSprite : DrawObject {
            public DrawSprite Link;
            /// <summary>
            /// Treats x and y as the centre. Corner 0 is (x-w/2, y-h/2), 1 is (x+w/2, y-h/2), 2 is
            /// (x+w/2, y+h/2) and 3 is (x-w/2, y+h/2). Example: x=100, y=50, w=40, h=20 gives
            /// X0=X3=80, X1=X2=120, Y0=Y1=40 and Y2=Y3=60.
            /// </summary>
            public void Set(Texture tex, float x, float y, float w, float h, ref Position4 uv, ColorEx col, Attribute attr) {
                this.Tex = tex;
                // A plain texture has no alpha texture, so tex_a_ is cleared and the pass stays at
                // Graphic.AddPass with no offset.
                this.tex_a_ = null;
                w *= 0.5f;
                h *= 0.5f;
                this.pos_.X0 = this.pos_.X3 = x - w;
                this.pos_.X1 = this.pos_.X2 = x + w;
                this.pos_.Y0 = this.pos_.Y1 = y - h;
                this.pos_.Y2 = this.pos_.Y3 = y + h;
                this.uv_ = uv;
                this.col_ = col;
                this.attr_ = attr;
                this.pass_ = Graphic.AddPass;
            }
            /// <summary>
            /// The Rect is used as a top-left corner plus a size: corners run from X to X+W and
            /// from Y to Y+H, in the same corner order as the centred form.
            /// </summary>
            public void Set(Texture tex, Rect rect, ref Position4 uv, ColorEx col, Attribute attr) {
                this.Tex = tex;
                this.tex_a_ = null;
                this.pos_.X0 = this.pos_.X3 = rect.X;
                this.pos_.X1 = this.pos_.X2 = rect.X + rect.W;
                this.pos_.Y0 = this.pos_.Y1 = rect.Y;
                this.pos_.Y2 = this.pos_.Y3 = rect.Y + rect.H;
                this.uv_ = uv;
                this.col_ = col;
                this.attr_ = attr;
                this.pass_ = Graphic.AddPass;
            }
            /// <summary>
            /// Copies the four given corners unchanged, so the quad need not be an axis-aligned
            /// rectangle.
            /// </summary>
            public void Set(Texture tex, ref Position4 pos, ref Position4 uv, ColorEx col, Attribute attr) {
                this.Tex = tex;
                this.tex_a_ = null;
                this.pos_ = pos;
                this.uv_ = uv;
                this.col_ = col;
                this.attr_ = attr;
                this.pass_ = Graphic.AddPass;
            }
            /// <summary>
            /// Shifts x and y from the centre to the box's top-left, then places the quad at the
            /// atlas entry's fractional sub-box X0..X1, Y0..Y1 inside it. Example: x=100 and w=40
            /// give a left edge of 80, and with tex.X0=0.25 and tex.X1=0.75 the quad spans 90 to
            /// 110.
            /// </summary>
            public void Set(AtlasTexture tex, float x, float y, float w, float h, ColorEx col, Attribute attr) {
                this.Tex = tex.Tex;
                this.tex_a_ = tex.TexA;
                x-=w*0.5f;
                y-=h*0.5f;
                this.pos_.X0 = this.pos_.X3 = x + w*tex.X0;
                this.pos_.X1 = this.pos_.X2 = x + w*tex.X1;
                this.pos_.Y0 = this.pos_.Y1 = y + h*tex.Y0;
                this.pos_.Y2 = this.pos_.Y3 = y + h*tex.Y1;
                this.uv_ = tex.Uv;
                this.col_ = col;
                this.attr_ = attr;
                this.pass_ = Graphic.AddPass;
                // When the atlas entry brings a separate alpha texture, the pass index is raised
                // by 4, so a different pass is chosen for the two-texture case.
                if (this.tex_a_ != null) {
                    this.pass_ += 4;
                }
            }
            /// <summary>
            /// Uses the same fractional placement, but the Rect's X and Y are already its top-left
            /// corner, so no centre shift is applied.
            /// </summary>
            public void Set(AtlasTexture tex, Rect rect, ColorEx col, Attribute attr) {
                this.Tex = tex.Tex;
                this.tex_a_ = tex.TexA;
                this.pos_.X0 = this.pos_.X3 = rect.X+rect.W*tex.X0;
                this.pos_.X1 = this.pos_.X2 = rect.X+rect.W*tex.X1;
                this.pos_.Y0 = this.pos_.Y1 = rect.Y + rect.H*tex.Y0;
                this.pos_.Y2 = this.pos_.Y3 = rect.Y + rect.H*tex.Y1;
                this.uv_ = tex.Uv;
                this.col_ = col;
                this.attr_ = attr;
                this.pass_ = Graphic.AddPass;
                if (this.tex_a_ != null) {
                    this.pass_ += 4;
                }
            }
            /// <summary>
            /// Explicit corners bypass the atlas fractions; only the atlas textures and UVs are
            /// taken from the entry.
            /// </summary>
            public void Set(AtlasTexture tex, ref Position4 pos, ColorEx col, Attribute attr) {
                this.Tex = tex.Tex;
                this.tex_a_ = tex.TexA;
                this.pos_ = pos;
                this.uv_ = tex.Uv;
                this.col_ = col;
                this.attr_ = attr;
                this.pass_ = Graphic.AddPass;
                if (this.tex_a_ != null) {
                    this.pass_ += 4;
                }
            }
            /// <summary>
            /// Both the corners and the UVs come from the caller, so the atlas entry supplies only
            /// its textures here.
            /// </summary>
            public void Set(AtlasTexture tex, ref Position4 pos, ref Position4 uv, ColorEx col, Attribute attr) {
                this.Tex = tex.Tex;
                this.tex_a_ = tex.TexA;
                this.pos_ = pos;
                this.uv_ = uv;
                this.col_ = col;
                this.attr_ = attr;
                this.pass_ = Graphic.AddPass;
                if (this.tex_a_ != null) {
                    this.pass_ += 4;
                }
            }
            /// <summary>
            /// Picks the material by attribute and hands it both textures and the pass. It then
            /// emits corners 0 to 3 with their matching UVs under one colour, using Unity's
            /// immediate-mode GL calls. The texture references are dropped straight after
            /// SetMaterial, so a pooled node keeps no reference to them until it is refilled.
            /// </summary>
            public override void Draw() {
                SetMaterial(Graphic.MatTable[(int)this.attr_], Tex, tex_a_, this.pass_);
                Tex = null;
                tex_a_ = null;
                GL.Color(this.col_);
                GL.TexCoord2(this.uv_.X0, this.uv_.Y0);
                GL.Vertex3(this.pos_.X0, this.pos_.Y0, 0);
                GL.TexCoord2(this.uv_.X1, this.uv_.Y1);
                GL.Vertex3(this.pos_.X1, this.pos_.Y1, 0);
                GL.TexCoord2(this.uv_.X2, this.uv_.Y2);
                GL.Vertex3(this.pos_.X2, this.pos_.Y2, 0);
                GL.TexCoord2(this.uv_.X3, this.uv_.Y3);
                GL.Vertex3(this.pos_.X3, this.pos_.Y3, 0);
            }
            
            private Position4 pos_;
            private Position4 uv_;
            private ColorEx col_;
            private Attribute attr_;
            /// <summary>
            /// Second texture from an atlas entry, null for plain textures; when it is set, 4 is
            /// added to pass_.
            /// </summary>
            private Texture2D tex_a_;
            /// <summary>
            /// Pass index given to SetMaterial: Graphic.AddPass, plus 4 when tex_a_ is set.
            /// </summary>
            private int pass_;
        }
        /// <summary>
        /// Returns the node at the cursor and advances the cursor. If the cursor is at the end of
        /// the list it first appends a new node, so the cursor always points to an existing node
        /// for the next call.
        /// </summary>
        static private DrawSprite GetDrawObject() {
            DrawSprite p = Sprite.use_;
            if (Sprite.use_.Link == null) {
                Sprite.use_.Link = new DrawSprite();
            }
            Sprite.use_ = Sprite.use_.Link;
            return p;
        }

        /// <summary>
        /// Head of the pool list, set once by Init.
        /// </summary>
        private static DrawSprite top_;
        /// <summary>
        /// Cursor to the next node to hand out; Init and Update reset it to top_.
        /// </summary>
        private static DrawSprite use_;
    }
}
