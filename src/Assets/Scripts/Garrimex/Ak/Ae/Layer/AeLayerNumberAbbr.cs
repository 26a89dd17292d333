/*
 * Wraps another AE layer so that setting Number writes it as text, through
 * GameCalc.NumUnitConversion, into the wrapped layer's String. String, Color, drawing, reset and
 * position all pass through to the wrapped layer, and its position is copied back after each draw
 * or update.
 */
namespace Garrimex {
/// <summary>
/// 数値を単位付き (K, M, G...) に省略して表示するレイヤー
/// 元のレイヤーを包んで、その文字列として表示する
/// </summary>
public class AeLayerNumberAbbr : AeLayer {
	protected AeLayer src_;
	protected long number_ = -1;

	public AeLayerNumberAbbr(AeLayer src) {
		src_ = src;
		Visible = src.Visible;
	}

	public override long Number {
		get { return number_; }
		set {
			number_ = value;
			src_.String = GameCalc.NumUnitConversion(value);
		}
	}

	public override string String {
		get { return src_.String; }
		set { src_.String = value; }
	}

	public override ColorEx Color {
		get { return src_.Color; }
		set { src_.Color = value; }
	}

	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		src_.Disp(ae, ref dat);
		pos_ = src_.Pos;
	}

	public override void Reset() {
		src_.Reset();
	}

	public override void UpdatePos(AePlayer ae, ref AePlayer.FrameData dat) {
		src_.UpdatePos(ae, ref dat);
		pos_ = src_.Pos;
	}
}
}
