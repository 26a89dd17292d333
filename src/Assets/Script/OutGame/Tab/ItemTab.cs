/*
 * Shows a scrollable list of owned items, each of which can be sold. In FREE, a sell tap sets
 * Main.Pause and opens an ItemSellWindow. SELL sends Web.ApiItemSell when a quantity above zero
 * was chosen; otherwise it unpauses. SELL2 waits for the request and for Web.System and Web.Icon
 * to go idle, then applies the sale, reloads the list from ItemData.GetList, resizes the swipe
 * area and unpauses. Disp reuses FRAME_MAX frames for the items in view.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemTab : BaseTab
{
	private enum Mode
	{
		FREE = 0,
		SELL,
		SELL2,
	}

	private Mode						mode_;

	//アイテムフレーム、個別表示
	private OutFrame.ItemFrame[]		frames_ = new OutFrame.ItemFrame[FRAME_MAX];


	//アイテム売却処理の変数
	private Web.ApiItemSell				api_sell_		= null;
	private Popup.ItemSellWindow		item_sell_win_	= null;

	//売却時に表示される、一時的にアイテムデータ情報を保持
	private ItemData					fetch_data_		= null;

	//アイテムの所持データ
	//リファレンスは参照型
	private List<ItemData>				ref_have_items_ =  null;

	//コンストラクタ
	public ItemTab(Garrimex.Atlas atlas)
	{	//一回のフレームの表示は５つ
		for(int i = 0; i < FRAME_MAX; i++)
		{
			frames_[i] = new OutFrame.ItemFrame(atlas);
		}
		
		fetch_data_		= null;
		//通常状態
		mode_			= Mode.FREE;
		//アイテムの情報を取得
		ref_have_items_ = ItemData.GetList();
	}

	//破棄
	public override void Destroy()
	{
		foreach (OutFrame.ItemFrame frame in frames_)
		{
			frame.Destroy();
		}
		base.Destroy();
	}

	/**
	 * @brief 初期化
	 */
	public override void Init(Garrimex.AeLayer range_layer)
	{	//スワイプの初期化
		SwipeInit(range_layer, 0.25f);
		//表示数を所持アイテム数に
		SetItemCount(ref_have_items_.Count, VIEW_COUNT);
		is_ready_		= true;
	}

	public override void Start()
	{
		// The swipe list is resized only when the item count differs from item_count_; equal
		// counts leave it as it is.
		if(ref_have_items_.Count != item_count_)
		{
			SetItemCount(ref_have_items_.Count, VIEW_COUNT);
		}
	}

	public override void End()
	{
	}

	/// <summary>
	/// アイテムタブの更新処理
	/// </summary>
	public override void Update()
	{
        
        if (!is_ready_)
		{
			return;
		}
        //画面スワイプの更新
        swipe_.Update();
		
		switch(mode_)
		{
		case Mode.FREE:
			if(ref_have_items_.Count != item_count_)
			{
				SetItemCount(ref_have_items_.Count, VIEW_COUNT);
			}
			
			//フレームごとに売却ボタンを確認
			for(int i = 0; i < frames_.Length; i++)
			{	//タッチ判定ができなければ終了
				// A touch outside the swipe area ends the whole Update for this frame, not only
				// the loop.
				if(!SwipeAreaTouchCheck())
				{
					return;
				}
				//売却ボタンのタップを検知した時
				if(frames_[i].TapSale)
				{	//タップした値を取得
					fetch_data_ = frames_[i].DispData;
					//ポーズ状態へ移行
					Main.Pause  = true;
					//アイテムの売却数を確認するポップアップを表示
					item_sell_win_	= new Popup.ItemSellWindow(fetch_data_);
					//ステップを更新
					mode_ = Mode.SELL;
					break;
				}
			}
			break;
		//売却数の選択中
		case Mode.SELL:
			if(item_sell_win_.Done)
			{
				// TotalUp is the quantity chosen in the popup; choosing 3 sends a request to sell
				// 3 of fetch_data_, while 0 cancels.
				if(item_sell_win_.TotalUp > 0)
				{
					api_sell_	= new Web.ApiItemSell(fetch_data_, item_sell_win_.TotalUp);
					mode_		= Mode.SELL2;
				}
				else
				{
					Main.Pause	= false;
					mode_		= Mode.FREE;
				}
			}
			break;
		//売却データの取得
		case Mode.SELL2:
			//売却通信が完了し、通信中でなければ
			if(api_sell_.Done && !Web.System.Active && !Web.Icon.Active)
			{
				ItemData.UpdateSell(fetch_data_);
				
				// The list is fetched again after UpdateSell, and the swipe list is resized to its
				// new count.
				ref_have_items_ = ItemData.GetList();
				SetItemCount(ref_have_items_.Count, VIEW_COUNT);
				
				item_sell_win_	= null;
				api_sell_		= null;
				Main.Pause		= false;
				mode_			= Mode.FREE;
			}
			break;
		}
	}

    /// <summary>
    /// 描画処理
    /// </summary>
	public override void Disp()
	{
		// An icon atlas load is requested for every owned item on each draw, before the ready
		// check and whatever the scroll position.
		for(int i = 0; i < ItemData.GetList().Count; i++)
		{
			Loader.Atlas.LoadAsync(ItemData.GetList()[i].Icon);
		}
		
		if(!is_ready_)
		{
			return;
		}
		
		int count= 0;
		//フレームの位置を指定するために必要な下へスワイプしたときの値
		float posY = SwipeY; 
		foreach(ItemData data in ref_have_items_)
		{	//所持アイテムごとに表示を行う
			// Items out of range only move posY down; frames are filled in list order, and the
			// loop stops once FRAME_MAX have been drawn.
			if(IsDispRange(posY))
			{
				frames_[count].SetData(data);
				//表示
				frames_[count++].Disp(posY);
				//フレーム数に達したら終了
				if(count >= FRAME_MAX)
				{
						break;
				}
			}
			posY -= frame_height_;
		}
		//スクロールバーの表示
		swipe_.DispScrollBar();
	}
}
