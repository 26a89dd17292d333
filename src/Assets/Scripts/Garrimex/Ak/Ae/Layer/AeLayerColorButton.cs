using UnityEngine;

namespace Garrimex {
/// <summary>
/// ボタン表示のレイヤー
/// 色(倍率)で明るくしたりする。
/// </summary>
public class AeLayerColorButton : AeLayerAtlas {
	/// <summary>
	/// 通常時の色(倍率)
	/// </summary>
	protected ColorEx off_;
	/// <summary>
	/// 触っているときの色(倍率)
	/// </summary>
	protected ColorEx on_;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AeLayerColorButton(Atlas.Texture tex, ColorEx off, ColorEx on) : base(tex) {
		off_ = off;
		on_ = on;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		if (Tex == null) {
			SetPosNormal(ae, ref dat);
			return;
		}
		
		SetPosAtlas(ae, ref dat);

		ColorEx col = dat.Color;
		// Alpha is scaled by the player first, so the touch multiplier applies on top of it.
		col.a = (byte)(dat.Color.a * ae.Alpha);

		// The same quad that was just positioned decides the pressed colour.
		col *= Touch.CheckTapPush(ref pos_, 0) ? on_ : off_;

		Sprite.Disp(Tex, ref pos_, col, dat.Attr);
	}
}

}
