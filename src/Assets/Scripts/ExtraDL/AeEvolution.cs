using UnityEngine;

/// <summary>
/// Values run from 0 to 5 with no gaps, and BEFORE and AFTER take the first two.
/// </summary>
public class AeEvolution
{
	//ブレイバーの演出
	public const int BEFORE = 0;			//進化前
	public const int AFTER = 1;				//進化後
	public const int RING = 2;				//輪
	public const int RADIATION1 = 3;		//光１
	public const int CIRCLE = 4;			//丸白
	public const int RADIATION2 = 5;		//光２
	
}
