/*
 * Shop page driven by a small state machine each frame. Start asks the server for the item list;
 * LIST_GET waits for it and fills ShopData; TAB_INIT builds both tabs on the swipe area; MAIN
 * handles the tab buttons and the coin button; PAYMENT and COIN_BUY wait for the payment notice
 * and then the store purchase. The constructor loads the atlas and animations used by both tabs,
 * and Init and Start each set the first step. The in-app purchase system is updated every frame
 * whatever the step.
 */
using UnityEngine;
using Garrimex;

using Popup;

public class ShopPage : BasePage
{
	/// <summary>ショップのタブ（OriginShop.Tab / OriginShopTab の番号）</summary>
	public enum ShopMode {
		PREMIUM = 0,	// プレミアム
		BARGAIN,		// お買い得
	}

	private enum Step {
		NONE = -1,
		LIST_GET = 0	// 商品の残り回数の取得
		,TAB_INIT
		,MAIN
		,PAYMENT		// 資金決済法の表示
		,COIN_BUY		// コイン購入中
	}
	private PremiumTab premium_tab_;
	private PremiumTab bargain_tab_;
	private Garrimex.AePlayer top_ae_;
	private AeLayer range_layer_;
	private Payment payment_;
	private Web.ApiGetShopList api_list_;
	private Step step_ = Step.NONE;

	public ShopPage() {
		atlas_ = Loader.Atlas.Load( Id.Atlas.SHOP );
		ae_bg_ = Loader.AePlayer.Load( Id.Ae.SHOP_BG, atlas_, false );
		top_ae_ = Loader.AePlayer.Load( Id.Ae.SHOP_TOP, atlas_, false );

		premium_tab_ = new PremiumTab( atlas_, ShopMode.PREMIUM );
		bargain_tab_ = new PremiumTab( atlas_, ShopMode.BARGAIN );
		// The premium tab is shown first; Init also puts the tab cursor on it.
		tab_ = premium_tab_;

		ae_bg_.Loop = false;

		ae_bg_.Play();
	}

	/************************************************************/
	/** リリース処理 */
	public override void Destroy() {
		premium_tab_.Destroy();
		premium_tab_ = null;
		bargain_tab_.Destroy();
		bargain_tab_ = null;
		tab_ = null;

		if( top_ae_ != null ) {
			top_ae_.Delete();
			top_ae_ = null;
		}
		base.Destroy();
	}

	/************************************************************/
	/** 初期化処理 */
	public override void Init() {
		ChangeLanguage();
		ChangeTabCursor( ShopMode.PREMIUM );
		// The coin button's selected look stays hidden until a purchase starts and is hidden again
		// when it completes.
		top_ae_[ AeShop_Top.SXCOINBUYBUTTON_SELECT ].Visible = false;

		top_ae_.Loop = false;
		top_ae_.Play();

		// 課金商品の取得と課金の準備
		IAP.InAppPurchase.Init();

		step_ = Step.TAB_INIT;
	}

	/************************************************************/
	/** スワイプ領域を指定してください */
	protected override void SetSwipeRect() {
		// range_layer_ is read later in TAB_INIT, which gives it to both tabs.
		range_layer_ = ae_bg_[ AeShop_Bg.LISTPOS ];
		SetSwipeLayer( range_layer_ );
	}

