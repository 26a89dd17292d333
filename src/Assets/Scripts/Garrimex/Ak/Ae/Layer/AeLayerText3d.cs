/*
 * Draws layer text through a transform matrix built from the frame data, with optional depth
 * testing. Columns 0 and 1 come from dat.X* and dat.Y*, the translation adds the player position
 * to dat.WX and WY, and the remaining entries stay identity.
 */
namespace Garrimex {
	using UnityEngine;
	public class AeLayerText3d : AeLayerText
	{
		protected Matrix4x4	mat_ = Matrix4x4.identity;
		protected bool ztest_ = true;
		public AeLayerText3d( string str, Text.Environment env, ColorEx col ) : base(str, env, col) {
		}
		public override bool ZTest {
			get { return ztest_; }
			set { ztest_ = value; }
		}
		public override void Disp( AePlayer ae, ref AePlayer.FrameData dat ) {
			ColorEx color = Col * dat.Color;
			color.a = (byte)(color.a * ae.Alpha);
			mat_[0,0] = dat.XX; mat_[0,1] = dat.YX;        mat_[0,3] = dat.WX + ae.X;
			mat_[1,0] = dat.XY; mat_[1,1] = dat.YY;        mat_[1,3] = dat.WY + ae.Y;
			mat_[2,0] = dat.XZ; mat_[2,1] = dat.YZ;        mat_[2,3] = dat.WZ;
			Env.PivotX = dat.XW; Env.PivotY = dat.YW;
			int pass = Graphic.AddPass;
			// The pass is switched for this draw only and restored afterwards, so later drawing
			// keeps its own pass.
			Graphic.AddPass = ztest_ ? 3 : 0;
			Text.Disp( Str, ref mat_, color, Env );
			Graphic.AddPass = pass;
		}
	}
}
