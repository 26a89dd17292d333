/*
 * Confirms buying coins (Mode.GET, with PayShopData) or spending them (Mode.USE, with ShopData),
 * showing the balance before and after. The constructor casts product_data according to mode and
 * leaves the other data field null. CREATE waits for the player and a released touch 0, then fills
 * the title, icon, name, optional bonus line and balances. In USE mode it starts an async icon
 * load, which the top of Update attaches to layer 28 once ready. The dialog plays once and waits
 * for no (layer 18) or yes (layer 16), which sets Result. END stops playback and sets Done on each
 * frame it runs.
 */
namespace Popup
{
	using Garrimex;
	using global::System;
	using UnityEngine;

	public class SxCoinWindow : PauseWindow
	{
		private const String BONUS_TEXT_COLOR = "#ffff00";	// ボーナス表記色
		private const Int32 BONUS_FONT_SIZE = 30;			// ボーナス表記フォントサイズ


		public enum Mode
		{
			GET,	// 購入
			USE,	// 使用

			NONE = -1
		}

		private PayShopData pay_data_;
		private ShopData shop_data_;
		private Mode mode_ = Mode.NONE;
		
		private State state_ = State.NONE;

		private bool purchase_;
		private Garrimex.Atlas icon_atlas_;

		private Garrimex.Text.Environment bonus_env_;

		private enum State
		{
			START,
			CREATE,
			WAIT,
			MAIN,
			SEND,
			RECV,
			END,

			NONE = -1
		}

		public Boolean Result { get; private set; }

		public SxCoinWindow( Mode mode, global::System.Object product_data )
			: base( Id.Atlas.SHOP, Id.Ae.SXCOIN_DIALOG )
		{
			state_ = State.CREATE;

			mode_ = mode;

			// A product_data of the wrong type for the mode makes the cast throw
			// InvalidCastException.
			this.pay_data_ = mode == Mode.GET ? ( PayShopData )product_data : null;
			this.shop_data_ = ( mode == Mode.USE ) ? ( ShopData )product_data : null;

			bonus_env_ = new Garrimex.Text.Environment( 64, TextAlignment.Center, 0, 0, true );
		}

		public override void Update()
		{
			// Runs before the state switch every frame. The null-texture check means the icon is
			// assigned once, after CREATE cleared layer 28 in USE mode.
			if( ae_ != null && ae_.Ready && ae_[28].Texture == null && icon_atlas_ != null && icon_atlas_.Ready )
			{
				ae_[28].Texture = icon_atlas_[ 0 ];
			}

			switch( state_ )
			{
				case State.START:
					state_ = State.CREATE;
					break;

				case State.CREATE:
					if( ae_!= null && ae_.Ready && !Garrimex.Touch.Push(0) )
					{
						ae_[ 29 ].String = OriginSysText.GetData( ( mode_ == Mode.GET ) ? "DIALOG_SHOP_SX_BUY_COIN" : "DIALOG_COM_USE_SX_COIN" ).Text;

						if( mode_ == Mode.GET )
						{
							ae_[ 28 ].Texture = atlas_[ 31 ];
						}
						else
						{
							Id.Atlas icon_id = OriginShop.GetData( shop_data_.Label ).Icon;
							icon_atlas_ = Loader.Atlas.LoadAsync( icon_id );
							ae_[ 28 ].Texture = null;
						}

						ae_[ 27 ].String = ( mode_ == Mode.GET ) ? this.pay_data_.Name : shop_data_.Name;

						// The bonus line appears only when the product has a nonzero Opt1BInt;
						// otherwise layer 26 is blanked.
						if( mode_ == Mode.GET && OriginShop.GetData( pay_data_.Label ).Opt1BInt != 0 )
						{
							OriginShop origin_shop_data = OriginShop.GetData( this.pay_data_.Label );
							ae_[26].Environment = bonus_env_;
							bonus_env_.FontSize = BONUS_FONT_SIZE;
							// Example: Opt1AInt 100 and Opt1BInt 20 build "#ffff00100 + 20 "
							// followed by the bonus text.
							ae_[ 26 ].String = BONUS_TEXT_COLOR
								+ origin_shop_data.Opt1AInt
								+ " + "
								+ origin_shop_data.Opt1BInt
								+ " "
								+ OriginSysText.GetData( "DIALOG_SHOP_SXBONUS" ).Text;
						}
						else
						{
							ae_[ 26 ].String = string.Empty;
						}

						ae_[ 25 ].Number = CommonData.SmileCoin;

						if (mode_ == Mode.GET)
						{
							// Example: 50 coins buying a 100 + 20 product shows 170.
							ae_[22].Number = (CommonData.SmileCoin + OriginShop.GetData(pay_data_.Label).Opt1AInt + OriginShop.GetData(pay_data_.Label).Opt1BInt);
				        }
				        else
						{
							// There is no lower bound here: a Cost of 30 with 20 coins shows -10.
							ae_[22].Number = (CommonData.SmileCoin - shop_data_.Cost);
						}

						if (mode_ == Mode.GET)
						{
							ae_[ 23 ].String = OriginSysText.GetData( "DIALOG_SHOP_BUY_SX_COIN" ).Text;
						}
						else
						{
							ae_[ 23 ].String = OriginSysText.GetData( "DIALOG_SHOP_USE_SX_COIN" ).Text;
						}

						ae_[ 19 ].String = UserText.NO;
						ae_[ 17 ].String = UserText.YES;

						state_ = State.WAIT;
					}
					break;

				case State.WAIT:
					ae_.Loop = false;
					ae_.Play();
					state_ = State.MAIN;
					break;

				case State.MAIN:
					if( ae_[ 18 ].Tap )		// いいえ
					{
						Result = false;
						state_ = State.END;
					}
					else
					{
						if( ae_[16].Tap )	// はい
						{ 
							Result = true;
							state_ = State.END;
						}
					}
					break;

				case State.RECV:
					state_ = State.MAIN;
					break;

				case State.END:
					ae_.Stop();
					state_ = State.END;
					Done = true;
					break;
			}
			if (ae_ != null)
			{
				Garrimex.Graphic.SetLayer(Garrimex.Layer.FRONT);
				ae_.Disp();
				Garrimex.Graphic.SetLayer(Garrimex.Layer.MAIN);
			}
		}

	}
}
