using System;

namespace Garrimex{

/// <summary>
/// 任意の処理を呼ぶレイヤー
/// </summary>
public class AeLayerEvent : AeLayer {
	/// <summary>
	/// 処理関数
	/// </summary>
	public AeLayer.EventFunc Func;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AeLayerEvent() : base() {
	}

	/// <summary>
	/// 表示
	/// </summary>
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		// This layer draws nothing; each display call only runs Func, if it is set.
		if (Func != null) Func();
	}

	/// <summary>
	/// 任意の処理を呼ぶ場合に設定する関数
	/// </summary>
	public override EventFunc Event { get { return Func; } set { Func = value; } }
}

}
