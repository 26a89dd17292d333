/*
 * Wraps another AE layer and draws only the leading part of its picture, for gauges. Position and
 * texture come from the wrapped layer. Each Disp cuts both the quad and the UV at Rate, clamped to
 * 0 to 1, then draws with the frame colour scaled by the player's alpha.
 */
using UnityEngine;
using Garrimex;

namespace Util
{
	/// <summary>
	/// ゲージ表示のレイヤー
	/// 元のレイヤーを包んで、その画像を Rate (0～1) の幅だけ左から表示する
	/// </summary>
	public class AeLayerGauge : AeLayer
	{
		protected AeLayer src_;

		/// <summary>
		/// 表示する割合 (0～1)
		/// </summary>
		public float Rate;

		public AeLayerGauge( AeLayer src )
		{
			src_ = src;
			Visible = src.Visible;
		}

		public override Atlas.Texture Texture {
			get { return src_.Texture; }
			set { src_.Texture = value; }
		}

		/// <summary>
		/// 表示
		/// </summary>
		public override void Disp( AePlayer ae, ref AePlayer.FrameData dat )
		{
			src_.UpdatePos( ae, ref dat );
			pos_ = src_.Pos;

			Atlas.Texture tex = src_.Texture;
			float rate = Mathf.Clamp01( Rate );
			// When nothing is drawn, pos_ has still been updated above, so the layer's position
			// stays current.
			if( tex == null || rate <= 0.0f ) return;

			// 0-1 / 3-2 の辺を割合で切る
			Position4 pos = pos_;
			// For example, X0 = 0, X1 = 100 and rate 0.25 give X1 = 25. The UV is cut by the same
			// rate, so the picture is cropped rather than squashed.
			pos.X1 = pos.X0 + ( pos.X1 - pos.X0 ) * rate;
			pos.Y1 = pos.Y0 + ( pos.Y1 - pos.Y0 ) * rate;
			pos.X2 = pos.X3 + ( pos.X2 - pos.X3 ) * rate;
			pos.Y2 = pos.Y3 + ( pos.Y2 - pos.Y3 ) * rate;

			Position4 uv = tex.Uv;
			uv.X1 = uv.X0 + ( uv.X1 - uv.X0 ) * rate;
			uv.Y1 = uv.Y0 + ( uv.Y1 - uv.Y0 ) * rate;
			uv.X2 = uv.X3 + ( uv.X2 - uv.X3 ) * rate;
			uv.Y2 = uv.Y3 + ( uv.Y2 - uv.Y3 ) * rate;

			// Only alpha is scaled: a frame alpha of 200 with ae.Alpha 0.5 draws at 100.
			var col = new ColorEx( dat.Color.r, dat.Color.g, dat.Color.b, (byte)( dat.Color.a * ae.Alpha ) );

			Sprite.Disp( tex, ref pos, ref uv, col, dat.Attr );
		}

		public override void UpdatePos( AePlayer ae, ref AePlayer.FrameData dat )
		{
			src_.UpdatePos( ae, ref dat );
			pos_ = src_.Pos;
		}

		public override void Reset()
		{
			src_.Reset();
		}
	}
}
