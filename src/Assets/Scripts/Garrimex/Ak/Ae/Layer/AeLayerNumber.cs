/*
 * Draws a number as a row of atlas glyphs. The Number and Decimal setters turn the value into
 * img_, a list of atlas offsets stored least significant first. Offsets 0–9 are digits, 10 is the
 * decimal point and 11 is the minus sign, and count_ holds the number of entries. Both setters
 * rebuild only when the value changes. Disp draws each entry from atlas_[id0_ + offset] and steps
 * the position by XX/XY between glyphs.
 */
using UnityEngine;
using System;

namespace Garrimex {
/// <summary>
/// 数字表示のレイヤー
/// </summary>
public class AeLayerNumber : AeLayerAtlas {
	/// <summary>
	/// 画像アトラスのポインタ
	/// </summary>
	protected Atlas atlas_;
	/// <summary>
	/// アトラスのID
	/// </summary>
	protected int id0_;
	/// <summary>
	/// 小数点を表示するかどうか
	/// </summary>
	protected bool dot_;
	/// <summary>
	/// 桁数
	/// </summary>
	protected int digit_;
	/// <summary>
	/// 右詰めにするかどうか
	/// </summary>
	protected bool right_;
	/// <summary>
	/// 小数データ
	/// </summary>
	protected double decimal_;
	/// <summary>
	/// 整数データ
	/// </summary>
	protected long number_ = -1;
	/// <summary>
	/// 表示する画像リスト
	/// </summary>
	protected byte[] img_ = new byte[32];
	/// <summary>
	/// 表示する画像リストのカウンタ
	/// </summary>
	protected int count_ = 1;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AeLayerNumber(Atlas atlas, int id0, bool right = false, int digit = 0) : base() {
		SetAtlas(atlas, id0);
		right_ = right;
		digit_ = digit;
		// number_ starts at -1, so this assignment passes the change check and fills img_ with a
		// single 0.
		Number = 0;
	}

	/// <summary>
	/// アトラスを設定する
	/// </summary>
	public void SetAtlas(Atlas atlas, int id0) {
		atlas_ = atlas;
		id0_ = id0;
	}

	/// <summary>
	/// SetNumberで数値を取得・設定する
	/// </summary>
	public override long Number {
		get { return number_; }
		set {
			if (number_ != value) {
				number_ = value;
				long num = number_;
				count_ = 0;
				
				// マイナス符号チェック
				bool minus = false;
				// The minus glyph is added after all digits, so it ends up as the most significant
				// entry.
				if (num < 0) {
					num = -num;
					minus = true;
				}
				
				// With digit_ > 0 exactly digit_ digits are stored: zeros pad the front and higher
				// digits are dropped, so 5 with digit_=3 gives 5,0,0. With digit_ = 0 digits stop
				// at the last non-zero one, so 120 gives 0,2,1.
				int dig = 1;
				while (true) {
					// 10で割った余りを求める
					byte img = (byte)(num % 10);
					num /= 10;
					img_[count_++] = img;
					
					// 桁数チェック
					if (digit_ > 0) {
						// 指定桁数の場合
						if (digit_ == dig) break;
					} else {
						// 自動桁数の場合
						if (num == 0) break;
					}
					dig++;
				}
				
				// マイナス符号を追加
				if (minus) {
					// 11 is the offset of the minus glyph.
					img_[count_++] = 11;
				}
			}
		}
	}

	/// <summary>
	/// SetDecimalで数値を取得・設定する
	/// 小数点付きの場合
	/// </summary>
	public override double Decimal {
		get { return decimal_; }
		set {
			if (decimal_ != value) {
				decimal_ = value;
				double num = decimal_;
				count_ = 0;
				
				// マイナス符号チェック
				bool minus = false;
				if (num < 0) {
					num = -num;
					minus = true;
				}
				
				// 小数部分
				long dec = (long)(num * 1000);
				bool dot = false;
				for (int dig = 3; dig > 0; --dig) {
					// 10で割った余りを求める
					byte img = (byte)(dec % 10);
					dec /= 10;
					
					if (!dot) {
						// 末尾が0の場合は小数点扱いしない
						if (img == 0) continue;
						
						// 小数点あり
						dot = true;
					}
					
					img_[count_++] = img;
				}
				
				// 小数点画像を追加
				if (dot) {
					img_[count_++] = 10;
				}

				// The integer part follows the same digit-count rules as Number.
				int dig_ = 1;
				while (true) {
					// 10で割った余りを求める
					byte img = (byte)(dec % 10);
					dec /= 10;
					img_[count_++] = img;
					
					// 桁数チェック
					if (digit_ > 0) {
						// 指定桁数の場合
						if (digit_ == dig_) break;
					} else {
						// 自動桁数の場合
						if (dec == 0) break;
					}
					dig_++;
				}
				
				// マイナス符号を追加
				if (minus) {
					img_[count_++] = 11;
				}
			}
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	public override void Disp(AePlayer ae, ref AePlayer.FrameData dat) {
		// The loop walks the entries from count_-1 down to 0. Left-aligned, it draws the most
		// significant glyph first and moves +XX. Right-aligned, it draws the least significant
		// glyph first and moves -XX, so the last digit stays at the origin. For 12 right-aligned,
		// '2' is drawn at 0 and '1' at -XX.
		float px = 0;
		float py = 0;
		float wx = right_ ? -dat.XX : dat.XX;
		float wy = dat.XY;
		var col = new ColorEx(dat.Color.r, dat.Color.g, dat.Color.b, (byte)(dat.Color.a * ae.Alpha));
		for (int i = count_ - 1; i >= 0; --i) {
			// Tex is overwritten for each glyph and holds the last glyph drawn once Disp returns.
			Tex = atlas_[id0_ + img_[right_ ? count_ - 1 - i : i]];
			
			SetPosAtlas(ae, ref dat);
			// The glyph offset is added after SetPosAtlas, so every glyph shares the same
			// transform and only its position shifts.
			pos_.X0 += px;
			pos_.X1 += px;
			pos_.X2 += px;
			pos_.X3 += px;
			pos_.Y0 += py;
			pos_.Y1 += py;
			pos_.Y2 += py;
			pos_.Y3 += py;
			
			Sprite.Disp(Tex, ref pos_, col, dat.Attr);
			
			px += wx;
			py += wy;
		}
	}
}

}
