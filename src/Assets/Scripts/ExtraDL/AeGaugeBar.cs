/*
 * Names the three gauge pieces 0, 1 and 2.
 */
using UnityEngine;

public class AeGaugeBar
{

	public const int GAUGEBASE = 0;//ゲージ枠
	public const int GAUGEBAR = 1;//ゲージバー
	public const int GAUGETONE = 2;//ゲージ地

}
