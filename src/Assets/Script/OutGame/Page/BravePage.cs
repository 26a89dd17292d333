/*
 * Hero page with three tabs, list, summon and return, that share one atlas and one scroll layer.
 * Init labels the tab menu and sets TAB_INIT. Each Update refreshes the summon-list countdown and
 * then runs a step machine. TAB_INIT initializes the tabs, NORMAL forwards to the active tab and
 * handles menu taps, COIN_DIALOG, LIST_QUICK and LIST_UPDATE fetch a new summon list, and SORT
 * waits for the sort popup.
 */
using UnityEngine;

public class BravePage : BasePage
{
	/// <summary>
	/// Set in the constructor so ListTab can store the hero whose equipment is opened in
	/// HaveHeroProv.
	/// </summary>
	public static BravePage	Instance_ = null;

	/// <summary>
	/// Divisor that splits the countdown seconds into minutes and seconds in MenuListUpdate.
	/// </summary>
	private const int TIME = 60;

	private enum Step
	{
		/// <summary>
		/// Update has no case for NONE, so before Init only the countdown is refreshed.
		/// </summary>
		NONE = -1,
		TAB_INIT,
		NORMAL,
		LIST_UPDATE,
		COIN_DIALOG,
		LIST_QUICK,
		SORT,
	}

	public enum Type
	{
		LIST,
		SUMMON,
		RETURN,
	}

	private Step step_ = Step.NONE;

	private ListTab		tab_list_;
	private SummonTab	tab_summon_;
	private UnSummonTab	tab_unsummon_;

	private Garrimex.AeLayer	range_layer_;									// タブの回転用ロール

	private Garrimex.AePlayer	tab_menu_ae_;

	/// <summary>
	/// The quick request is used after paying coins for an early refresh, and the update request
	/// when the refresh is free.
	/// </summary>
	private Web.ApiSummonListUpdateSoon	api_list_soon_;							// 更新リストの取得
	private Web.ApiSummonListUpdate		api_list_update_;						// 更新リストの取得
	private Popup.ListSortWindow		tab_sort_;
	private Popup.SxCoinWindow			sx_buy_win_;

	public HeroData HaveHeroProv { get; set; }

	public BravePage()
	{
		// アトラス
		atlas_ = Loader.Atlas.Load(Id.Atlas.UNIT);

		// AE
		ae_bg_ = Loader.AePlayer.Load(Id.Ae.UNIT_BG, atlas_, false);
		tab_menu_ae_ = Loader.AePlayer.Load(Id.Ae.UNIT, atlas_, false);

		tab_list_ = new ListTab(atlas_);
		tab_summon_	= new SummonTab(atlas_);
		tab_unsummon_ = new UnSummonTab(atlas_);

		ae_bg_.Loop = false;
		ae_bg_.Play();

		Instance_ = this;
		HaveHeroProv = null;
	}

	//---------------------------------------------------
	// タブ解放Brave
	//---------------------------------------------------
	public override void Destroy()
	{
		// タブ解放
		tab_unsummon_.Destroy();
		// Every tab is destroyed here, so tab_ is cleared because it points at one of them.
		tab_unsummon_ = null;

		tab_summon_.Destroy();
		tab_summon_ = null;

		tab_list_.Destroy();
		tab_list_ = null;
		tab_ = null;

		// AE
		if ( tab_menu_ae_ != null )
		{
			tab_menu_ae_.Delete();
			tab_menu_ae_ = null;
		}
		
		base.Destroy();
	}

	//---------------------------------------------------
	// 初期化
	//---------------------------------------------------
	public override void Init()
	{
		tab_menu_ae_[11].String = OriginSysText.GetData("OG_HERO_LIST_UPDATE").Text;
		// This cost is provisional; MenuListUpdate right below sets or blanks it according to the
		// timer.
		tab_menu_ae_[14].Number = OriginInitial.GetData("UnitListUpdate").InitValueInt;

		tab_menu_ae_[3].String	= OriginSysText.GetData("OG_HERO_LIST").Text;
		tab_menu_ae_[6].String	= OriginSysText.GetData("OG_HERO_EMPLOY").Text;
		tab_menu_ae_[18].String	= OriginSysText.GetData("OG_HERO_RETURN").Text;

		MenuListUpdate();

		tab_menu_ae_.Loop = false;
		tab_menu_ae_.Play();

		// The tabs themselves are initialized on the next Update, using range_layer_ assigned in
		// SetSwipeRect.
		step_ = Step.TAB_INIT;
	}

