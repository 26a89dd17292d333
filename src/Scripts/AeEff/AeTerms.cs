/// <summary>
/// Three colour blocks of six values each: green, then yellow, then white. Each block has three
/// shadows then three waves, counting 3 down to 1. For example, the white block starts at 13, so
/// WAVE_W1 = 13 + 5 = 18.
/// </summary>
public class AeTerms{
	//0: Bg
	public const int BG = 0;
	//1: Shadows_Green_3
	public const int SHADOW_G3 = 1;
	//2: Shadows_Green_2
	public const int SHADOW_G2 = 2;
	//3: Shadows_Green_1
	public const int SHADOW_G1 = 3;
	//4: Wave_Green_3
	public const int WAVE_G3 = 4;
	//5: Wave_Green_2
	public const int WAVE_G2 = 5;
	//6: Wave_Green_1
	public const int WAVE_G1 = 6;
	//7: Shadows_Yellow_3
	public const int SHADOW_Y3 = 7;
	//8: Shadows_Yellow_2
	public const int SHADOW_Y2 = 8;
	//9: Shadows_Yellow_1
	public const int SHADOW_Y1 = 9;
	//10: Wave_Yellow_3
	public const int WAVE_Y3 = 10;
	//11: Wave_Yellow_2
	public const int WAVE_Y2 = 11;
	//12: Wave_Yellow_1
	public const int WAVE_Y1 = 12;
	//13: Shadows_White_3
	public const int SHADOW_W3 = 13;
	//14: Shadows_White_2
	public const int SHADOW_W2 = 14;
	//15: Shadows_White_1
	public const int SHADOW_W1 = 15;
	//16: Wave_White_3
	public const int WAVE_W3 = 16;
	//17: Wave_White_2
	public const int WAVE_W2 = 17;
	//18: Wave_White_1
	public const int WAVE_W1 = 18;
}
