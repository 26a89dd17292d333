/*
 * Layer drawn by an AePlayer: each frame Disp or UpdatePos turns the frame's origin and axis
 * vectors into a four-corner quad in pos_, and the touch properties test that quad through Touch.
 * Content properties default to empty values with setters that discard input, so subclasses
 * override only what they hold, and implicit conversions wrap textures in texture layers.
 * AeLayerAe places a nested player at the quad's middle.
 */
namespace Garrimex {
	public class AeLayer {
		public AeLayer.PreDispFunc PreDisp;
		public bool Visible = true;

		public AeLayer() {
		}

		public bool Tap {
			get {
				// Each touch query passes pos_ by ref with index 0.
				return Touch.CheckTap(ref pos_, 0);
			}
		}
		
		public bool Push {
			get {
				return Touch.CheckPush(ref pos_, 0);
			}
		}

		public bool Edge {
			get {
				return Touch.CheckEdge(ref pos_, 0);
			}
		}

		public bool LongTap {
			get {
				return Touch.CheckLongTap(ref pos_, 0);
			}
		}

		public bool Flick {
			get {
				return Touch.CheckFlick(ref pos_, 0);
			}
		}

		public bool Drag {
			get {
				return Touch.CheckDrag(ref pos_, 0);
			}
		}

		public float X {
			get {
				return pos_.X0;
			}
		}

		public float Y {
			get {
				return pos_.Y0;
			}
		}

		public Position4 Pos {
			get {
				return pos_;
			}
		}

		public bool CheckHit(float x, float y) {
			return pos_.CheckHit(x, y);
		}

		public virtual Atlas.Texture Texture {
			get {
				return null;
			}

			set {
			}
		}

		public virtual UnityEngine.Texture UnityTexture {
			get {
				return null;
			}

			set {
			}
		}

		public virtual string String {
			get {
				return string.Empty;
			}

			set {
			}
		}

		public virtual long Number {
			get {
				return 0;
			}

			set {
			}
		}

		public virtual double Decimal {
			get {
				return 0;
			}

			set {
			}
		}

		public virtual ColorEx Color {
			get {
				return ColorEx.White;
			}

			set {
			}
		}

		public virtual Text.Environment Environment {
			get {
				return null;
			}

			set {
			}
		}

		public virtual AePlayer AePlayer {
			get {
				return null;
			}

			set {
			}
		}

		public virtual EventFunc Event {
			get {
				return null;
			}

			set {
			}
		}

		public virtual bool ZTest {
			get {
				return false;
			}

			set {
			}
		}

		public static implicit operator AeLayer(Atlas.Texture tex) {
			return new AeLayerAtlas(tex);
		}

		public static implicit operator AeLayer(UnityEngine.Texture tex) {
			return new AeLayerTexture(tex);
		}

		public static implicit operator AeLayer(TextureHolder tex) {
			return new AeLayerTexture(tex);
		}

		public virtual void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
			SetPosNormal(ae, ref dat);
		}

		public virtual void Reset() {
		}

		public virtual void UpdatePos(AePlayer ae, ref AePlayer.FrameData dat) {
			SetPosNormal(ae, ref dat);
		}

		protected void SetPosNormal(AePlayer ae, ref AePlayer.FrameData dat) {
			// Corners are origin, origin plus X axis, plus both axes, then plus Y axis; H negates
			// x parts and V negates y parts. E.g. origin (10,20), X axis (100,0), Y axis (0,50) at
			// player (0,0) gives (10,20),(110,20),(110,70),(10,70), and with H the x values become
			// -10,-110,-110,-10. Any other Flip value leaves pos_ unchanged.
			switch(ae.Flip) {
				case Flip.NORMAL:
					float x0 = dat.WX + ae.X;
					float y0 = dat.WY + ae.Y;
					pos_ = new Position4(x0, y0, dat.XX + x0, dat.XY + y0, dat.XX + dat.YX + x0, dat.XY + dat.YY + y0, dat.YX + x0, dat.YY + y0);
					break;
				case Flip.H:
					float x1 = -dat.WX + ae.X;
					float y1 = dat.WY + ae.Y;
					pos_ = new Position4(x1, y1, -dat.XX + x1, dat.XY + y1, -dat.XX - dat.YX + x1, dat.XY + dat.YY + y1, -dat.YX + x1, dat.YY + y1);
					break;
				case Flip.V:
					float x2 = dat.WX + ae.X;
					float y2 = -dat.WY + ae.Y;
					pos_ = new Position4(x2, y2, dat.XX + x2, -dat.XY + y2, dat.XX + dat.YX + x2, -dat.XY - dat.YY + y2, dat.YX + x2, -dat.YY + y2);
					break;
				case Flip.HV:
					float x3 = -dat.WX + ae.X;
					float y3 = -dat.WY + ae.Y;
					pos_ = new Position4(x3, y3, -dat.XX + x3, -dat.XY + y3, -dat.XX - dat.YX + x3, -dat.XY - dat.YY + y3, -dat.YX + x3, -dat.YY + y3);
					break;
			}
		}

		protected Position4 pos_ = new Position4(1080f, 0f, 1f, 0f);

		public delegate void EventFunc();
		public delegate void PreDispFunc(AePlayer ae, ref AePlayer.FrameData dat);
	}

	public class AeLayerAe : AeLayer {
		public AePlayer Ae;

		public AeLayerAe(AePlayer ae) {
			Ae = ae;
		}

		public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
			SetPosNormal(ae, ref dat);
			if(Ae == null) return;
			// Midpoint of the first edge in X and of the left edge in Y, which is the quad's
			// centre when it is not rotated.
			Ae.X = pos_.X0 + (pos_.X1 - pos_.X0) * 0.5f;
			Ae.Y = pos_.Y0 + (pos_.Y3 - pos_.Y0) * 0.5f;
			// 0.003921569 is 1/255, so frame alpha 255 with a parent alpha of 1 gives 1.
			Ae.Alpha = dat.Color.a * ae.Alpha * 0.003921569f;
			Ae.Disp();
		}

		public override AePlayer AePlayer {
			get {
				return Ae;
			}
			set {
				Ae = value;
			}
		}
	}
}
