/*
 * Draws one Unity texture as a sprite for an animation layer, tinted by the frame color with alpha
 * scaled by the player alpha.
 */
namespace Garrimex {
	using UnityEngine;
	public class AeLayerTexture : AeLayer
	{
		public Texture Tex;
		public AeLayerTexture( Texture tex = null ) {
			Tex = tex;
		}
		public override Texture UnityTexture {
			get {
				return Tex;
			}
			set {
				Tex = value;
			}
		}
		public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
			// The position is updated before the null check, so a layer without a texture still
			// tracks its place.
			SetPosNormal(ae, ref dat);
			if( Tex == null ) return;
			ColorEx color = new ColorEx(dat.Color.r, dat.Color.g, dat.Color.b, (byte)(dat.Color.a * ae.Alpha));
			Sprite.Disp(Tex, ref pos_, color, dat.Attr);
		}
	}
}
