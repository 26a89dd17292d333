/*
 * Wraps Unity IAP in a single persistent component. Init replaces any earlier instance and copies
 * the shop data into ProductData entries. It registers each entry as a consumable product and
 * starts asynchronous initialization. OnInitialized keeps the store controller, swaps in localized
 * prices, drops products the store cannot sell, and records a leftover receipt as the incomplete
 * transaction. ProcessPurchase always answers Pending and hands a TransactionKey to InAppPurchase,
 * so a purchase is confirmed to the store only when CompleteTransaction calls
 * ConfirmPendingPurchase. Most of the static members read Instance, so Init has to run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;


namespace IAP
{
	public class Purchaser : MonoBehaviour, IStoreListener
	{
		/// <summary>
		/// Single live instance; each Init call destroys the previous one and replaces it.
		/// </summary>
		static Purchaser Instance = null;

		public class ProductData
		{
			/// <summary>
			/// Price holds the shop data's price as text until OnInitialized replaces it with the
			/// store's localized price string.
			/// </summary>
			public string Label;		// 商品ラベル.(Androidのみ使用)
			public int Icon;			// 商品アイコン。Androidのみ使用で、Appleの場合は利用しない
			public string Name;			// 商品名
			public string Price;		// Appleは初期化中に仕込まれるが、Androidでは初期化前に与える
			public string ProductID;	// 商品ID
			public string Text;			// 説明文
		}

		/// <summary>
		/// 商品情報
		/// </summary>
		List<ProductData> mProductList = new List<ProductData>();

		/// <summary>
		/// トランザクションキー.
		/// 購入時にAndroidへ渡し、結果と一緒にかえってくる.
		/// 購入結果をサーバへリクエストすると、これらの情報と決済結果が渡ってくる.
		/// </summary>
		public class TransactionKey
		{
			/// <summary>
			/// Receipt starts as the store transaction ID and is replaced by the purchase token
			/// when the receipt parses, or by an empty string when parsing throws.
			/// </summary>
			public string OrderId;
			public string ProductId;
			public string Receipt;
			public string Item;
			public string Signature;
			public string DeveloperPayLoad;

			/// <summary>
			/// Holds the inner purchase JSON text that Signature was delivered with.
			/// </summary>
			public string ReceiptJson;
		}


		

		const string GOOGLE_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		/// <summary>
		/// Reset to 0 by each Buy call; OnPurchaseFailed retries only while the count is 1.
		/// </summary>
		int mFailedCount = 0;

		/// <summary>
		/// Holds at most one transaction; set by OnInitialized or ProcessPurchase and cleared by
		/// CompleteTransaction.
		/// </summary>
		TransactionKey incomplete_transaction_;

		IStoreController mStoreController;


		/// <summary>
		/// Runs when Init destroys an earlier instance, and on other destruction; it drops the
		/// controller and the product list.
		/// </summary>
		void OnDestroy()
		{
			incomplete_transaction_ = null;
			mStoreController = null;

			if (mProductList != null)
			{
				mProductList.Clear();
				mProductList = null;
			}
		}


		public static bool InitializeStart = false;
		/// <summary>
		/// Set by both the success and the failure callback, so it means initialization has ended,
		/// not that it succeeded.
		/// </summary>
		public static bool InitializeFinish = false;


		/// <summary>
		/// IAPの初期化を行う
		/// </summary>
		public static void Init()
		{
			InitializeStart = true;

			// Unity's Destroy takes effect at the end of the frame, so the old object can briefly
			// coexist with the new one.
			if (Instance != null)
			{
				Destroy(Instance.gameObject);
				Instance = null;
			}

			GameObject obj = new GameObject("Purchaser");
			// Keeps the purchaser alive across scene loads.
			DontDestroyOnLoad(obj);

			Instance = obj.AddComponent<Purchaser>();

			var paylist = PayShopData.GetList();
			foreach (var data in paylist)
			{
				var d = new ProductData();

				d.Label = data.Label;
				d.Name = data.Name;
				d.Price = data.Price.ToString();
				d.ProductID = data.ProductID;

				d.Text = data.Text;

				Instance.mProductList.Add(d);
			}


			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			var config = builder.Configure<IGooglePlayConfiguration>();
			config.SetPublicKey(GOOGLE_PUBLIC_KEY);

			for (int i = 0; i < Instance.mProductList.Count; i++)
			{
				// Every product is registered as Consumable, so each one can be bought again and
				// each purchase needs its own confirmation.
				builder.AddProduct(Instance.mProductList[i].ProductID, ProductType.Consumable);
			}

			// Returns before setup completes; the store later calls OnInitialized or
			// OnInitializeFailed on Instance.
			UnityPurchasing.Initialize(Instance, builder);
		}


		/// <summary>
		/// IAPの初期化完了イベント
		/// </summary>
		/// <param name="controller"></param>
		/// <param name="extensions"></param>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			mStoreController = controller;

			// Unsellable entries are set to null during the loop so the indexes stay stable, and
			// then removed afterwards; for example, [A, B, C] with B unavailable becomes [A, null,
			// C] and then [A, C].
			for (var i = 0; i < this.mProductList.Count; i++)
			{
				var product = mStoreController.products.WithID(mProductList[i].ProductID);

				if (product != null && product.availableToPurchase == true)
				{
					this.mProductList[i].Price = product.metadata.localizedPriceString;
				}
				else
				{
					this.mProductList[i] = null;
				}
			}

			this.mProductList.RemoveAll((a) => { return a == null; });


			// check incomplete transaction
			foreach (Product product in mStoreController.products.all)
			{
				if (product.hasReceipt)
				{
					this.incomplete_transaction_ = CreateTransaction(product);
					break;
				}
			}

			// Set last, so code that polls this flag sees the filtered product list.
			InitializeFinish = true;
		}


		/// <summary>
		/// IAPの初期化完了イベント(失敗)
		/// </summary>
		/// <param name="error"></param>
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			// mStoreController stays null, so a later Buy reports an Unknown failure right away.
			InitializeFinish = true;
		}


		/// <summary>
		/// トランザクションの情報を作成
		/// </summary>
		/// <param name="product"></param>
		/// <returns></returns>
		TransactionKey CreateTransaction(Product product)
		{
			var t = new TransactionKey();

			t.OrderId = product.transactionID;
			t.ProductId = product.definition.id;
			t.Receipt = product.transactionID;
			// Item takes the Label of the product entry with the same ID.
			t.Item = mProductList.Find((a) => { return a.ProductID == product.definition.id; }).Label;

			try
			{
				// parse receipt
				var receiptJson = JsonUtility.FromJson<ReceiptJson>(product.receipt);
				// The receipt is nested three levels deep: the receipt JSON holds Payload as a
				// string, the payload JSON holds json and signature, and that json holds
				// purchaseToken and developerPayload.
				var payload = JsonUtility.FromJson<PayloadJson>(receiptJson.Payload);
				var payloadJson = JsonUtility.FromJson<InPayloadJsonJson>(payload.json);

				t.Receipt = payloadJson.purchaseToken;
				t.DeveloperPayLoad = payloadJson.developerPayload;
				t.Signature = payload.signature;
				t.ReceiptJson = payload.json;
			}
			catch
			{
				// On any parse error the IDs stay filled while Signature, DeveloperPayLoad and
				// ReceiptJson stay null, so an empty Receipt marks an unparsed receipt.
				t.Receipt = string.Empty;
			}

			return t;
		}


		/// <summary>
		/// JsonUtility maps values by field name, so these field names must match the JSON keys
		/// exactly.
		/// </summary>
		public class ReceiptJson
		{
			public string Payload;
		}

		public class PayloadJson
		{
			public string json;
			public string signature;
		}

		public class InPayloadJsonJson
		{
			public string purchaseToken;
			public string developerPayload;
		}


		/// <summary>
		/// 購入失敗イベント
		/// </summary>
		/// <param name="i"></param>
		/// <param name="p"></param>
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
		{
			mFailedCount++;

			// Gives one retry: Buy resets the count to 0, the first Unknown failure raises it to 1
			// and starts the purchase again, and a second failure (count 2) or any other reason
			// goes to InAppPurchase.
			if (mFailedCount == 1 && p == PurchaseFailureReason.Unknown)
			{
				if (mStoreController != null)
				{
					mStoreController.InitiatePurchase(i);
					return;
				}
			}

			InAppPurchase.OnPurchaseFailed(p);
		}


		/// <summary>
		/// 購入成功イベント, 課金処理を行う.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			if (!InAppPurchase.IsReady)
			{
				// The purchase is left pending in the store and is not recorded here.
				return PurchaseProcessingResult.Pending;
			}

			// Overwrites any earlier incomplete transaction.
			this.incomplete_transaction_ = CreateTransaction(e.purchasedProduct);
			InAppPurchase.OnProcessPurchase(this.incomplete_transaction_);

			// Always Pending, even after handing the purchase on; the store confirms it only
			// through CompleteTransaction.
			return PurchaseProcessingResult.Pending;
		}




		/// <summary>
		/// 購入を開始する.
		/// </summary>
		/// <param name="productId"></param>
		public static void Buy(string productId)
		{
			if (Instance == null || Instance.mStoreController == null)
			{
				// Reported directly to InAppPurchase, bypassing the retry counter.
				InAppPurchase.OnPurchaseFailed(PurchaseFailureReason.Unknown);
				return;
			}

			Instance.mFailedCount = 0;

			var product = Instance.mStoreController.products.WithID(productId);

			if (product != null && product.availableToPurchase)
			{
				// The stored UserId is sent as the purchase payload; CreateTransaction later reads
				// developerPayload back out of the receipt.
				Instance.mStoreController.InitiatePurchase(product, PlayerPrefs.GetString("UserId"));
			}
			else
			{
				// Routed through OnPurchaseFailed with ProductUnavailable, which is not Unknown,
				// so no retry happens.
				Instance.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
			}
		}


		/// <summary>
		/// 未完了の課金処理を行う.
		/// </summary>
		public static void Restore()
		{
			// Sends whatever transaction is stored again, which is null when none is pending.
			InAppPurchase.OnProcessPurchase(Instance.incomplete_transaction_);
		}


		/// <summary>
		/// 未完了課金を取得する.
		/// </summary>
		/// <returns></returns>
		public static TransactionKey GetIncompleteTransaction()
		{
			return Instance.incomplete_transaction_;
		}


		/// <summary>
		/// 購入処理終了期に必ず呼ばなくてはいけない.
		/// </summary>
		public static void CompleteTransaction()
		{
			if (Instance == null)
			{
				return;
			}

			// Confirms before clearing, because the lookup needs ProductId; with no ProductId or
			// no controller the record is cleared without confirming.
			if (!string.IsNullOrEmpty(Instance.incomplete_transaction_.ProductId) && Instance.mStoreController != null)
			{
				var productid = Instance.incomplete_transaction_.ProductId;
				Product product = Instance.mStoreController.products.WithID(productid);

				Instance.mStoreController.ConfirmPendingPurchase(product);
			}

			// Clears the fields on the shared object, so a caller still holding it from
			// GetIncompleteTransaction sees these as null.
			Instance.incomplete_transaction_.OrderId = null;
			Instance.incomplete_transaction_.ProductId = null;
			Instance.incomplete_transaction_.Receipt = null;
			Instance.incomplete_transaction_.Item = null;

			Instance.incomplete_transaction_ = null;
		}


		/// <summary>
		/// 未完了課金
		/// </summary>
		public static TransactionKey IncompleteTransaction
		{
			get { return Instance.incomplete_transaction_; }
		}


		/// <summary>
		/// 商品リスト
		/// </summary>
		public static List<ProductData> Products
		{
			// Returns the live list, not a copy.
			get { return Instance.mProductList; }
		}


		/// <summary>
		/// With the Conditional attribute, calls to Log are compiled away unless IAP_LOG is
		/// defined.
		/// </summary>
		[System.Diagnostics.Conditional("IAP_LOG")]
		static void Log(string msg)
		{
		}
	}
}
