/*
 * Hero list tab. It shares HeroData's own list, which Sort reorders in place, and draws it through
 * FRAME_MAX reusable ListFrames bound each Disp to the heroes inside the visible band. Update runs
 * a mode machine. FREE handles equip, escape, detail and skill taps; ESCAPE waits to remove a hero
 * from the party; DETAIL drives a CharaDetail; SWAP2 to SWAP4 animate two rows out and back around
 * HeroData.SwapSortId. The statics are shared with ListFrame and reset in End.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ListTab : BaseTab
{
	/// <summary>
	/// Set by the constructor.
	/// </summary>
	public static ListTab	Instance_ = null;

	public static HeroData		SelectData;							// エサボタンを押して、引き継ぐ値
	/// <summary>
	/// While true, ListFrame hides the escape and equip buttons and turns off the skill button; End
	/// and a finished swap clear it.
	/// </summary>
	public static bool			NotEscape;							// 救援に出しているキャラは救援を出させないため、設けた

	public enum ListSortie
	{
		OFF,
		ON,
	}

	public enum ListSortType
	{
		LV,							// Lv
		RARE,						// レアリティ
		ATK,						// 攻撃力
		HP,							// 体力
		ID,							// ID
	}
	
	public enum ListOrder
	{
		HIGH,
		LOW,
	}
	
	//------------------------------------------
	// メンバ変数
	//------------------------------------------
	private OutFrame.ListFrame[]	frames_ = new OutFrame.ListFrame[FRAME_MAX];

	private enum Mode
	{
		FREE,
		SWAP,
		SWAP2,
		SWAP3,
		SWAP4,
		ESCAPE,
		DETAIL,
		EVENT,
	}

	private Mode mode_;

	private HeroData fetch_data_;						// スワップ用データ

	private OutFrame.CharaDetail chara_detail_;			// キャラ詳細

	/// <summary>
	/// The same list object HeroData.GetList returns, so sorting reorders it for everyone, and FREE
	/// compares its count with item_count_ every frame.
	/// </summary>
	private List<HeroData>	ref_have_units_;			// 保持しているキャラ情報


	//------------------------------------------
	// 一時用
	//------------------------------------------
	private int first_move_idx_ = -1;
	/// <summary>
	/// Frame indices of the two swapped rows, or -1 when a hero is off screen; its animation is
	/// then skipped.
	/// </summary>
	private int second_move_idx_ = -1;


	/// <summary>
	/// While true, swipe_.Update is skipped, so the list cannot scroll.
	/// </summary>
	private bool swap_;							// 選択した際に、UI上で他選択させないようにするフラグ
	private HeroData swap_data_;				// 二名分の情報の取得用

	//-------------
	// 初期化
	//-------------
	public ListTab(Garrimex.Atlas atlas)
	{
		for (int i = 0; i < FRAME_MAX; ++i)
		{
			frames_[i] = new OutFrame.ListFrame(atlas, i);
		}
		Instance_ = this;
		mode_ = Mode.FREE;

		fetch_data_ = null;
		swap_data_ = null;

		ref_have_units_ = HeroData.GetList();
	}

	//---------------------------------------------------
	// 解放
	//---------------------------------------------------
	public override void Destroy()
	{
		foreach (var p in frames_)
		{
			p.Destroy();
		}

		fetch_data_ = null;
		swap_data_ = null;

		base.Destroy();
	}

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Init(Garrimex.AeLayer range_layer)
	{
		SwipeInit(range_layer, 0.25f);

		SetItemCount(HeroData.GetList().Count);
		is_ready_ = true;
	}

	//---------------------------------------------------
	// 開始
	//---------------------------------------------------
	public override void Start()
	{
		// Resyncs the scroll range if heroes were added or removed while the tab was away.
		if (ref_have_units_.Count != item_count_)
		{
			SetItemCount(HeroData.GetList().Count);
		}

		swap_ = false;
	}

	//---------------------------------------------------
	// 終了
	//---------------------------------------------------
	public override void End()
	{
		// Disp toggles spine icons only while the tab draws, so leaving hides them all.
		IconHidden();

		NotEscape = false;

		fetch_data_ = null;

		mode_ = Mode.FREE;

		SelectData = null;
	}

	//---------------------------------------------------
	// 動作
	//---------------------------------------------------
	public override void Update()
	{
		if (!is_ready_)
		{
			return;
		}

		// 制限されないとき
		if (!swap_)
		{
			// ロール動作
			swipe_.Update();
		}

		switch (mode_)
		{
			case Mode.FREE:
			if (ref_have_units_.Count != item_count_)
			{
				SetItemCount(ref_have_units_.Count);
			}

			// タップ操作
			for (int i = 0; i < frames_.Length; ++i)
			{
				// Taps count only if the first touch is inside the scroll area; otherwise the rest
				// of Update is skipped this frame.
				if (!SwipeAreaTouchCheck())
				{
					return;
				}

				// 装備タップ
				if (frames_[i].TapEquip)
				{
					// The baggage list is filled with the hero's two equipment entries before
					// switching pages, and the hero is recorded on BravePage.
					if (BaggagePage.Instance_ != null)
					{
						BaggagePage.Instance_.ListClear();
						BaggagePage.Instance_.ListAdd(frames_[i].DispData.Origin.Equip1);
						BaggagePage.Instance_.ListAdd(frames_[i].DispData.Origin.Equip2);
					
						BravePage.Instance_.HaveHeroProv = frames_[i].DispData;

						FooterMenu.Instance_.ChangePage(BaggagePage.Instance_, 2);
					}
					break;
				}
				// 救援タップ
				else if (frames_[i].TapEscape)
				{
					var data = frames_[i].DispData;

					if (data.PartyIndex >= 0 && Party.Count > 1 && !Party.IsWithdrawal(data))
					{
						// The escape count and quest counter update now; the actual removal from
						// the party happens later in ESCAPE, with OutGame paused until then.
						fetch_data_ = data;
						Party.StartWithdrawal(fetch_data_);
						CommonData.Escape += 1;
						QuestUnsentData.UpdateQuestCount("ESCAPE");
						OutGame.Pause = true;

						mode_ = Mode.ESCAPE;
					}
					break;
				}
				// 詳細タップ
				else if (frames_[i].TapDetail)
				{
					fetch_data_ = frames_[i].DispData;
					// chara_detail_ is a struct field, so Start and Update act on the stored value
					// directly.
					chara_detail_.Start(fetch_data_);
					mode_ = Mode.DETAIL;
					break;
				}
				// スキルタップ
				else if (frames_[i].TapSkill)
				{
					var data = frames_[i].DispData;

					if (data.PartyIndex >= 0 && !Party.IsWithdrawal(data))
					{
						// The skill fires only if the in-game hero at that party slot reports
						// TapEnable.
						if (InGame.HeroList[data.PartyIndex].TapEnable)
						{
							InGame.HeroList[data.PartyIndex].StartSkill();
						}
					}
					break;
				}
			}
			break;

			// スワップ要求された時の処理
			case Mode.SWAP:
			break;

			// 送られたデータの表示番号を探してスキャン
			// 一時用でリストから始めた番号をストアしておく
			case Mode.SWAP2:
			// Scans the visible frames for both ids, sending the first row out in the -1 direction
			// and the second in +1; an off-screen hero keeps index -1.
			first_move_idx_ = -1;
			second_move_idx_ = -1;

			for (int i = 0; i < frames_.Length; ++i)
			{
				if (frames_[i].DispData != null)
				{
					if (frames_[i].DispData.Id == fetch_data_.Id)
					{
						first_move_idx_ = i;
						frames_[first_move_idx_].Out(-1.0f);
					}
					if (frames_[i].DispData.Id == swap_data_.Id)
					{
						second_move_idx_ = i;
						frames_[second_move_idx_].Out(1.0f);
					}
				}
			}
			mode_ = Mode.SWAP3;
			break;

			// 一番下に持ってった奴を一番上から降らす	
			case Mode.SWAP3:
			// ２つを移動させる

			bool isMoveFinished = true;
			// Each frame advances both rows, and the step ends when neither IsMoving.
			if (first_move_idx_ >= 0)
			{
				frames_[first_move_idx_].Move();

				if (frames_[first_move_idx_].IsMoving)
				{
					isMoveFinished = false;
				}
			}

			if (second_move_idx_ >= 0)
			{
				frames_[second_move_idx_].Move();
				if (frames_[second_move_idx_].IsMoving)
				{
					isMoveFinished = false;
				}
			}

			// フレーム外へ行き、フレームの中に戻った時
			if (isMoveFinished)
			{
				// サーバーから数字のやり取りをしてもらう
				HeroData.SwapSortId(fetch_data_.Id, swap_data_.Id);

				fetch_data_ = null;
				swap_data_ = null;

				// The sort ids are swapped while both rows are out, and the rows then come back in
				// from the sides they left by.
				mode_ = Mode.SWAP4;

				if (first_move_idx_ >= 0)
				{
					frames_[first_move_idx_].In(-1.0f);
				}
				if (second_move_idx_ >= 0)
				{
					frames_[second_move_idx_].In(1.0f);
				}
			}
			break;

			case Mode.SWAP4:
			bool isMoveFinished2 = true;
			if (first_move_idx_ >= 0)
			{
				frames_[first_move_idx_].Move();
				if (frames_[first_move_idx_].IsMoving)
				{
					isMoveFinished2 = false;
				}
			}

			if (second_move_idx_ >= 0)
			{
				frames_[second_move_idx_].Move();
				if (frames_[second_move_idx_].IsMoving)
				{
					isMoveFinished2 = false;
				}
			}
			
			// 戻して片付け終わったらスワップ完了と判断
			if (isMoveFinished2)
			{
				// The swap is complete: NotEscape, the scroll lock and OutGame.Pause are all
				// released.
				NotEscape = false;

				fetch_data_ = null;
				swap_data_ = null;

				first_move_idx_ = -1;
				second_move_idx_ = -1;

				swap_ = false;

				OutGame.Pause = false;

				mode_ = Mode.FREE;
			}
			break;

			// 冒険に戻す
			case Mode.ESCAPE:
			// Waits while the hero is still withdrawing. With a valid PartyIndex it then removes
			// the hero and runs EscapeCalc; if PartyIndex has become -1 it only unpauses.
			if (fetch_data_.PartyIndex >= 0 && !Party.IsWithdrawal(fetch_data_))
			{
				Party.Out(fetch_data_);

				HeroData.EscapeCalc(fetch_data_.Id);

				OutGame.Pause = false;

				fetch_data_ = null;

				mode_ = Mode.FREE;
			}
			// 不具合防止　救援が・・・パーティから消えた時
			else if (fetch_data_.PartyIndex == -1)
			{
				OutGame.Pause = false;

				fetch_data_ = null;

				mode_ = Mode.FREE;
			}

			break;

			case Mode.DETAIL:
			chara_detail_.Update();

			if (chara_detail_.Done)
			{
				fetch_data_ = null;
				mode_ = Mode.FREE;
			}
			break;
		}
	}

	//----------------------------------------------
	// 表示
	//----------------------------------------------
	public override void Disp()
	{
		if (!is_ready_)
		{
			return;
		}

		int i = 0;

		// Walks every hero, stepping y down one row each, and binds the first FRAME_MAX inside the
		// band in order. E.g. SwipeY 500, height 150 and band (875, 125) show heroes at 500, 350
		// and 200, and hide the one at 50.
		float frame_y = SwipeY;

		// すべての枠を描画する
		foreach (var data in ref_have_units_)
		{
			if ( FRAME_MAX > i && IsDispRange(frame_y) )
			{
				frames_[i].SetData(data);

				//キャラスパインレンダラーを表示する
				data.IconSpine.Visible = true;

				frames_[i++].Disp(frame_y);
			}
			else
			{
				data.IconSpine.Visible = false;
			}

			frame_y -= frame_height_;
		} 

		// Leftover frames are unbound, so they draw nothing and report no taps.
		for (; i < frames_.Length; ++i)
		{
			frames_[i].SetData(null);
		}

		swipe_.DispScrollBar();
	}

	//---------------------------------------------------
	// ソート
	//---------------------------------------------------
	public void Sort()
	{
		if (ref_have_units_.Count < 0)
		{
			return;
		}

		// With Sortie ON, party members come first (true sorts first under descending), then HIGH
		// orders the key ascending and LOW descending.
		if (Sortie == ListSortie.ON)
		{
			IOrderedEnumerable<HeroData> sorted;
			// OrderBy is lazy over this copy, and the copy is needed because ref_have_units_ is
			// cleared before the result is enumerated.
			var work = new List<HeroData>(ref_have_units_);

			Func<HeroData, int> sort_key = (HeroData p) =>
			{
				switch (SortType)
				{
					case ListSortType.LV:	return p.Lv;
					case ListSortType.ID:	return p.Id;
					case ListSortType.HP:	return p.Hp;
					case ListSortType.ATK:	return p.Power;
					case ListSortType.RARE:	return p.Rare;
					default:				return p.Lv;
				}
			};

			// パーティに入っているキャラを先頭にする
			if (Order == ListOrder.HIGH)
			{
				sorted = work.OrderByDescending(p => p.PartyIndex != -1).ThenBy(sort_key);
			}
			else
			{
				sorted = work.OrderByDescending(p => p.PartyIndex != -1).ThenByDescending(sort_key);
			}

			ref_have_units_.Clear();
			foreach (var p in sorted)
			{
				ref_have_units_.Add(p);
			}

			work.Clear();
			work = null;
		}
		else
		{
			// With Sortie OFF, the list is sorted in place with no party grouping; HIGH is
			// ascending, e.g. Lv 10 before 20, and LOW is descending. HP compares HpMax here,
			// while ON compares Hp.
			ref_have_units_.Sort((HeroData a, HeroData b) =>
			{
				bool low = Order != ListOrder.HIGH;
				switch (SortType)
				{
					case ListSortType.LV:	return low ? b.Lv - a.Lv : a.Lv - b.Lv;
					case ListSortType.ID:	return low ? b.Id - a.Id : a.Id - b.Id;
					case ListSortType.HP:	return low ? b.HpMax - a.HpMax : a.HpMax - b.HpMax;
					case ListSortType.ATK:	return low ? b.Power - a.Power : a.Power - b.Power;
					case ListSortType.RARE:	return low ? b.Rare - a.Rare : a.Rare - b.Rare;
					default:				return b.Lv - a.Lv;
				}
			});
		}
	}

	//---------------------------------------------------
	// アイコン非表示
	//---------------------------------------------------
	private void IconHidden()
	{
		foreach (var data in ref_have_units_)
		{
			data.IconSpine.Visible = false;
		}
	}

	//---------------------------------------------------
	// ソート設定
	//---------------------------------------------------
	public ListSortie Sortie
	{
		get
		{
			// Read from SortData on every access and cast, so the stored values must follow these
			// enums' order.
			return (ListSortie)SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.ALL);
		}
	}

	public ListOrder Order
	{
		get
		{
			return (ListOrder)SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.ORDER);
		}
	}

	public ListSortType SortType
	{
		get
		{
			return (ListSortType)SortData.GetValue(SortData.LABEL.BRAVE, SortData.ITEM.TYPE);
		}
	}
}