	//---------------------------------------------------
	// スワイプロール領域設定
	//---------------------------------------------------
	protected override void SetSwipeRect()
	{
		// This background layer is the scroll area passed to all three tabs in TAB_INIT.
		range_layer_ = ae_bg_[3];
		SetSwipeLayer(range_layer_);
	}

	//---------------------------------------------------
	// 動作
	//---------------------------------------------------
	protected override void Update()
	{
		// リストの更新時間
		MenuListUpdate();

		// The countdown is refreshed before the switch, so it keeps running during dialogs and
		// pending requests.
		switch(step_)
		{
			case Step.TAB_INIT:
			tab_list_.Init(range_layer_);
			tab_summon_.Init(range_layer_);
			tab_unsummon_.Init(range_layer_);

			tab_ = tab_list_;
			ChangeTabCursor(Type.LIST);
			step_ = Step.NORMAL;

			// チュートリアル
			if (PlayerPrefs.GetInt(SaveData.TUTORIAL + Popup.TutorialWindow.Type.HERO.ToString()) == 0)
			{
				// The tutorial opens only while the saved flag for the HERO tutorial is 0, which
				// PlayerPrefs also returns when the key is absent.
				tutorial_ = new Popup.TutorialWindow(Popup.TutorialWindow.Type.HERO);
			}
			break;
			
			case Step.NORMAL:
			tab_.Update();

			// TAP入力
			if (!OutGame.PauseTab)
			{
				// team_list
				if (tab_menu_ae_[1].Tap)
				{
					// Menu taps are ignored while OutGame.PauseTab is set, and only the first
					// tapped button in this chain is handled per frame.
					ChangeTabCursor(Type.LIST);
					ChangeTab(tab_list_);
				}
				// summon
				else if (tab_menu_ae_[4].Tap)
				{
					ChangeTabCursor(Type.SUMMON);
					ChangeTab(tab_summon_);
				}
				else if (tab_menu_ae_[16].Tap)
				{
					ChangeTabCursor(Type.RETURN);
					ChangeTab(tab_unsummon_);
				}
				// 追加
				else if (tab_menu_ae_[12].Tap)
				{
					// コインで早期更新する時
					if (CommonData.SmileCoin >= OriginInitial.GetData("UnitListUpdate").InitValueInt && SummonListData.UpdateTime > 0)
					{
						// A paid refresh needs at least the UnitListUpdate cost in coins and a
						// running timer; e.g. 100 coins, cost 50 and 120 s left open this window.
						// At 0 s the refresh is free, and with too few coins and time left nothing
						// happens.
						sx_buy_win_ = new Popup.SxCoinWindow(Popup.SxCoinWindow.Mode.USE, ShopData.GetData("OTHER_SHP002"));

						step_ = Step.COIN_DIALOG;
					}
					// 無料時
					else if(SummonListData.UpdateTime == 0)
					{
						ChangeTab(tab_summon_);
						step_ = Step.LIST_UPDATE;
					}
				}
				else if (tab_menu_ae_[19].Tap)
				{
					if (tab_menu_ae_[12].Visible)
					{
						tab_sort_ = new Popup.ListSortWindow(Popup.ListSortWindow.ListType.HERO);
						step_ = Step.SORT;
					}
				}
			}
			break;

			case Step.COIN_DIALOG:
			if (sx_buy_win_.Done)
			{
				// A true Result means the coin use was confirmed, so the summon tab opens and an
				// early list is requested; otherwise the page returns to NORMAL unchanged.
				if (sx_buy_win_.Result)
				{
					ChangeTab(tab_summon_);
					step_ = Step.LIST_QUICK;
				}
				else
				{
					step_ = Step.NORMAL;
				}

				sx_buy_win_ = null;
			}
			break;
			
			case Step.LIST_QUICK:
			// 次の更新リストの取得
			if (api_list_soon_ == null)
			{
				// The request is created on the first pass and polled on later ones; when it
				// completes the list is replaced whole and the coin balance is taken from the
				// response.
				api_list_soon_ = new Web.ApiSummonListUpdateSoon();
			}
			// リスト取得時
			else if (api_list_soon_.Done)
			{
				SummonListData.Clear();
				CommonData.UpdateSmileCoin(api_list_soon_.Result.sx_coin);
				SummonListData.AddData(api_list_soon_.Result);
				// The active tab gets the new count so its scroll range matches the replaced list.
				tab_.SetItemCount(SummonListData.GetList().Count);
				
				api_list_soon_ = null;

				ChangeTabCursor(Type.SUMMON);
				step_ = Step.NORMAL;
			}
			break;
			
			case Step.LIST_UPDATE:
			// リストの取得
			if (api_list_update_ == null)
			{
				api_list_update_ = new Web.ApiSummonListUpdate();
			}
			// リスト取得時
			else if (api_list_update_.Done)
			{
				SummonListData.Clear();
				SummonListData.AddData(api_list_update_.Result);
				tab_.SetItemCount(SummonListData.GetList().Count);
				
				api_list_update_ = null;

				ChangeTabCursor(Type.SUMMON);
				step_ = Step.NORMAL;
			}
			break;

			case Step.SORT:
			if (tab_sort_.Done)
			{
				step_ = Step.NORMAL;
				// The sort window is deleted only after it reports Done.
				tab_sort_.Delete();
				tab_sort_ = null;
			}
			break;
		}
	}

