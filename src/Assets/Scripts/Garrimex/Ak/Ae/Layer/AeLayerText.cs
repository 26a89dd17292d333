/*
 * Displays a string as an animation layer, either set directly or generated from a whole or
 * decimal number. Disp draws it each frame, taking color, offset and pivot from the frame data.
 */
namespace Garrimex {
	public class AeLayerText : AeLayer
	{
		public string Str;
		public ColorEx Col;
		public Text.Environment	Env;
		protected long		number_ = long.MaxValue;
		protected double	decimal_ = double.MaxValue;
		protected bool		reset_ = true;
		public AeLayerText( string str, Text.Environment env, ColorEx col ) {
			Str = str;
			Col = col;
			Env = env;
		}
		public override string String {
			get { return Str; }
			set { Str = value; reset_ = true; }
		}
		public override long Number {
			get { return number_; }
			set {
				// The string is regenerated only when the value changes or reset_ is raised.
				// Setting 5 twice converts once, but setting a string and then 5 again converts
				// again.
				if( number_ != value || reset_ ) {
					reset_ = false;
					number_ = value;
					Str = number_.ToString();
				}
			}
		}
		public override double Decimal {
			get { return decimal_; }
			set {
				if( decimal_ != value || reset_ ) {
					reset_ = false;
					decimal_ = value;
					Str = decimal_.ToString();
				}
			}
		}
		public override ColorEx Color {
			get { return Col; }
			set { Col = value; }
		}
		public override Text.Environment Environment {
			get { return Env; }
			set { Env = value; }
		}
		public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
			ColorEx color = Col * dat.Color;
			color.a = (byte)(color.a * ae.Alpha);
			pos_.X0 = ae.X + dat.XX; pos_.Y0 = ae.Y + dat.XY;
			Env.PivotX = dat.YX; Env.PivotY = dat.YY;
			Text.Disp(Str, pos_.X0, pos_.Y0, color, Env, dat.XZ, dat.XW, (short)dat.Color2.v);
		}
	}
}
