/*
 * Swaps to TexTap while the quad's area is touched.
 */
using UnityEngine;

namespace Garrimex {
/// <summary>
/// ボタン表示のレイヤー
/// 触っているときは明るい色になる
/// </summary>
public class AeLayerButton : AeLayerAtlas {
	/// <summary>
	/// 表示画像
	/// </summary>
	public Atlas.Texture TexTap;

	/// <summary>
	/// アニメを初期化
	/// </summary>
	public AeLayerButton(Atlas.Texture tex, Atlas.Texture textap) : base(tex) {
		TexTap = textap;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		// Both textures are required; otherwise only the position is updated.
		if (Tex == null || TexTap == null) {
			SetPosNormal(ae, ref dat);
			return;
		}
		
		SetPosAtlas(ae, ref dat);
		
		var col = new ColorEx(dat.Color.r, dat.Color.g, dat.Color.b, (byte)(dat.Color.a * ae.Alpha));
		// The hit test uses the pos_ that SetPosAtlas has just computed, so it must come after
		// that call.
		Atlas.Texture tex = Touch.CheckTapPush(ref pos_, 0) ? TexTap : Tex;

		Sprite.Disp(tex, ref pos_, col, dat.Attr);
	}
}

}
