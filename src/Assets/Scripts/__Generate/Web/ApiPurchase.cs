/*
 * Forwards a completed in-app purchase to the purchase_google endpoint and reads back the updated
 * currency. All seven body fields are copied from the Purchaser.TransactionKey at construction, so
 * later changes to that key are not sent.
 */
namespace Web
{
	public class ApiPurchase : Api
	{
		private const string model = "purchase";
		private const string method = "purchase_google";
		private const string model_method = model + "/" + method;


		private ResultData result_;

		public ApiPurchase(IAP.Purchaser.TransactionKey data) : base(true)
		{
			var send_data = new SendData();
			send_data.order_id = data.OrderId;
			send_data.item = data.Item;
			send_data.product_id = data.ProductId;
			// The key's Receipt goes out under the purchase_token name. The full receipt JSON is
			// sent separately as receipt_json.
			send_data.purchase_token = data.Receipt;
			send_data.developer_pay_load = data.DeveloperPayLoad;
			send_data.signature = data.Signature;
			send_data.receipt_json = data.ReceiptJson;
			string body_str = UnityEngine.JsonUtility.ToJson(send_data);
			
			Model = model;
			Method = method;
			Body = body_str;
		}

		protected override void Finish(string bodys)
		{
			result_ = UnityEngine.JsonUtility.FromJson<ResultData>(bodys);
		}

		public ResultData Result
		{
			get{return result_;}
		}

		public class ResultData
		{
			public ResultSxCoinData sx_coin;
		};

		private class SendData
		{
			public string purchase_token;
			public string developer_pay_load;
			public string signature;
			public string receipt_json;
			public string item;
			public string order_id;
			public string product_id;
		}


	};
};
