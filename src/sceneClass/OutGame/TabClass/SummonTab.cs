/*
 * Runs the summon list tab as a mode machine over a pool of SummonFrame rows. In FREE, a tap on a
 * payable row either asks for smile-coin confirmation or calls the summon API. When the call
 * completes, money and coins are updated and a Summon event is queued. When that event finishes,
 * the new hero is stored, the listing removed and the list recounted. A detail tap shows a window
 * for a dummy unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Garrimex;
using OutFrame;

public class SummonTab : BaseTab {
	//モード
	private enum Mode {
		FREE,
		DIALOG,
		WEB,
		EVENT,
		DETAIL
	}

	private Mode mode_;
	//選択ユニットデータ
	private SummonListData fetch_data_;

	//フレーム
	private SummonFrame[] frames_ = new SummonFrame[FRAME_MAX];
	//詳細ウイドウ
	private Popup.AbilityRisingWindow detail_win_;
	//API関連
	private Web.ApiSummon api_summon_;
	//表示用ユニットデータ
	private HeroData disp_unit_;

	//専用イベント
	private Event.Summon event_;

	private Popup.SxCoinWindow sx_buy_win_;

	//---------------------------------------------------------
	// ■コンストラクタ
	//---------------------------------------------------------
	public SummonTab(Atlas atlas) {
		for (int i = 0; i < FRAME_MAX; i++) frames_[i] = new SummonFrame(atlas);
		mode_ = Mode.FREE;
		fetch_data_ = null;
	}

	//---------------------------------------------------------
	// ■Publicメソッド
	//---------------------------------------------------------
	//解放
	public override void Destroy() {
		foreach (SummonFrame f in frames_) f.Destroy();
		base.Destroy();
	}

	//初期化
	public override void Init(AeLayer range_layer) {
		SwipeInit(range_layer);
		SetItemCount(SummonListData.GetList().Count, VIEW_COUNT);

		is_ready_ = true;
	}

	//始動
	public override void Start() {
		if (SummonListData.GetList().Count != item_count_) SetItemCount(SummonListData.GetList().Count, VIEW_COUNT);
	}
	//終了
	public override void End() {
		IconHidden();
	}

	//更新
	public override void Update() {
		if (!is_ready_) return;
		swipe_.Update();

		switch (mode_) {
			//自由に操作可能な状態
			case Mode.FREE:
				//召喚リスト更新
				if (SummonListData.GetList().Count != item_count_)
					SetItemCount(SummonListData.GetList().Count, VIEW_COUNT);

				if (SwipeAreaTouchCheck()) {
					for (int i = 0; i < frames_.Length; i++) {
						//ユニットの召喚
						if (frames_[i].TapSummon) {
							// An unpayable tap or a full hero list does not break the loop, so
							// later frames are still checked in the same Update.
							if (frames_[i].EnoughMoney && frames_[i].CheckMaxHero) {
								//選択ユニット保存
								fetch_data_ = frames_[i].DispData;
								//フレームの有効性チェック
								if (fetch_data_ != null) {
									if (fetch_data_.UseSmileCoin) {
										sx_buy_win_ = new Popup.SxCoinWindow(Popup.SxCoinWindow.Mode.USE, ShopData.GetData("OTHER_SHP003"));
										mode_ = Mode.DIALOG;
									} else {
										//API実行
										api_summon_ = new Web.ApiSummon(fetch_data_.Id);

										mode_ = Mode.WEB;
									}
									// OutGame.Command stays true from here until the summon
									// finishes or the coin dialog is declined.
									OutGame.Command = true;
								}
								break;
							}
						}
						//詳細表示
						else if (frames_[i].TapDetail) {
							fetch_data_ = frames_[i].DispData;
							mode_ = Mode.DETAIL;
							break;
						}
					}
				}
				break;

			//お金をスマイルコインより消費するかのダイアログ表示中
			case Mode.DIALOG:
				if(sx_buy_win_.Done) {
					if(sx_buy_win_.Result) {
						//API実行
						api_summon_ = new Web.ApiSummon(fetch_data_.Id);

						mode_ = Mode.WEB;
					} else {
						fetch_data_ = null;
						OutGame.Command = false;

						mode_ = Mode.FREE;
					}
					sx_buy_win_ = null;
				}
				break;

			//WEB通信中
			case Mode.WEB:
				if (api_summon_.Done) {
					//データ更新
					if (!fetch_data_.UseSmileCoin)
						CommonData.Money -= fetch_data_.Origin.Cost;
					CommonData.UpdateSmileCoin(api_summon_.Result.sx_coin);

					//召喚イベント開始
					event_ = Event.Summon.Create(fetch_data_.Origin);
					mode_ = Mode.EVENT;
				}
				break;

			//召喚イベント中
			case Mode.EVENT:
				if (event_.Done) {
					//ユニットデータを保存
					HeroData.AddData(api_summon_.Result.hero);
					HeroData.Sort();
					// api_summon_ is kept until the event ends because its Result.hero is stored
					// only here.
					api_summon_ = null;
					SummonListData.Remove(fetch_data_);
					if (SummonListData.GetList().Count != item_count_) SetItemCount(SummonListData.GetList().Count, VIEW_COUNT);
					fetch_data_ = null;

					OutGame.Command = false;

					mode_ = Mode.FREE;
				}
				break;

			//詳細表示
			case Mode.DETAIL:
				if (detail_win_ == null) {
					//表示用ユニット作成　表示順を9に
					disp_unit_ = HeroData.CreateDummy(fetch_data_.Origin, 9);
					//詳細ウインドウ作成
					detail_win_ = new Popup.AbilityRisingWindow(disp_unit_, Popup.AbilityRisingWindow.Situation.DEFAULT);
				} else if (detail_win_.Done) {
					detail_win_ = null;

					//表示用ユニット削除
					disp_unit_.DeleteDummy();
					disp_unit_ = null;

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
		foreach (SummonListData data in SummonListData.GetList()) {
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
		foreach (SummonListData data in SummonListData.GetList())
			data.IconSpine.Visible = false;
	}
}
