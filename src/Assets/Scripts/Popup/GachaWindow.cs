/*
 * Confirms a gacha draw from one shop entry, showing its name, the coin balance now and the
 * balance after paying its cost, and records yes or no in Result. CREATE waits for readiness and
 * no held touch, fills the texts and starts an asynchronous load of the entry's icon atlas. The
 * top of each Update assigns that atlas's first texture once both are ready. WAIT starts the
 * animation, MAIN waits for a tap, and END stops the animation and sets Done. The dialog is drawn
 * after the state switch every frame.
 */
using UnityEngine;
using Garrimex;


namespace Popup
{
	/// <summary>
	/// ガチャ画面
	/// </summary>
	public class GachaWindow : PauseWindow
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
			/// <summary>終了</summary>
			END,
			/// <summary>なし</summary>
			NONE = -1,
		}

		ShopData	shop_data_;					// ショップデータ
		bool		purchase_;					// 購入に成功したか
		State		state_ = State.NONE;		// ウィンドウの状態
		/// <summary>
		/// Stays null until CREATE starts the load, so the icon check at the top of Update does
		/// nothing before then.
		/// </summary>
		Atlas		icon_atlas_ = null;			// ガチャのアイコンのアトラス
		OneWindow	win1_;						// 確認win

		/// <summary> 結果（ガチャ実行するか） </summary>
		public bool Result{ get; private set; }

		// -----------------------------------------------
		//	コンストラクタ
		// -----------------------------------------------
		public GachaWindow( ShopData shop_data ) : base( Id.Atlas.SHOP, Id.Ae.GACHA_DIALOG )
		{
			state_ = State.CREATE;
			shop_data_ = shop_data;
		}


		// -----------------------------------------------
		//	更新
		// -----------------------------------------------
		public override void Update()
		{
			// アイコン設定
			if( ae_ != null && ae_.Ready && ae_[27].Texture == null && icon_atlas_ != null && icon_atlas_.Ready )
			{
				ae_[27].Texture = icon_atlas_[ 0 ];
			}


			switch ( state_ )
			{
			case State.START:		//	二重呼び出し防止
				state_ = State.CREATE;
				break;

			case State.CREATE:		//	生成完了待ち
				if ( ae_ != null && ae_.Ready && !Garrimex.Touch.Push(0) )
				{
					//ウィンドウ表示初期設定
					ae_[30].String = OriginSysText.GetData( "DIALOG_COM_USE_SX_COIN" ).Text;

					// アイコン更新
					var image = OriginShop.GetData( shop_data_.Label ).Icon;
					icon_atlas_ = Loader.Atlas.LoadAsync( image );
					// Clearing the texture lets the check at the top of Update assign the icon
					// from the newly loading atlas.
					ae_[27].Texture = null;

					ae_[26].String  = shop_data_.Name;

					// 所持コイン表示
					ae_[25].Number = CommonData.SmileCoin;

					// 使用後コイン表示
					ae_[22].Number = CommonData.SmileCoin - shop_data_.Cost;
					ae_[23].String  = OriginSysText.GetData( "DIALOG_SHOP_USE_SX_COIN" ).Text;

					ae_[19].String	= UserText.NO;
					ae_[17].String	= UserText.YES;
					ae_[29].String  = OriginSysText.GetData( "DIALOG_SHOP_RATE" ).Text;

					state_ = State.WAIT;
				}
				break;

			case State.WAIT:	//	生成完了待ち
				ae_.Loop = false;
				ae_.Play();
				state_ = State.MAIN;
				break;

			case State.MAIN:
				// 「いいえ」
				if ( ae_[18].Tap )
				{
					Result = false;
					state_ = State.END;
				}
				// 「はい」
				else if( ae_[16].Tap )
				{
					Result = true;
					state_ = State.END;
				}
				else if( ae_[28].Tap )
				{
					Application.OpenURL("https://gacha-rates.example/?page_id=269");
					Main.Pause = true;
				}
				break;

			case State.END:
				ae_.Stop();
				// Moving to NONE means Stop and Done run only once.
				state_ = State.NONE;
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
