/*
 * Sells one item stack in three ways: all held units, 10 units, or 1 unit. A tap in MAIN lowers
 * data_.Num, adds to TotalUp and stores the proceeds in sell_cost_. The next frame, DISP_UPDATE
 * adds those proceeds to CommonData.Money and refreshes the counts, prices and overlays. The icon
 * atlas starts loading in the constructor, and WAIT holds until it is ready before playing. Each
 * button has three overlay layers that are shown when it cannot be used.
 */
using UnityEngine;
using Garrimex;


namespace Popup
{
	/// <summary>
	/// アイテム売却画面
	/// </summary>
	public class ItemSellWindow : OutGameWindow
	{
		/// <summary>
		/// ウィンドウの状態
		/// </summary>
		enum State
		{
			/// <summary>初期化宣言</summary>
			START,
			/// <summary>初期化</summary>
			CREATE,
			/// <summary>待機</summary>
			WAIT,
			/// <summary>メイン</summary>
			MAIN,
			/// <summary>処理送り</summary>
			SEND,
			/// <summary>表示更新</summary>
			DISP_UPDATE,
			/// <summary>終了</summary>
			END,
			/// <summary>なし</summary>
			NONE = -1,
		}

		ItemData	data_;		//	アイテムデータ
		Atlas		icon_;		//	アイコン素材
		long		sell_cost_;	//	売却額
		State		state_ = State.NONE;	//	ウィンドウの状態
		/// <summary>
		/// Counts the units sold over the window's lifetime, across repeated sales.
		/// </summary>
		SecurityInt		total_up_ = new SecurityInt(0);	// 売却した数の合計

		/// <summary> 売却した数の合計 </summary>
		public int TotalUp { get { return total_up_.Value; } private set { total_up_.Value = value; } }

		// -----------------------------------------------
		//	コンストラクタ
		// -----------------------------------------------
		public ItemSellWindow( ItemData data ) : base( Id.Atlas.ITEM_LIST, Id.Ae.SELL_DIALOG )
		{
			data_ = data;
			state_ = State.CREATE;
			TotalUp = 0;

			// The load starts here, so CREATE can assign the icon at once if it is already ready;
			// otherwise WAIT assigns it.
			icon_ = Loader.Atlas.LoadAsync( data.Icon );

			// Wraps the price layers for the all, 10 and 1 sale buttons.
			ae_[39] = new AeLayerNumberAbbr( ae_[39] );
			ae_[34] = new AeLayerNumberAbbr( ae_[34] );
			ae_[29] = new AeLayerNumberAbbr( ae_[29] );
		}


