/*
 * Shared constants for camera, background, unit sizes, party limits and the in-game and out-game
 * play areas. The two Rect fields are built from the width and position constants above them.
 */
using UnityEngine;

public static class Config
{
	public const float FADE_SPEED = 0.3f;
	/// <summary>
	/// A 180-degree turn about the Y axis.
	/// </summary>
	public static Quaternion DEG_Y_180 = Quaternion.Euler(0.0f,180.0f,0.0f);
	
	public const  float				IN_GAME_CAMERA_Y = 576.0f;
	
	//背景
	public const  float				BG_CAMERA_W = 1080.0f;
	public const  float				BG_CAMERA_H = 768.0f;
	
	public const  float				BG_TEX_W = 2048.0f;
	public const  float				BG_TEX_H = 2048.0f;

	public const  float				BG_BACK_H = 512.0f;
	public const  float				BG_MAIN_H = 768.0f;
	
	/// <summary>
	/// Same as BG_MAIN_H, so the main layer's 768 is the tallest scroll texture.
	/// </summary>
	public const  float				BG_TEX_HEIGHT_MAX = BG_MAIN_H;		//スクロールテクスチャの最大縦サイズ
	
	public const  float				BG_BACK_SCROLL_RATE = 0.75f;
	public const  float				BG_FRONT_SCROLL_RATE = 1.5f;
	
	/// <summary>
	/// Half of 540 would not fit here; this is an absolute camera centre used by scrolling.
	/// </summary>
	public const  float				BG_CAMERA_CENTER = 270.0f;			//Scrollのカメラ中心

	//ユニットサイズ
	public const  float				CHARA_DEFAULT_SIZE = 100.0f;
	public const  float				UNIQUE_CHARA_SIZE = 150.0f;

	//範囲
	public const  float				RANGE_CHARA_Y = 300.0f;

	//ゲーム開始座標/サイズ
	public const  float				INGAME_X = -(BG_CAMERA_W / 2.0f);
	public const  float				INGAME_Y = 192.0f;
	public const  float				INGAME_W = BG_CAMERA_W;
	public const  float				INGAME_H = BG_MAIN_H;
	
	/// <summary>
	/// Spans x from -540 to 540 and y from 192 to 960, centred horizontally on zero.
	/// </summary>
	public static readonly Rect INGAME_RECT = new Rect(INGAME_X, INGAME_Y, INGAME_W, INGAME_H);

	//設定
	public const  int				PLAYER_MAX = 6;
	public const  int				ENEMY_MAX = 10;
	public const  int				MAX_HERO_RANK = 6;			//最大ランク
	public const  int				MAX_WEAPON_RARE = 5;		//最大レアリティ
	
	public const int				GAMEOVER_DEAD_COUNT = 6;	//戦闘中撤退した回数でゲームオーバー
	public const float				WITHDRAWAL_SPEED = 700.0f;	//自動撤退する時の速度(1秒辺りに何階上るかの数値
	
	
	public const  int				SKILLCREST_MAX	= 9;		//スキルクレスト効果の最大スキル数
	
	
	//アウトゲーム
	public const float OUTGAME_X = -(BG_CAMERA_W / 2.0f);
	public const float OUTGAME_Y = -960.0f;
	public const float OUTGAME_W = BG_CAMERA_W;
	public const float OUTGAME_H = 1088.0f;
	
	/// <summary>
	/// Spans x from -540 to 540 and y from -960 to 128, so it sits below the in-game area.
	/// </summary>
	public static readonly Rect OUTGAME_RECT = new Rect(OUTGAME_X, OUTGAME_Y, OUTGAME_W, OUTGAME_H);
}//Config
