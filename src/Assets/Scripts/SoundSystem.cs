/*
 * Loads BGM and SE clips from Resources in the order of Data.BgmList and Data.SeList, and plays
 * them through Garrimex. Init must run before BgmPlayer or SePlayer, because both index these
 * arrays by id. BgmPlayer keeps one player and fades it with a task that Update steps by unscaled
 * time. Apply sets the volume and, once the target is reached, removes the task and stops the
 * player if the target is zero. SePlayer passes a clip with its channel, volume and loop flag to
 * Garrimex.Se.
 */
using UnityEngine;

/// <summary>
/// サウンドの管理 (BGM / SE の音源を読み込んで持つ)
/// </summary>
public static class SoundSystem
{
	internal static AudioClip[] BgmClips;		// Id.Bgm 順
	internal static AudioClip[] SeClips;		// ID.SE 順

	//================================================
	// 初期化 (インストール後に呼ぶ)
	//================================================
	public static void Init()
	{
		BgmClips = new AudioClip[Data.BgmList.Length];
		for (int i = 0; i < BgmClips.Length; i++) {
			// Resources.Load returns null for a missing clip, so a bad entry leaves null here
			// instead of failing during Init.
			BgmClips[i] = Resources.Load<AudioClip>(Data.BgmList[i]);
		}
		SeClips = new AudioClip[Data.SeList.Length];
		for (int i = 0; i < SeClips.Length; i++) {
			SeClips[i] = Resources.Load<AudioClip>(Data.SeList[i]);
		}
	}

	public static void OnDestroy()
	{
		BgmPlayer.Stop(0.0f);
		BgmClips = null;
		SeClips = null;
	}

	//================================================
	// 音量変更
	//================================================
	public static void ChangeBgmVolume(float v)
	{
		Garrimex.Bgm.Volume = v;
	}

	public static void ChangeSeVolume(float v)
	{
		Garrimex.Se.Volume = v;
	}
}

/// <summary>
/// BGM の再生 (フェードイン・フェードアウト付き)
/// </summary>
public static class BgmPlayer
{
	static Garrimex.Sound.Player player_;	// 再生中のプレイヤー
	static Garrimex.Task task_;				// フェード処理
	static float vol_;						// 現在の音量
	static float target_;					// フェードの目標音量
	static float speed_;					// 1秒あたりの音量変化

	//================================================
	// 再生 (fade_time 秒かけて音量を上げる)
	//================================================
	public static void Play(Id.Bgm id, float fade_time, bool loop)
	{
		player_ = Garrimex.Bgm.Play(SoundSystem.BgmClips[(int)id], loop);
		// Every Play starts from silence and fades up to full volume.
		vol_ = 0.0f;
		StartFade(1.0f, fade_time);
	}

	//================================================
	// 停止 (fade_time 秒かけて音量を下げてから止める)
	//================================================
	public static void Stop(float fade_time)
	{
		if (player_ == null) return;
		StartFade(0.0f, fade_time);
	}

	static void StartFade(float target, float time)
	{
		target_ = target;
		// A zero or negative time jumps straight to the target, and Apply finishes at once,
		// stopping the player if the target is 0.
		if (time <= 0.0f) {
			vol_ = target;
			Apply();
			return;
		}
		// The rate covers the full 0 to 1 range in the given time: a 2-second fade moves 0.5 a
		// second, so fading down from 0.5 takes only 1 second.
		speed_ = 1.0f / time;
		if (task_ == null) {
			task_ = Garrimex.Task.Create(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
		}
		player_.SetVolume(vol_, Garrimex.Bgm.Volume);
	}

	static void Update()
	{
		// Min and Max land vol_ exactly on target_, which Apply's equality check needs to end the
		// fade.
		if (vol_ < target_) {
			vol_ = System.Math.Min(target_, vol_ + speed_ * Time.unscaledDeltaTime);
		} else if (vol_ > target_) {
			vol_ = System.Math.Max(target_, vol_ - speed_ * Time.unscaledDeltaTime);
		}
		Apply();
	}

	// 音量を反映し、フェードが終わっていれば後始末する
	static void Apply()
	{
		player_.SetVolume(vol_, Garrimex.Bgm.Volume);
		if (vol_ != target_) return;

		if (task_ != null) {
			task_.Clear();
			task_ = null;
		}
		// The player is released only when the fade ends at silence; a fade-in keeps it playing.
		if (target_ <= 0.0f) {
			player_.Stop();
			player_ = null;
		}
	}
}

/// <summary>
/// SE の再生
/// </summary>
public static class SePlayer
{
	// 空いているチャンネルで鳴らす (ループは OriginSe の設定)
	public static void Play(ID.SE id)
	{
		// Plays on any free channel at full volume, with looping taken from OriginSe's Repeat
		// setting.
		Play(id, -1, 1.0f, OriginSe.GetData((int)id).Repeat);
	}

	// ch: チャンネル (負なら空いているチャンネル)
	public static void Play(ID.SE id, int ch, float vol, bool loop)
	{
		Garrimex.Se.Play(SoundSystem.SeClips[(int)id], vol, loop, ch);
	}
}
