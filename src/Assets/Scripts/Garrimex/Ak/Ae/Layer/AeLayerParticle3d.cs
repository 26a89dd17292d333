/*
 * Emits, simulates and draws 3D particles as textured squares for an animation layer. Disp runs
 * DrawParticle.Set once per elapsed unscaled frame. Each Set ages, moves and recolors the live
 * particles in a ring buffer bounded by start_ and end_, then emits new ones along the path from
 * the previous emitter position to the current one. Draw walks the same buffer from newest to
 * oldest and writes one quad per particle through UnityEngine.GL. The atlas subclasses change only
 * which texture rectangle each quad uses, and the animated one also steps a per-particle frame
 * index after each Set.
 */
namespace Garrimex {
	internal class AeLayerParticle3d : AeLayer
	{
		protected class DrawParticle : DrawParticleBase {
			/// <summary>
			/// Size and rgb are recomputed each step as add + mul * progress, so the add fields
			/// hold the start values and the mul fields hold the change to the end value.
			/// </summary>
			protected struct Particle {
				public float	x, y, z;
				public float	size;
				public UnityEngine.Color	color;
				public float	alpha, fade_out, size_mul, size_add;
				public float	ax, ay, az;
				public float	life, liferate;
				public float	color_r_add, color_r_mul;
				public float	color_g_add, color_g_mul;
				public float	color_b_add, color_b_mul;
				public int	anime_no, anime_frame;
				/// <summary>
				/// Particles whose life has gone negative draw nothing, so dead entries still in
				/// the buffer are harmless; the quad extends size on each side of the offset
				/// center.
				/// </summary>
				public void Draw(float aex, float aey) {
					if( life >= 0.0f ) {
						UnityEngine.GL.Color( color );
						float px = x + aex;
						float py = y + aey;
						UnityEngine.GL.TexCoord2( 0, 0 );
						UnityEngine.GL.Vertex3( px-size, py-size, z );
						UnityEngine.GL.TexCoord2( 1, 0 );
						UnityEngine.GL.Vertex3( px+size, py-size, z );
						UnityEngine.GL.TexCoord2( 1, 1 );
						UnityEngine.GL.Vertex3( px+size, py+size, z );
						UnityEngine.GL.TexCoord2( 0, 1 );
						UnityEngine.GL.Vertex3( px-size, py+size, z );
					}
				}
				/// <summary>
				/// tex.X0 to Y1 select a sub-rectangle of the 2*size square, and the four Uv
				/// corners pair with the quad corners in the same order as the plain overload.
				/// </summary>
				public void Draw( float aex, float aey, Atlas.Texture tex ) {
					if( life >= 0.0f ) {
						UnityEngine.GL.Color( color );
						float x0 = x + aex - size;
						float y0 = y + aey - size;
						float size2 = size + size;
						float x1 = x0 + size2 * tex.X0;
						float x2 = x0 + size2 * tex.X1;
						float y1 = y0 + size2 * tex.Y0;
						float y2 = y0 + size2 * tex.Y1;
						UnityEngine.GL.TexCoord2( tex.Uv.X0, tex.Uv.Y0 );
						UnityEngine.GL.Vertex3( x1, y1, z );
						UnityEngine.GL.TexCoord2( tex.Uv.X1, tex.Uv.Y1 );
						UnityEngine.GL.Vertex3( x2, y1, z );
						UnityEngine.GL.TexCoord2( tex.Uv.X2, tex.Uv.Y2 );
						UnityEngine.GL.Vertex3( x2, y2, z );
						UnityEngine.GL.TexCoord2( tex.Uv.X3, tex.Uv.Y3 );
						UnityEngine.GL.Vertex3( x1, y2, z );
					}
				}
			}
			protected Particle[]	list_;
			/// <summary>
			/// Emitter position from the previous Set, used to spread new particles between the old
			/// and new positions.
			/// </summary>
			protected float		bfo_x_, bfo_y_, bfo_z_;
			protected UnityEngine.Vector3 gravity_;
			protected float	fade_rate_, fade_rate_r_;
			public DrawParticle( int buf_size, UnityEngine.Texture tex, UnityEngine.Vector3 gravity, float fade_rate ) : base(buf_size, tex) {
				list_ = new Particle[buf_size];
				gravity_ = gravity;
				fade_rate_ = fade_rate;
				// Reciprocal kept so Set can work out when fading out must begin.
				fade_rate_r_ = 1.0f/fade_rate;
			}
			public virtual void Set( AePlayer ae, ref AePlayer.FrameData dat ) {
				// Layer opacity in 0 to 1, multiplied into each particle's own fade alpha.
				float alpha = dat.Color.a * (1.0f/255) * ae.Alpha;
				if( start_ != end_ ) {
					int i = end_;
					do {
						// Walks from newest to oldest, with masking by and_ wrapping the index
						// around the buffer.
						i = (i-1)&and_;
						list_[i].life -= list_[i].liferate;
						float prog = 1.0f - list_[i].life;
						list_[i].x += list_[i].ax; list_[i].y += list_[i].ay; list_[i].z += list_[i].az;
						list_[i].ax += gravity_.x; list_[i].ay += gravity_.y; list_[i].az += gravity_.z;
						list_[i].size = list_[i].size_add + list_[i].size_mul * prog;
						list_[i].color.r = list_[i].color_r_add + list_[i].color_r_mul * prog;
						list_[i].color.g = list_[i].color_g_add + list_[i].color_g_mul * prog;
						list_[i].color.b = list_[i].color_b_add + list_[i].color_b_mul * prog;
						// Alpha fades in until progress reaches fade_out, then fades out, moving
						// by fade_rate_ per step and clamped to 0 to 1.
						if( prog >= list_[i].fade_out ) {
							if( list_[i].alpha > 0 ) {
								list_[i].alpha -= fade_rate_;
								if( list_[i].alpha < 0 ) list_[i].alpha = 0;
								list_[i].color.a = alpha * list_[i].alpha;
							}
							else {
								list_[i].color.a = 0;
							}
						}
						else {
							if( list_[i].alpha < 1 ) {
								list_[i].alpha += fade_rate_;
								if( list_[i].alpha > 1 ) list_[i].alpha = 1;
								list_[i].color.a = alpha * list_[i].alpha;
							}
							else {
								list_[i].color.a = alpha;
							}
						}
					} while( i != start_ );
					// Only the contiguous run of dead particles at the oldest end is released.
					while( list_[start_].life < 0 ) {
						start_ = (start_+1)&and_;
						if( start_ == end_ ) {
							break;
						}
					}
				}
				// Mirrors the emitter position when the player is flipped.
				float pos_x = (ae.Flip & Flip.H) == 0 ? dat.XZ : -dat.XZ;
				float pos_y = (ae.Flip & Flip.V) == 0 ? dat.XW : -dat.XW;
				float pos_z = dat.YX;
				// Each emission adds dat.XX to rate_, and emission continues while rate_ is below
				// 1. Starting from rate_ 0, an XX of 0.25 emits four particles at rates 0, 0.25,
				// 0.5 and 0.75 in one step. An XX of 2 emits one particle and leaves rate_ at 1,
				// so the next step emits none and brings rate_ back to 0.
				if( dat.XX > 0.0f ) {
					while( rate_ < 1.0f ) {
						float rot_x = UnityEngine.Random.Range( -1f, 1f );
						// rot_x in -1 to 1 gives the z component and, through Math.Cos, scales the
						// x/y components set by the random rot_y. That direction scales the spawn
						// offset by dat.YY, YZ and YW, and the start velocity by dat.WX.
						float size_y = Math.Cos((short)(rot_x * 16384));
						short rot_y = (short)UnityEngine.Random.Range( 0, 65536 );
						float size_x = Math.Cos(rot_y) * size_y;
						float size_z = Math.Sin(rot_y) * size_y;
						list_[end_].x = (pos_x-bfo_x_) * rate_ + bfo_x_ + size_x*dat.YY;
						list_[end_].y = (pos_y-bfo_y_) * rate_ + bfo_y_ + size_z*dat.YZ;
						list_[end_].z = (pos_z-bfo_z_) * rate_ + bfo_z_ + rot_x*dat.YW;
						// Size is jittered by up to plus or minus dat.WW, and over its life it
						// moves from WY*r toward (WY+WZ)*r.
						float size_rand = UnityEngine.Random.Range( 1 - dat.WW, 1 + dat.WW );
						list_[end_].size = list_[end_].size_add = size_rand * dat.WY; list_[end_].size_mul = size_rand * dat.WZ;
						list_[end_].ax = size_x * dat.WX;
						list_[end_].ay = size_z * dat.WX;
						list_[end_].az = rot_x * dat.WX;
						list_[end_].life = 1;
						list_[end_].liferate = dat.XY;
						list_[end_].color.r = dat.Color.r * (1.0f/255); list_[end_].color.g = dat.Color.g * (1.0f/255); list_[end_].color.b = dat.Color.b * (1.0f/255); list_[end_].color.a = 0;
						list_[end_].alpha = 0;
						// Fading starts when the remaining life equals the steps alpha needs to
						// fall from 1 to 0. For example, an XY of 0.01 with a fade_rate of 0.1
						// gives a fade_out of 0.9, which leaves ten steps of 0.1.
						list_[end_].fade_out = 1 - dat.XY * fade_rate_r_;
						list_[end_].color_r_add = list_[end_].color.r; list_[end_].color_g_add = list_[end_].color.g; list_[end_].color_b_add = list_[end_].color.b;
						// Stores the change from Color to Color2, so rgb moves linearly from one
						// to the other as progress goes from 0 to 1.
						list_[end_].color_r_mul = dat.Color2.r * (1.0f/255) - list_[end_].color.r; list_[end_].color_g_mul = dat.Color2.g * (1.0f/255) - list_[end_].color.g; list_[end_].color_b_mul = dat.Color2.b * (1.0f/255) - list_[end_].color.b;
						list_[end_].anime_no = list_[end_].anime_frame = 0;
						rate_ += dat.XX;
						end_ = (end_+1)&and_;
					}
					// Carries the leftover fraction into the next step.
					rate_ -= 1;
				}
				bfo_x_ = pos_x; bfo_y_ = pos_y; bfo_z_ = pos_z;
			}
			/// <summary>
			/// An empty buffer draws nothing. Otherwise the material is set once and every entry is
			/// drawn from newest to oldest.
			/// </summary>
			public override void Draw() {
				if( end_ != start_ ) {
					SetMaterial( Graphic.MatTable[(int)attr_], tex_, 3 );
					int i = end_;
					do {
						i = (i-1)&and_;
						list_[i].Draw(aex_, aey_);
					} while( i != start_ );
				}
			}
		}
		private class DrawParticleAtlas : DrawParticle {
			protected Atlas			atlas_;
			protected int	tex_no_;
			/// <summary>
			/// The base texture comes from atlas entry tex_no, and each particle is drawn with that
			/// entry's rectangle and UVs.
			/// </summary>
			public DrawParticleAtlas( int buf_size, Atlas atlas, int tex_no, UnityEngine.Vector3 gravity, float fade_rate ) : base(buf_size, atlas[tex_no].Tex, gravity, fade_rate) {
				atlas_ = atlas;
				tex_no_ = tex_no;
			}
			public override void Draw() {
				if( end_ != start_ ) {
					SetMaterial( Graphic.MatTable[(int)attr_], tex_, 3 );
					int i = end_;
					do {
						i = (i-1)&and_;
						list_[i].Draw(aex_, aey_, atlas_[tex_no_]);
					} while( i != start_ );
				}
			}
		}
		/// <summary>
		/// Cycles each particle through anime_size atlas entries starting at tex_no, holding each
		/// entry for anime_frame steps. With 4 and 3, entries tex_no to tex_no+3 each show for
		/// three Set calls.
		/// </summary>
		private class DrawParticleAtlasAnime : DrawParticleAtlas {
			private int	anime_size_;
			private int	anime_frame_;
			public DrawParticleAtlasAnime( int buf_size, Atlas atlas, int tex_no, int anime_size, int anime_frame, UnityEngine.Vector3 gravity, float fade_rate ) : base(buf_size, atlas, tex_no, gravity, fade_rate) {
				anime_size_ = anime_size;
				anime_frame_ = anime_frame;
			}
			/// <summary>
			/// Runs after the base step, so a particle emitted in this call has already advanced to
			/// frame 1.
			/// </summary>
			public override void Set( AePlayer ae, ref AePlayer.FrameData dat ) {
				base.Set( ae, ref dat );
				if( end_ != start_ ) {
					int i = end_;
					do {
						i = (i-1)&and_;
						list_[i].anime_frame++;
						if( list_[i].anime_frame >= anime_frame_ ) {
							list_[i].anime_frame = 0;
							list_[i].anime_no++;
							if( list_[i].anime_no >= anime_size_ ) list_[i].anime_no = 0;
						}
					} while( i != start_ );
				}
			}
			public override void Draw() {
				if( end_ != start_ ) {
					SetMaterial( Graphic.MatTable[(int)attr_], tex_, 3 );
					int i = end_;
					do {
						i = (i-1)&and_;
						list_[i].Draw(aex_, aey_, atlas_[tex_no_ + list_[i].anime_no]);
					} while( i != start_ );
				}
			}
		}
		protected DrawParticle	draw_;
		public AeLayerParticle3d( int buf_size, int tex_no, UnityEngine.Vector3 gravity, float fade_rate ) {
			draw_ = new DrawParticle( buf_size, AeParticleData.Tex[tex_no], gravity, fade_rate );
		}
		public AeLayerParticle3d( int buf_size, Atlas atlas, int tex_no, int anime_size, int anime_frame, UnityEngine.Vector3 gravity, float fade_rate ) {
			// A single-entry animation uses the static atlas drawer.
			if( anime_size >= 2 ) {
				draw_ = new DrawParticleAtlasAnime( buf_size, atlas, tex_no, anime_size, anime_frame, gravity, fade_rate );
			}
			else {
				draw_ = new DrawParticleAtlas( buf_size, atlas, tex_no, gravity, fade_rate );
			}
		}
		public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
			// Runs one simulation step per unscaled elapsed frame. When that count is zero, no
			// step runs and the particles are only redrawn.
			for( int i = Sys.UnscaledDeltaFrame; i > 0; --i ) {
				draw_.Set( ae, ref dat );
			}
			draw_.Set(ae.X, ae.Y, dat.Attr);
			draw_.Disp();
		}
		public override void Reset() {
			draw_.Reset();
		}
	}
}
