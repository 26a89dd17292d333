/*
 * Plays voice clips through a static array holding one Sound.Player. Init must run first: it
 * creates the player on the given GameObject and sets Volume to 1. Play starts a clip on a channel
 * and passes along the master Volume. Update, called each frame, hands the current Volume to each
 * active player.
 */
using UnityEngine;

//=============================================================================
/**
 * Voice 再生Class	※ 制御の簡略化の為、シングルトンクラス
 */
//=============================================================================
namespace Garrimex {
	public class Voice {
	static Sound.Player[] player_;
	
	//-------------------------------------------------------------------------
	// 外部アクセサ
	//-------------------------------------------------------------------------
	public static float Volume { get; set; }

	//-------------------------------------------------------------------------
	// Voice再生開始
	//-------------------------------------------------------------------------
	public static Sound.Player Play(AudioClip clip, float vol = 1f, int ch = 0)
	{
		// ch indexes player_, so only 0 is valid with one player; player_ is null until Init runs.
		player_[ch].Play(clip,vol,Volume,false,255);
		return(player_[ch]);
	}

	//-------------------------------------------------------------------------
	// 初期化
	//-------------------------------------------------------------------------
	public static void Init(GameObject go)
	{
		Volume   = 1.0f;
		// The channel count is fixed here; Play's ch must stay below it.
		player_  = new Sound.Player[1];
		for(int i=0; i<player_.Length; ++i){
			player_[i] = new Sound.Player(go);
		}
	}

	//-------------------------------------------------------------------------
	// 更新
	//-------------------------------------------------------------------------
	public static void Update()
	{
		foreach(var pl in player_)
		{
			// Inactive players are skipped, so only playing channels pick up Volume changes.
			if(!pl.Active){continue;}
			pl.Update(Volume);
		}
	}
}
}