	protected override void Update() {
		IAP.InAppPurchase.Update();

		switch( step_ ) {
		case Step.LIST_GET:
			if( api_list_.Done ) {
				ShopData.Init();
				ShopData.AddData( api_list_.Result.list );
				api_list_ = null;
				// ShopData is reset and refilled before TAB_INIT rebuilds the tabs.
				step_ = Step.TAB_INIT;
			}
			break;

		case Step.TAB_INIT:	//ここでスワイプの初期設定
			premium_tab_.Init( range_layer_ );
			bargain_tab_.Init( range_layer_ );
			step_ = Step.MAIN;

			// チュートリアル
			if( PlayerPrefs.GetInt( SaveData.TUTORIAL + TutorialWindow.Type.SHOP.ToString() ) == 0 ) {
				// A saved value of 0 under the shop tutorial key means the tutorial has not been
				// shown yet, so the window is created.
				tutorial_ = new TutorialWindow( TutorialWindow.Type.SHOP );
			}
			break;

		case Step.MAIN:
			tab_.Update();

			// Tab and coin buttons are ignored while OutGame.PauseTab is set; only one button is
			// handled per frame, checked in the order premium, bargain, coin.
			if( !OutGame.PauseTab ) {
				if( top_ae_[ AeShop_Top.PREMIUMBUTTON ].Tap ) {
					ChangeTabCursor( ShopMode.PREMIUM );
					ChangeTab( premium_tab_ );
				}
				else if( top_ae_[ AeShop_Top.BARGAINBUTTON ].Tap ) {
					ChangeTabCursor( ShopMode.BARGAIN );
					ChangeTab( bargain_tab_ );
				}
				// コイン購入（準備ができてから）
				else if( top_ae_[ AeShop_Top.SXCOINBUYBUTTON ].Tap && IAP.InAppPurchase.IsReady ) {
					top_ae_[ AeShop_Top.SXCOINBUYBUTTON_SELECT ].Visible = true;
					payment_.Start();
					step_ = Step.PAYMENT;
				}
			}
			break;

		case Step.PAYMENT:
			payment_.Update();
			// The purchase is placed only after the payment notice is done, and it uses the first
			// entry of the PayShopData list.
			if( payment_.Done ) {
				// 定額コインの商品
				IAP.InAppPurchase.Buy( PayShopData.GetList()[ 0 ].Label );
				step_ = Step.COIN_BUY;
			}
			break;

		case Step.COIN_BUY:
			// The button highlight goes off and control returns to MAIN once the store reports
			// done.
			if( IAP.InAppPurchase.Done ) {
				top_ae_[ AeShop_Top.SXCOINBUYBUTTON_SELECT ].Visible = false;
				step_ = Step.MAIN;
			}
			break;
		}
	}

	protected override void Disp() {
		if( tab_ != null ) { tab_.Disp(); }

		if( top_ae_ != null ) {
			// The top animation is drawn on MAIN, and the target is then set back to BACK for any
			// later drawing this frame.
			Garrimex.Graphic.SetLayer( Garrimex.Layer.MAIN );
			top_ae_.Disp();
			Garrimex.Graphic.SetLayer( Garrimex.Layer.BACK );
		}
	}

	public override void Start() {
		ae_bg_.Play();
		// 開くたびに商品の残り回数を取り直して、タブを作り直す
		api_list_ = new Web.ApiGetShopList();
		step_ = Step.LIST_GET;
	}

	public override void End() {
		ae_bg_.Stop();
	}

	public override void ChangeLanguage() {
		// Tab labels are read by tab number from OriginShopTab, so the ShopMode values must match
		// its rows.
		top_ae_[ AeShop_Top.PREMIUMBUTTON_TEXT ].String = OriginShopTab.GetData( (int)ShopMode.PREMIUM ).Text;
		top_ae_[ AeShop_Top.BARGAINBUTTON_TEXT ].String = OriginShopTab.GetData( (int)ShopMode.BARGAIN ).Text;
		top_ae_[ AeShop_Top.BUYBUTTON_TEXT ].String = OriginSysText.GetData( "DIALOG_SHOP_SX_BUY_COIN" ).Text;
	}

	/************************************************************/
	/** タブのカーソルの変更 */
	private void ChangeTabCursor( ShopMode mode ) {
		top_ae_[ AeShop_Top.PREMIUMBUTTON_SELECT ].Visible = ( mode == ShopMode.PREMIUM );
		top_ae_[ AeShop_Top.BARGAINBUTTON_SELECT ].Visible = ( mode == ShopMode.BARGAIN );
	}
}
