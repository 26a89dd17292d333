/*
 * Names the values 0 to 21 for a load screen; unlike most classes here, BG is 14 rather than 0,
 * and 0 is BGBROWN.
 */
using UnityEngine;

public class AeLoadScreen
{

    public const int BGBROWN = 0;			//背景、背景枠
	public const int BGBROWN_2 = 1;		
	public const int BLACK_3 = 2;			//縞々背景	
	public const int LINE_3 = 3;			
	public const int BLACK_2 = 4;			//縞々背景	
	public const int LINE_2R = 5;			
	public const int LINE_2L = 6;			
	public const int BLACK_1 = 7;			//縞々背景	
	public const int LINE_1R = 8;			
	public const int LINE_1L = 9;		
	/// <summary>
	/// The warriors count down by name: WARRIOR_4 is 10 and WARRIOR_1 is 13.
	/// </summary>
	public const int WARRIOR_4 = 10;		//戦士	
	public const int WARRIOR_3 = 11;		//戦士
	public const int WARRIOR_2 = 12;		//戦士	
	public const int WARRIOR_1 = 13;		//戦士	
	public const int BG = 14;				//背景
	/// <summary>
	/// These one-letter names take 15 to 21.
	/// </summary>
	public const int G = 15;
	public const int N = 16;				
	public const int I = 17;				
	public const int D = 18;				
	public const int A = 19;				
	public const int O = 20;				
	public const int L = 21;				
}
