/*
 * Lists premium shop products with a pool of five PremiumFrame objects refilled as the list
 * scrolls. Update runs a Mode state machine. FREE polls frames for buy taps and opens a gacha or
 * coin dialog, or plays an ad. Dialog modes wait for the popup, then start ApiShopBuy in COM,
 * whose result is applied before an optional weapon or hero event. OutGame.Command is set while a
 * purchase flow runs and cleared when the mode returns to FREE.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Garrimex;
using Id;

using OutFrame;
using Web;
using Popup;

public class PremiumTab : BaseTab
{
	private enum Mode {
		NONE = -1,
		FREE,
		DIALOG,
		GACHA_DIALOG,
		COM,
		ADS,
		WEAPON_GET_DIALOG,
		EVENT_BUY,
		EVENT_SUMMON,
	}

	private PremiumTab.Mode		mode_;
	private const int			SHOP_FRAME_MAX = 5;
	/// <summary>
	/// Only five frames exist; Disp fills at most this many visible rows.
	/// </summary>
	private PremiumFrame[]		frames_ = new PremiumFrame[ SHOP_FRAME_MAX ];
	private ShopData			fetch_data_;
	private List<ShopData>		ref_products_;
	private ShopPage.ShopMode   shop_mode_;

	private ApiShopBuy			api_buy_;
	private Web.Api.ResultUnitData          result_hero_;
	private Event.Buy           event_buy_;
	private Event.Summon        event_summon_;
	private Popup.SxCoinWindow	sx_buy_win_;
	private Popup.GachaWindow   gacha_win_;

	private Popup.OneWindow     win_;
	
	public PremiumTab( Garrimex.Atlas atlas , ShopPage.ShopMode mode){
		for( int n = 0; n < frames_.Length; ++n ) { 
			frames_[ n ] = new PremiumFrame( atlas ); 
		}
		shop_mode_ = mode;
		mode_ = Mode.FREE;
		frame_height_ = 0.0f;
		fetch_data_ = null; 
	}
	public override void Destroy() {
		foreach( PremiumFrame frame in frames_ ) { frame.Destroy(); }
		base.Destroy();
	}
	
	/************************************************************/
	/** 初期化 */
	public override void Init( AeLayer range_layer ) {
		ref_products_ = ShopData.GetList( (int)shop_mode_ );
		SwipeInit( range_layer, 0.25f );
		SetItemCount( ref_products_.Count, VIEW_COUNT );
		is_ready_ = true;
	}

	public override void Start() {
		// Reloads the product list only when its count differs from the count last given to
		// SetItemCount.
		if( ref_products_.Count != item_count_ ) {
			ref_products_ = ShopData.GetList( (int)shop_mode_ );
			SetItemCount( ref_products_.Count, VIEW_COUNT );
		}
	}

	public override void End() {
	}

	public override void Update() {
		if( !is_ready_ ) {
			return;
		}
		swipe_.Update();
		switch( mode_ ) {
		case Mode.FREE:
			for( int n = 0; n < frames_.Length; ++n )
			{
				// A touch outside the swipe area returns from Update entirely, skipping the
				// remaining frames.
				if( !SwipeAreaTouchCheck() ) { return; }
				
				if( frames_[ n ].TapBuy ) {
					fetch_data_ = frames_[ n ].DispData;
					if( fetch_data_.CheckBuy() )
					{
						OutGame.Command = true;

						// Hero A and weapon A products use the gacha window, and other paid
						// products the coin window. The break ends the frame loop, so only the
						// first tapped frame is handled.
						if (fetch_data_.CostType != ID.COST_TYPE.AD) {
							if (fetch_data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_HERO_A ||
							    fetch_data_.Origin.ItemMode1 == ID.SHOP_MODE.SPM_WEAPON_A) {
								gacha_win_ = new Popup.GachaWindow( fetch_data_ );
								mode_ = Mode.GACHA_DIALOG;
								
							}else{
								sx_buy_win_ = new Popup.SxCoinWindow( Popup.SxCoinWindow.Mode.USE, fetch_data_ );
								mode_ = Mode.DIALOG;
							}
							break;
						}
						if (fetch_data_.CostType == ID.COST_TYPE.AD) {
							Ads.Play(fetch_data_.Label);
							mode_ = Mode.ADS;
						}
					}
				}
			}			
			break;
			
		case Mode.DIALOG:
			// A confirmed dialog starts the purchase request; a cancelled one returns to FREE and
			// releases OutGame.Command.
			if( sx_buy_win_.Done == true ) {
				if( sx_buy_win_.Result == true ) {
					//通信
					api_buy_ = new ApiShopBuy( fetch_data_.Label );
					mode_ = Mode.COM;
				}
				else {
					mode_ = Mode.FREE;
					OutGame.Command = false;
				}
				sx_buy_win_ = null;
			}
			break;
		case Mode.GACHA_DIALOG:
			if( gacha_win_.Done == true ) {
				if( gacha_win_.Result == true ) {
					//通信
					api_buy_ = new ApiShopBuy( fetch_data_.Label );
					mode_ = Mode.COM;
				}
				else {
					mode_ = Mode.FREE;
					OutGame.Command = false;
				}
				gacha_win_ = null;
			}
			break;
			
		case Mode.COM:
			if( api_buy_.Done == true ) {
				// The coin balance comes from the response before any items are applied.
				CommonData.UpdateSmileCoin( api_buy_.Result.sx_coin );
				mode_ = Mode.FREE;
				OutGame.Command = false;
				if( api_buy_.Result.items != null )
				{
					// Each branch ends the loop, so only the first item with a weapon, hero, money
					// or item entry, checked in that order, is applied.
					foreach( ApiShopBuy.ResultBuyItemData data in api_buy_.Result.items )
					{
						if( data.weapon != null && data.weapon.label != null )
						{
							// The weapon is stored at once. If Event.Buy.Create returns null, a
							// pausing OneWindow announces it instead.
							WeaponData weapon_data = WeaponData.AddWeapon( data.weapon );
							event_buy_ = Event.Buy.Create( weapon_data );
							if( event_buy_ != null )
							{
								mode_ = Mode.EVENT_BUY;
								
								OutGame.Command = true;
							}
							else
							{
								Main.Pause = true;
								win_ = new OneWindow(
									weapon_data.Name + OriginSysText.GetData("DIALOG_SHOP_GET").Text,
									UserText.QUIT_CLOSE );
								mode_ = Mode.WEAPON_GET_DIALOG;
							}
							break;
						}
						else if( data.hero != null && data.hero.label != null )
						{
							// The hero is kept here and added to HeroData only after the summon
							// event is Done.
							result_hero_ = data.hero;
							event_summon_ = Event.Summon.Create( OriginHero.GetData( result_hero_.label ));
							
							mode_ = Mode.EVENT_SUMMON;
							OutGame.Command = true;
							break;
						}
						else if( data.money != string.Empty )
						{
							// Adds the GameCalc shop amount, not a value from the response.
							CommonData.Money += GameCalc.GetShopMoney();
							break;
						}
						else if( data.item != null )
						{
							ShopEffect.System.SetActive( data.item );
							break;
						}
					}
				}
				
				api_buy_ = null;
			}
			break;
		case Mode.ADS:
			Ads.Update();
			if( Ads.Finish ) {
				OutGame.Command = false;
				mode_ = Mode.FREE;
			}
			break;
		case Mode.EVENT_BUY:
			if( event_buy_.Done ) {
				event_buy_ = null;
				OutGame.Command = false;
				mode_ = Mode.FREE;
			}
			break;
		case Mode.EVENT_SUMMON:
			if( event_summon_.Done ) {
				HeroData.AddData( result_hero_ );
				HeroData.Sort();
				
				result_hero_ = null;
				event_summon_ = null;
				
				OutGame.Command = false;
				mode_ = Mode.FREE;
			}
			break;
		case Mode.WEAPON_GET_DIALOG:
			if( !win_.Done )
			{
			}
			else
			{
				win_ = null;
				Main.Pause = false;
				mode_ = Mode.FREE;
			}
			break;
		}
	}

	public override void Disp() {
		if( !is_ready_ ) { return; }
		int n = 0;
		// Row positions start at SwipeY and step down by frame_height_ per product; only products
		// within the display range take a frame.
		float y = SwipeY;
		
		foreach( ShopData data in ref_products_ ) {
			if( IsDispRange( y ) ) {
			   	// Rebinds data on every Disp, passing the swipe so the frame can ignore taps while
			   	// it slides.
			   	frames_[ n ].SetData( data , swipe_ );
				frames_[ n ].Disp( y );
				if( ++n >= SHOP_FRAME_MAX ) { break; }
			}
			y -= frame_height_;
		}
		
		swipe_.DispScrollBar();
	}	
}
