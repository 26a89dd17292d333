/*
 * Names fade values; BLACK reuses 0, so it equals FADEOUT.
 */
using UnityEngine;

public class AeFade
{
	public const int FADEOUT = 0;			//フェード
	public const int FADEIN = 1;			
	public const int BLACK = 0;	
}
