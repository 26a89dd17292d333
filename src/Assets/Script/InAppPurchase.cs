/*
 * Runs in-app purchasing as a state machine advanced once per call to Update. Init starts it: it
 * fetches the pay shop list from the server into PayShopData, starts Purchaser, and first settles
 * any incomplete store transaction with the server before becoming ready. Buy starts a store
 * purchase. The store callbacks OnProcessPurchase and OnPurchaseFailed then move to server
 * verification, cancel or an error dialog. CompleteApiPurchase finishes the transaction and
 * returns to WAIT. Done stays false while a purchase is in flight, and errors end by loading the
 * "Restart" scene.
 */
namespace IAP
{
	using UnityEngine.Purchasing;

	public static class InAppPurchase
	{
		enum State
		{
			NONE,
			START,
			SHOPLIST_INIT,
			PURCHASER_INIT,
			RESTORE,
			WAIT,
			ERROR_WINDOW,
			SCENE_CHANGE,
			SCENE_CHANGE_FADE,
			CANCEL,
			API_WAIT,
		}
		/// <summary>
		/// START does nothing on its own, so nothing happens until Init moves the state to
		/// SHOPLIST_INIT.
		/// </summary>
		static State state_ = State.START;

		public static bool Done { get; private set; }
		public static bool IsReady { get; private set; }

		static Popup.OneWindow win1_ = null;
		static Popup.TwoWindow win2_ = null;
		static string jump_ = null;
		static Web.ApiGetPayShopList api_get_pay_shop_list_ = null;
		static Web.ApiPurchase api_purchase_ = null;

		public static void Init()
		{
			state_ = State.SHOPLIST_INIT;
			Purchaser.InitializeStart = false;
			Purchaser.InitializeFinish = false;
			IsReady = false;
		}

		public static void Buy( string label )
		{
			// Buy is ignored unless setup is finished and no purchase is in progress, so a second
			// tap during a purchase is dropped.
			if( !IsReady ) return;
			if( state_ != State.WAIT ) return;

			Purchaser.Buy( PayShopData.GetData( label ).ProductID );
			Web.Icon.Active = true;

			// Done is set true again by CompleteApiPurchase, by CANCEL, or when the error dialog
			// closes.
			Done = false;
		}

		public static void Update()
		{
			switch( state_ ) {
			case State.START:
				break;
			case State.SHOPLIST_INIT:
				// The first pass creates the request, and later passes poll it until it is done.
				if( api_get_pay_shop_list_ == null ) {
					api_get_pay_shop_list_ = new Web.ApiGetPayShopList();
				} else if( api_get_pay_shop_list_.Done ) {
					var packages = api_get_pay_shop_list_.Result.list;
					PayShopData.AddData( packages );
					api_get_pay_shop_list_ = null;
					state_ = State.PURCHASER_INIT;
				}
				break;

			case State.PURCHASER_INIT:
				// Purchaser.Init is called on each pass until Purchaser reports InitializeStart.
				if( !Purchaser.InitializeStart ) {
					Web.Icon.Active = true;
					Purchaser.Init();
				} else if( Purchaser.InitializeFinish ) {
					Web.Icon.Active = false;
					var uncompleted_transaction = Purchaser.GetIncompleteTransaction();
					// A transaction left over from an earlier session is verified with the server
					// before normal buying is allowed.
					if( uncompleted_transaction != null ) {
						Done = false;
						api_purchase_ = new Web.ApiPurchase( uncompleted_transaction );
						state_ = State.RESTORE;
					} else {
						IsReady = true;
						Done = true;
						state_ = State.WAIT;
					}
				}
				break;

			case State.RESTORE:
				if( api_purchase_.Done ) {
					CompleteApiPurchase();
					// IsReady is set only after the leftover transaction is settled;
					// CompleteApiPurchase has already moved the state to WAIT.
					IsReady = true;
				}
				break;

			case State.WAIT:
				break;
			case State.API_WAIT:
				if( api_purchase_.Done ) {
					CompleteApiPurchase();
				}
				break;
			case State.ERROR_WINDOW:
				// Once the player closes the error dialog, the pending request is dropped,
				// Main.Pause is cleared and a scene change begins.
				if( win1_.Done ) {
					api_purchase_ = null;
					Done = true;
					Main.Pause = false;
					win1_ = null;
					state_ = State.SCENE_CHANGE;
				}
				break;

			case State.SCENE_CHANGE:
				Garrimex.Fade.Out( 0.5f );
				state_ = State.SCENE_CHANGE_FADE;
				break;

			case State.SCENE_CHANGE_FADE:
				// The scene is loaded only after the fade-out finishes.
				if( Garrimex.Fade.Check() == false ) {
					GameManager.LoadScene( jump_ );
				}
				break;

			case State.CANCEL:
				api_purchase_ = null;
				Done = true;
				state_ = State.WAIT;
				break;
			}
		}

		public static void OnPurchaseFailed( PurchaseFailureReason p )
		{
			Web.Icon.Active = false;

			string error_text = string.Empty;
			// A reason not listed here changes no state and opens no dialog.
			switch( p ) {
			case PurchaseFailureReason.PurchasingUnavailable:
			case PurchaseFailureReason.ExistingPurchasePending:
			case PurchaseFailureReason.PaymentDeclined:
			case PurchaseFailureReason.ProductUnavailable:
			case PurchaseFailureReason.SignatureInvalid:
			case PurchaseFailureReason.Unknown:
				error_text = OriginSysText.GetData( "DIALOG_SHOP_ERROR" ).Text;
				state_ = State.ERROR_WINDOW;
				break;

			case PurchaseFailureReason.UserCancelled:
				state_ = State.CANCEL;
				break;
			}

			if( state_ == State.ERROR_WINDOW ) {
				win1_ = new Popup.OneWindow( error_text, OriginSysText.GetData( "DIALOG_RETURN_TITLE" ).Text );
				// This scene name is what SCENE_CHANGE_FADE loads.
				jump_ = "Restart";
			}
		}

		public static void OnProcessPurchase( Purchaser.TransactionKey transaction_data )
		{
			// Callbacks that arrive before setup is ready, or while another server request is
			// pending, are dropped without starting verification.
			if( !IsReady ) return;
			if( api_purchase_ != null ) return;

			Web.Icon.Active = false;
			api_purchase_ = new Web.ApiPurchase( transaction_data );
			state_ = State.API_WAIT;
		}

		static void CompleteApiPurchase()
		{
			var result = api_purchase_.Result;
			// The coin balance is updated only when the server response includes a value.
			if( result.sx_coin != null ) {
				CommonData.UpdateSmileCoin( result.sx_coin );
			}

			// トランザクション処理を完了させてここでの処理は終了
			Purchaser.CompleteTransaction();
			api_purchase_ = null;
			Done = true;
			state_ = State.WAIT;
		}
	}
}
