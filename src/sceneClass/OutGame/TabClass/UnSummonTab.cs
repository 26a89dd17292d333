/*
 * Runs the tab that lists owned heroes and lets one outside the party be returned for popularity,
 * as a mode machine over UnSummonFrame rows. A return tap opens a confirmation window; on yes,
 * popularity is added and the return API is called. When the call completes, the equipment record
 * and the hero are removed, the list recounted and the data saved. A detail tap hands the hero to
 * CharaDetail until it reports Done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Garrimex;
using OutFrame;

public class UnSummonTab : BaseTab {
	//モード
	private enum Mode {
		FREE,
		DETAIL,
		ASK,
		WEB,
		SPINE_LOAD,
		EVENT
	}

	private Mode mode_;
	//選択ユニットデータ
	private HeroData fetch_data_;

	//フレーム
	private UnSummonFrame[] frames_ = new UnSummonFrame[FRAME_MAX];
	//API関連
	private Web.ApiHeroReturn api_hero_ret_;
	//確認ウイドウ
	private Popup.ReturnCharaWindow chara_win_;
	//詳細ウイドウ
	private CharaDetail chara_detail_;

	//---------------------------------------------------------
	// ■コンストラクタ
	//---------------------------------------------------------
	public UnSummonTab(Atlas atlas) {
		for (int i = 0; i < FRAME_MAX; i++) frames_[i] = new UnSummonFrame(atlas);
		mode_ = Mode.FREE;
		fetch_data_ = null;
	}

	//---------------------------------------------------------
	// ■Publicメソッド
	//---------------------------------------------------------
	//解放
	public override void Destroy() {
		foreach (UnSummonFrame f in frames_) f.Destroy();
		base.Destroy();
	}

	//初期化
	public override void Init(AeLayer range_layer) {
		SwipeInit(range_layer);
		SetItemCount(HeroData.GetList().Count, VIEW_COUNT);

		is_ready_ = true;
	}

	//始動
	public override void Start() {
		//召喚リスト更新
		SetItemCount(HeroData.GetList().Count, VIEW_COUNT);
	}
	//終了
	public override void End() {
		IconHidden();
	}

	//更新
	public override void Update() {
		if (!is_ready_) return;
		swipe_.Update();

		//召喚リスト更新
		if (HeroData.GetList().Count != item_count_)
			SetItemCount(HeroData.GetList().Count, VIEW_COUNT);
		
		switch (mode_) {
			//自由に操作可能な状態
			case Mode.FREE:
				// Without a touch in the swipe area this returns from Update entirely, ending the
				// FREE step early.
				if (!SwipeAreaTouchCheck()) return;
				for (int i = 0; i < frames_.Length; i++) {
					//ユニットを一体外に出す
					if (frames_[i].TapUnSummon) {
						//リストのユニットが一体ならば終了させない
						if(HeroData.GetList().Count > 1) {
							//選択ユニット保存
							fetch_data_ = frames_[i].DispData;
							//処理に入る
							mode_ = Mode.ASK;
							break;
						}
					}
					//詳細表示
					else if (frames_[i].TapDetail) {
						fetch_data_ = frames_[i].DispData;
						chara_detail_.Start(fetch_data_);
						mode_ = Mode.DETAIL;
						break;
					}
				}
				break;

			//ユニットを一体返還するか否か
			case Mode.ASK:
				// The window is made on the first ASK frame and polled on later ones; it is
				// dropped after either answer.
				if (chara_win_ == null) {
					chara_win_ = new Popup.ReturnCharaWindow(fetch_data_);
				} else if (chara_win_.Done) {
					//全体終了フラグチェック
					if (chara_win_.Result) {
						//回収ユニットから手に入る人気度分人気度を上げる
						CommonData.Popular += fetch_data_.Popular;
						
						OutGame.Command = true;
						//API実行
						api_hero_ret_ = new Web.ApiHeroReturn(fetch_data_);
						mode_ = Mode.WEB;
					} else {
						fetch_data_ = null;
						mode_ = Mode.FREE;
					}
					chara_win_ = null;
				}
				break;

			//WEB通信中
			case Mode.WEB:
				if (api_hero_ret_.Done) {
					//履歴から装備データを削除
					if(fetch_data_.Weapon != null)
						EquipData.Remove(fetch_data_);

					HeroData.RemoveData(fetch_data_.Id);
					fetch_data_ = null;
					if (HeroData.GetList().Count != item_count_)
						SetItemCount(HeroData.GetList().Count, VIEW_COUNT);

					api_hero_ret_ = null;

					//データセーブ
					OutGame.Command = false;
					SaveData.Save(true);
					mode_ = Mode.FREE;
				}
				break;

			//詳細表示
			case Mode.DETAIL:
				chara_detail_.Update();
				
				if(chara_detail_.Done) {
					fetch_data_ = null;
					mode_ = Mode.FREE;
				}
				break;
		}
	}

	//描画
	public override void Disp() {
		if (!is_ready_) return;

		int frame_num = 0;
		float pos = SwipeY;
		foreach (HeroData data in HeroData.GetList()) {
			//必要なフレームに表示用データをセット
			if ((FRAME_MAX > frame_num) && IsDispRange(pos)) {
				frames_[frame_num].SetData(data);
				data.IconSpine.Visible = true;
				frames_[frame_num++].Disp(pos);
			} else
				data.IconSpine.Visible = false;
			//次の描画位置に移動
			pos -= frame_height_;
		}
		//それ以降の表示用データを空に
		for (; frame_num < frames_.Length; frame_num++) frames_[frame_num].SetData(null);

		//スクロールバー描画
		swipe_.DispScrollBar();
	}

	//private Method
	//全モーションの非表示化
	private void IconHidden() {
		foreach (HeroData data in HeroData.GetList())
			data.IconSpine.Visible = false;
	}
}
