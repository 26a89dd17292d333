/*
 * Draws one row of the premium shop list. The tab calls SetData with a ShopData and then Disp with
 * a y position. Disp writes the product name, text, countdown, stock-limit warning, price display,
 * purchase-lock overlay and icon into layers of the animation player. SetData also starts loading
 * the icon atlas and records whether the page swipe is sliding; TapBuy reads that flag so taps are
 * ignored during a scroll.
 */
using System;
using Garrimex;
using Id;

namespace OutFrame {
/************************************************************/
/** プレミアムタブのフレーム */
public class PremiumFrame : BaseFrame {
	/// <summary>
	/// Divisor for splitting LeftTime into the two countdown numbers: a LeftTime of 125 gives
	/// minute 2 and seconds 5.
	/// </summary>
	private const int TIME = 60;
	
	private ShopData data_;
	
	private Garrimex.Atlas 	icon_atlas_;
	/// <summary>
	/// Copied from the swipe's Slide state on every SetData with non-null data; while true, TapBuy
	/// always returns false.
	/// </summary>
	private bool    swipe_slide_;
	
	public PremiumFrame( Garrimex.Atlas atlas ) : base( atlas, Ae.PREMIUM_LIST ) {
		data_ = null;
		ae_.Loop = false;
		// Layer 16 starts hidden and is shown by Disp only for an active effect or a full hero or
		// weapon list.
		ae_[16].Visible = false;
		ae_.Play();

		swipe_slide_ = false;
	}
	
	public ShopData DispData { get { return data_; } }

	/************************************************************/
	/** リリース処理 */
	public override void Destroy() {
		data_ = null;
		Clear();
	}

	/************************************************************/
	/** 更新処理 */
	public override void Update() {
	}


	public override void Disp( float pos) {
		
		if( ae_ != null && data_ != null ) {
			ae_.Y = pos;
			
			
			ae_[5].String = data_.Name;

			ae_[ 4].String = data_.Text;

			// Cleared on every call because the same frame object is reused for different
			// products, so a limit message must not carry over.
			ae_[20].String = string.Empty;

			// For the two coin modes the text gets an amount from GameCalc in front of it; other
			// modes keep the plain text set just above.
			if( data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_COIN_A ) {
				ae_[ 4].String = GameCalc.GetShopMoneyADS().ToString()
				               + data_.Text;
			}
			else if (data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_COIN_B ) {
				ae_[ 4].String = GameCalc.GetShopMoney().ToString()
				               + data_.Text;
			}
			
			// With no effect, or an inactive one, layers 16 to 19 are hidden; an active effect
			// shows the minute and second counters.
			if( data_.Effect != null ) {
				if( data_.Effect.Active ) {
					int minute  = data_.LeftTime / TIME;
					int seconds = data_.LeftTime % TIME;
					ae_[ 17 ].Visible = true;
					ae_[ 18 ].Visible = true;
					ae_[ 16].Visible = true;
					ae_[ 17 ].Visible = true;
					ae_[ 17 ].Number = minute;
					ae_[ 18].Visible = true;
					ae_[ 18 ].Number = seconds;
					ae_[19].Visible = true;
				} else {
					ae_[ 16 ].Visible = false;
					ae_[ 17 ].Visible = false;
					ae_[ 18 ].Visible = false;
					ae_[ 19 ].Visible = false;
				}
			} else {
				ae_[ 16 ].Visible = false;
				ae_[ 17 ].Visible = false;
				ae_[ 18 ].Visible = false;
				ae_[ 19 ].Visible = false;            
			}

			//上限チェック
			if( (data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_A ||
			     data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_B) == true ) {
				if( HeroData.GetList().Count >= CommonData.HeroMax ) {
					ae_[ 16 ].Visible = true;
					ae_[ 20 ].String = OriginSysText.GetData("INGAME_HERO_FULL").Text;
				}
				else {
					ae_[ 16 ].Visible = false;
					ae_[ 20 ].String = string.Empty;
				}
			}
			else if ((data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_A ||
			     data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_B) == true ) {
				if( WeaponData.GetList().Count >= CommonData.WeaponMax ) {
					ae_[ 16 ].Visible = true;
					ae_[ 20 ].String = OriginSysText.GetData("INGAME_ITEM_FULL").Text;
				}
				else {
					ae_[ 16 ].Visible = false;
					ae_[ 20 ].String = string.Empty;
				}
			}
			
			// The cost type picks the button label, the price number, layer 9 and the button
			// texture (atlas_ 29 or 16). A cost type not listed here leaves these layers as the
			// previous row left them.
			switch( data_.CostType ) {
			case ID.COST_TYPE.MONEY:
				ae_[ 12 ].String = string.Empty;
				ae_[ 11 ].String = string.Empty;
				ae_[ 10 ].String = OriginSysText.GetData("DIALOG_SHOP_BUY").Text;
				ae_[ 7 ].Number = data_.Cost;
				ae_[ 9 ].Visible = false;
				ae_[ 6 ].Texture = atlas_[ 29 ];
				break;
			case ID.COST_TYPE.SXCOIN:
			case ID.COST_TYPE.SXCOIN_PAY:
				ae_[ 12 ].String = string.Empty;
				ae_[ 11 ].String = string.Empty;
				ae_[ 10 ].String = OriginSysText.GetData("DIALOG_SHOP_BUY").Text;
				ae_[ 7 ].Number = data_.Cost;
				ae_[ 9 ].Visible = true;
				ae_[ 6 ].Texture = atlas_[ 16 ];
				break;	
			case ID.COST_TYPE.AD:
				ae_[ 12 ].String = OriginSysText.GetData("DIALOG_SHOP_ADS").Text;
				ae_[ 11 ].String = OriginSysText.GetData("DIALOG_SHOP_PLAY").Text;
				ae_[ 10 ].String = string.Empty;
				ae_[ 7 ].String = string.Empty;
				ae_[ 9 ].Visible = false;
				ae_[ 6 ].Texture = atlas_[ 29 ];
				break;	
			}
			
			// A buyable product hides layers 13 to 15; otherwise they are shown over the row.
			if( data_.CheckBuy() ) {
				ae_[ 13 ].Visible = false;
				ae_[ 15 ].Visible = false;
				ae_[ 14 ].Visible = false;
			}
			else {
				ae_[ 13 ].Visible = true;
				ae_[ 15 ].Visible = true;
				ae_[ 14 ].Visible = true;
			}

			//アイコン（アイテム・武器）
			if( icon_atlas_ != null ) {
				if( icon_atlas_.Ready ) {
					ae_[ 3 ].Texture = icon_atlas_[ 0 ];
				}
			}
			else {
				ae_[ 3 ].Texture = null;
			}
			
			ae_.Disp();
		}
	}
	
	public bool  TapBuy{ get { if( ae_ != null && data_ != null  && !swipe_slide_) { return ae_[ 6 ].Tap; } return false; } }
	/************************************************************/
	/** データ情報登録 */
	public void SetData( ShopData data, Swipe page_swipe ) {
		data_ = data;
		if( data_ != null ) { 
			icon_atlas_ = Loader.Atlas.LoadAsync( OriginShop.GetData( data_.Label ).Icon );
			if( page_swipe.Slide ) {
				swipe_slide_ = true;
			} else {
				swipe_slide_ = false;
			}
		}
	}
}
}