		// -----------------------------------------------
		//	更新
		// -----------------------------------------------
		public override void Update()
		{
			switch ( state_ )
			{
			case State.CREATE:

				//ウィンドウ表示初期設定
				ae_[63].String = OriginSysText.GetData( "OG_COM_SALE" ).Text;
				ae_[62].String = data_.Name;
				ae_[60].Number = data_.Num;

				// アイテム効果レアリティはオリジンの番号に+1にして表示
				var rarity = data_.Origin.Rank + 1;

				ae_[59].Number   = rarity;
				ae_[61].String= data_.Origin.Text;

				if( data_.Num > 0 )
				{
					// The sell-all price is the unit price times the held count, so a price of 50
					// with 7 held shows 350. With none held the count is 0 and the overlays are
					// shown.
					long num1_cost = data_.Origin.SellPrice * data_.Num;
					ae_[39].Number = num1_cost;
					ae_[38].Number = data_.Num;
					ae_[43].Visible = false;
					ae_[42].Visible = false;
					ae_[41].Visible = false;
				}
				else
				{
					ae_[38].Number = 0;
					ae_[43].Visible = true;
					ae_[42].Visible = true;
					ae_[41].Visible = true;
				}


				ae_[37].String = OriginSysText.GetData( "OG_COM_SALE" ).Text;
				// The 10-unit button always shows 10 as its count, but its price only appears when
				// at least 10 are held.
				long num10_cost = data_.Origin.SellPrice * 10;
				if( data_.Num >= 10 )
				{
					ae_[34].Number = num10_cost;
					ae_[46].Visible = false;
					ae_[45].Visible = false;
					ae_[44].Visible = false;
				}
				else
				{
					ae_[34].Number = 0;
					ae_[46].Visible = true;
					ae_[45].Visible = true;
					ae_[44].Visible = true;
				}
				ae_[33].Number = 10;


				ae_[32].String = OriginSysText.GetData( "OG_COM_SALE" ).Text;
				if( data_.Num > 0 )
				{
					ae_[29].Number = data_.Origin.SellPrice;
					ae_[49].Visible = false;
					ae_[48].Visible = false;
					ae_[47].Visible = false;
				}
				else
				{
					ae_[29].Number = 0;
					ae_[49].Visible = true;
					ae_[48].Visible = true;
					ae_[47].Visible = true;
				}
				ae_[28].Number = 1;

				ae_[27].String = OriginSysText.GetData( "OG_COM_SALE" ).Text;

				ae_[24].Number = CommonData.Money > CommonData.DETAIL_VALUE_DISP_MAX ? CommonData.DETAIL_VALUE_DISP_MAX : CommonData.Money;

				if ( icon_.Ready )
				{
					ae_[54].Texture = icon_[0];
				}

				ae_[17].String = UserText.BACK;

				state_ = State.WAIT;
				break;

			case State.WAIT:
				// The animation starts only after the icon texture can be set.
				if ( !icon_.Ready )
				{
					break;
				}
				ae_[54].Texture = icon_[0];
				ae_.Loop = false;
				ae_.Play();
				state_ = State.MAIN;
				break;

			case State.MAIN:
				if ( ae_[16].Tap )
				{
					ae_.Stop();
					state_ = State.END;
				}
				else if ( ae_[36].Tap && ( data_.Num > 0 ) )
				{
					// The proceeds are computed before Num is cleared, so selling all uses the
					// count held before the sale.
					sell_cost_ = data_.Origin.SellPrice * data_.Num;
					TotalUp += data_.Num;
					data_.Num = 0;
					state_ = State.DISP_UPDATE;
				}
				else if ( ae_[31].Tap && ( data_.Num >= 10 ) )
				{
					sell_cost_ = data_.Origin.SellPrice * 10;
					TotalUp += 10;
					data_.Num -= 10;
					state_ = State.DISP_UPDATE;
				}
				else if ( ae_[26].Tap && ( data_.Num > 0 ) )
				{
					sell_cost_ = data_.Origin.SellPrice;
					TotalUp += 1;
					data_.Num -= 1;
					state_ = State.DISP_UPDATE;
				}
				break;

			case State.DISP_UPDATE:
				// ここでお金加算
				CommonData.Money += sell_cost_;
				sell_cost_ = 0;

				//ウィンドウ表示初期設定
				ae_[60].Number = data_.Num;

				if( data_.Num > 0 )
				{
					long num1_cost = data_.Origin.SellPrice * data_.Num;
					ae_[39].Number = num1_cost;
					ae_[38].Number = data_.Num;
					ae_[43].Visible = false;
					ae_[42].Visible = false;
					ae_[41].Visible = false;
				}
				else
				{
					ae_[38].Number = 0;
					ae_[43].Visible = true;
					ae_[42].Visible = true;
					ae_[41].Visible = true;
				}


				// Reuses the local declared in the CREATE section. C# scopes it to the whole
				// switch block, and it is assigned here before use.
				num10_cost = data_.Origin.SellPrice * 10;
				if( data_.Num >= 10 )
				{
					ae_[46].Visible = false;
					ae_[45].Visible = false;
					ae_[44].Visible = false;
					ae_[34].Number = num10_cost;
				}
				else
				{
					ae_[46].Visible = true;
					ae_[45].Visible = true;
					ae_[44].Visible = true;
					ae_[34].Number = 0;
				}

				if( data_.Num > 0 )
				{
					ae_[49].Visible = false;
					ae_[48].Visible = false;
					ae_[47].Visible = false;
					ae_[29].Number = data_.Origin.SellPrice;
				}
				else
				{
					ae_[49].Visible = true;
					ae_[48].Visible = true;
					ae_[47].Visible = true;
					ae_[29].Number = 0;
				}

				// 売却したものがお金に加算され総額表示違うため足して確認表示してるだけ
				ae_[24].Number = CommonData.Money > CommonData.DETAIL_VALUE_DISP_MAX ? CommonData.DETAIL_VALUE_DISP_MAX : CommonData.Money;

				// メインへ
				state_ = State.MAIN;
				break;

			case State.END:
				ae_.Stop();
				// The atlas reference is dropped as the window finishes.
				icon_ = null;
				Done = true;
				break;
			}

			if ( ae_ != null )
			{
				Garrimex.Graphic.SetLayer( Garrimex.Layer.FRONT );
				ae_.Disp();
				Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
			}
		}
	}
}