	//---------------------------------------------------
	// 描画
	//---------------------------------------------------
	protected override void Disp()
	{
		if ( tab_ != null )
		{
			tab_.Disp();
		}

		if ( tab_menu_ae_ != null )
		{
			// The menu draws over the tab on MAIN, and the layer is reset to BACK afterwards.
			Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			tab_menu_ae_.Disp();
			Garrimex.Graphic.SetLayer(Garrimex.Layer.BACK);
		}
	}

	//----------------------------------------------
	// 再開
	//----------------------------------------------
	public override void Start()
	{
		ae_bg_.Play();
		// Resuming always returns to the list tab, while End forwards to whichever tab is active.
		ChangeTab(tab_list_);
	}

	//----------------------------------------------
	// 終了
	//----------------------------------------------
	public override void End()
	{
		ae_bg_.Stop();
		tab_.End();
	}

	//----------------------------------------------
	// メニュー更新
	//----------------------------------------------
	private void MenuListUpdate()
	{
		int num = SummonListData.UpdateTime;

		// UpdateTime in seconds, e.g. 125 gives 2 minutes and 5 seconds.
		int m = num / TIME;
		int s = num % TIME;
		
		tab_menu_ae_[10].Number = m;
		tab_menu_ae_[9].Number = s;
		// While time remains the button offers a quick refresh with its coin cost shown; at 0 it
		// offers a free update and the cost is blanked.
		if (num > 0)
		{
			tab_menu_ae_[13].String = OriginSysText.GetData("OG_HERO_QUICK").Text;
			tab_menu_ae_[15].Visible = true;
			tab_menu_ae_[14].Number = OriginInitial.GetData("UnitListUpdate").InitValueInt;
		}
		else
		{
			tab_menu_ae_[13].String = OriginSysText.GetData("OG_HERO_UPDATE").Text;
			tab_menu_ae_[15].Visible = false;
			tab_menu_ae_[14].String = string.Empty;
		}
	}

	//---------------------------------------------------
	// 言語変更
	//---------------------------------------------------
	public override void ChangeLanguage()
	{
		tab_menu_ae_[11].String = OriginSysText.GetData("OG_HERO_LIST_UPDATE").Text;

		tab_menu_ae_[3].String	= OriginSysText.GetData("OG_HERO_LIST").Text;
		tab_menu_ae_[6].String	= OriginSysText.GetData("OG_HERO_EMPLOY").Text;
		tab_menu_ae_[18].String	= OriginSysText.GetData("OG_HERO_RETURN").Text;
	}

	//----------------------------------------------
	// タブのカーソルの変更
	//----------------------------------------------
	public void ChangeTabCursor(Type tab)
	{
		// Only the selected tab's cursor is shown, and the sort button and label appear on the
		// list and return tabs but not on summon.
		switch(tab)
		{
			case Type.LIST:
			tab_menu_ae_[2].Visible = true;
			tab_menu_ae_[5].Visible = false;
			tab_menu_ae_[17].Visible = false;
			tab_menu_ae_[19].Visible = true;
			tab_menu_ae_[20].String = OriginSysText.GetData("INGAME_SORT").Text;
			break;

			case Type.SUMMON:
			tab_menu_ae_[2].Visible = false;
			tab_menu_ae_[5].Visible = true;
			tab_menu_ae_[17].Visible = false;
			tab_menu_ae_[19].Visible = false;
			tab_menu_ae_[20].String = string.Empty;
			break;

			case Type.RETURN:
			tab_menu_ae_[2].Visible = false;
			tab_menu_ae_[5].Visible = false;
			tab_menu_ae_[17].Visible = true;
			tab_menu_ae_[19].Visible = true;
			tab_menu_ae_[20].String = OriginSysText.GetData("INGAME_SORT").Text;
			break;
		}
	}
}
