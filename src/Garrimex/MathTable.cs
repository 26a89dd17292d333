/*
 * Precomputes the sine once, when Math is first used; entry 0x4000 is a quarter turn, so it holds
 * 1.0.
 */
namespace Garrimex {
	public partial class Math {
		// 角度 0x10000 で一周のサインテーブル
		static Math() {
			SinTbl = new float[0x10000];
			for (int i = 0; i < SinTbl.Length; i++) {
				SinTbl[i] = (float)System.Math.Sin(i * (System.Math.PI / 32768));
			}
		}
	}
}
