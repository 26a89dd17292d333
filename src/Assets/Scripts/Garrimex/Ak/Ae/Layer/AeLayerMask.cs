using UnityEngine;

namespace Garrimex {
/// <summary>
/// マスク・壁紙表示
/// </summary>
public class AeLayerMask : AeLayerAtlas {
	/// <summary>
	/// マスク処理
	/// </summary>
	protected Mask mask_ = new Mask();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AeLayerMask(Atlas.Texture tex = null) : base() {
		Tex = tex;
		// The mask begins in PreDisp and ends in Disp, so masking is active between those two
		// calls.
		PreDisp = MaskStart;
	}

	/// <summary>
	/// 表示の直前に呼ばれる
	/// </summary>
	public void MaskStart(AePlayer ae, ref AePlayer.FrameData dat) {
		if (Tex == null) {
			SetPosNormal(ae, ref dat);
			return;
		}
		
		SetPosAtlas(ae, ref dat);

		// マスク開始
		mask_.Start();
		
		// The mask is cleared before the texture quad is drawn into it.
		mask_.Clear(1.0f);
		mask_.Disp(Tex, ref pos_, false);
	}

	/// <summary>
	/// 表示
	/// </summary>
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		// マスク終了
		mask_.End();
	}
}

}
