/*
 * Names the values 0 to 19 for the pieces of a download screen, from background and stripes
 * through the bar to the percentage and message text.
 */
using UnityEngine;

public class AeDownload
{
	public const int BG = 0;				//長尺背景
	public const int GRAYB = 1;				//ストライプ
	public const int GRAYT = 2;				
	public const int DOTB2 = 3;				//ドット
	public const int DOTB1 = 4;				
	public const int DOTT2 = 5;				
	public const int DOTT1 = 6;				
	public const int YOU1_0 = 7;			//あなたの
	public const int YOU0 = 8;				
	public const int YOU1_1 = 9;				
	public const int YOU2 = 10;				
	public const int TITLELOGO = 11;		//ロゴ
	/// <summary>
	/// The bar pieces go base 12 and bar 13, then the covers in M, L, R order at 14 to 16.
	/// </summary>
	public const int BARBASE = 12;			//バー
	public const int BAR = 13;				
	public const int BARCOVERM = 14;		//バー被さり
	public const int BARCOVERL = 15;		
	public const int BARCOVERR = 16;		
	public const int NOTICE = 17;			//差し込む画像
    public const int COUNT = 18;			//%
    public const int COMMENT = 19;			//データがダウンロードされます
	
}
